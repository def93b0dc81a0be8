// Stand-in of the game engine's rendering and audio: it draws nothing and plays no sound, but keeps
// materials, colours, shaders and each source's play time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader, made on first request and reused afterwards; the engine's
            // Shader.Find returns null for a shader it does not know.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Shader shader = Shader.Find("Standard");
    }

    public class Renderer : Component
    {
        Material own;
        public Material material { get => own ??= new Material { name = name }; set => own = value; }
        internal override void CopyTo(Component clone) => ((Renderer)clone).material = new Material { name = material.name, color = material.color, shader = material.shader };
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f, volume = 1f;
        float time;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { time = 0; isPlaying = clip != null; }
        public void Stop() => isPlaying = false;
        internal override void CopyTo(Component clone)
        {
            var a = (AudioSource)clone;
            a.clip = clip; a.pitch = pitch; a.volume = volume; a.loop = loop;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying) return;
            time += seconds * System.Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else { isPlaying = false; time = 0; }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
