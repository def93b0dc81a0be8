/*
 * Shows this object at start only if PlayerPrefs stores 1 under ModelEnabled plus ModelNumber, and
 * hides it otherwise.
 */
using UnityEngine;

public class EnableRewardModel : MonoBehaviour
{
    public int ModelNumber;

	void Start ()
    {
        if (PlayerPrefs.GetInt("ModelEnabled" + ModelNumber, 0) == 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
