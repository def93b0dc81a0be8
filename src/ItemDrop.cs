/*
 * When this object is destroyed, spawns every prefab in Items at its position and rotation, unless
 * the application is quitting, a level is loading or ItemDropExitingBox was received.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDrop : MonoBehaviour {

	// Public variables
	public List<GameObject> Items;

	// Private variables
    private bool isQuitting;
    private bool isLeavingBoundingBox;
	
    private void OnDestroy() {
        if (!isQuitting && !Application.isLoadingLevel && !isLeavingBoundingBox) {
			for(int i = 0; i < Items.Count; ++i) {
            	GameObject.Instantiate(Items[i], transform.position, transform.rotation);
			}
        }
    }

    private void OnApplicationQuit() {
        isQuitting = true;
    }

    private void ItemDropExitingBox() {
        isLeavingBoundingBox = true;
    }
}
