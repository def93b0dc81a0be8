/*
 * Forwards a recoil as Recoil to MotherBrain and Hit to Eyeball.
 */
using UnityEngine;

public class MotherBrainRecoil : MonoBehaviour {
	
	public GameObject MotherBrain;
	public GameObject Eyeball;
	
	void Recoil()
	{
		MotherBrain.SendMessage ("Recoil");
		Eyeball.SendMessage ("Hit");
	}
}
