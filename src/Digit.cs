/*
 * Shows a digit by deactivating the Digits entry shown last and activating the requested one, and
 * does nothing when the value is unchanged.
 */
using UnityEngine;

public class Digit : MonoBehaviour
{
    public GameObject[] Digits;
    int currentDigit;

    public void EnableDigit(int digit)
    {
        if (currentDigit != digit)
        {
            Digits[currentDigit].SetActive(false);
            Digits[digit].SetActive(true);
            currentDigit = digit;
        }
    }
}
