// Stand-in of the engine's motion-blur image effect: its two settings and nothing else, as there is no renderer.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount;
    public bool extraBlur;
}
