/*
 * Fades every FadeInAndOut component on this object and its children in or out together. FadeIn
 * and FadeOut are private, so outside callers reach them by message name.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour
{
    void FadeIn()
    {
        FadeInAndOut[] fadeInAndOut = transform.GetComponentsInChildren<FadeInAndOut>();
        for (int i = 0; i < fadeInAndOut.Length; i++)
        {
            fadeInAndOut[i].FadeInRoutine();
        }
    }

    void FadeOut()
    {
        FadeInAndOut[] fadeInAndOut = transform.GetComponentsInChildren<FadeInAndOut>();
        for (int i = 0; i < fadeInAndOut.Length; i++)
        {
            fadeInAndOut[i].FadeOutRoutine();
        }
    }
}
