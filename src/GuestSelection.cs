/*
 * Lets the player cycle through a list of guest objects by clicking the colliders on Left and
 * Right, with only the chosen guest shown. The selection wraps at both ends, is saved to
 * PlayerPrefs under GuestSelection on every change and is restored at Start. SceneToLoad turns the
 * selection into a scene index.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestSelection : MonoBehaviour
{
    public GameObject Left;
    public GameObject Right;
    public AudioClip LeftAudioClip;
    public AudioClip RightAudioClip;
    public List<GameObject> Guests;
    int guestSelection;

    /// <summary>
    /// The index is offset by one, so guest 0 maps to scene 1 and selection 2 loads scene 3.
    /// </summary>
    public int SceneToLoad { get { return guestSelection + 1; } }

	void Start ()
    {
        // The saved index is not range-checked, so it must be below Guests.Count.
        guestSelection = PlayerPrefs.GetInt("GuestSelection", 0);
        UpdateGuestSelection(guestSelection);
	}

    /// <summary>
    /// Deactivates every guest, then activates only the requested one.
    /// </summary>
    void UpdateGuestSelection(int newGuest)
    {
        for (int i = 0; i < Guests.Count; i++)
        {
            Guests[i].SetActive(false);
        }

        Guests[newGuest].SetActive(true);
        guestSelection = newGuest;
    }
    
	void Update () 
    {
        UpdateMouseControls();
	}

    void UpdateMouseControls()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only the nearest collider within 100 units is tested, so a click changes the
            // selection in at most one direction.
            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                if (hit.collider == Left.GetComponent<Collider>())
                {
                    DecrementGuestSelection();
                }

                if (hit.collider == Right.GetComponent<Collider>())
                {
                    IncrementGuestSelection();
                }
            }
        }
    }

    /// <summary>
    /// Does the same as UpdateMouseControls for touch input, handling each touch that began this
    /// frame.
    /// </summary>
    void UpdateTouchControls()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, 100.0f))
                {
                    if (hit.collider == Left.GetComponent<Collider>())
                    {
                        DecrementGuestSelection();
                    }

                    if (hit.collider == Right.GetComponent<Collider>())
                    {
                        IncrementGuestSelection();
                    }
                }
            }
        }
    }

    void IncrementGuestSelection()
    {
        guestSelection++;
        if (guestSelection >= Guests.Count)
        {
            guestSelection = 0;
        }

        PlayerPrefs.SetInt("GuestSelection", guestSelection);

        AudioManager.Instance.PlayAudioClip(RightAudioClip, 1.0f, 0.6f);
        UpdateGuestSelection(guestSelection);
    }

    void DecrementGuestSelection()
    {
        guestSelection--;
        if (guestSelection < 0)
        {
            // Wraps from 0 to the last guest, so with 4 guests the selection goes to 3.
            guestSelection = Guests.Count - 1;
        }

        PlayerPrefs.SetInt("GuestSelection", guestSelection);

        AudioManager.Instance.PlayAudioClip(LeftAudioClip, 1.0f, 0.6f);
        UpdateGuestSelection(guestSelection);
    }
}
