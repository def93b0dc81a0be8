using UnityEngine; 
 
public class Rotate : MonoBehaviour
{
	// Use this for initialization
	void Start (){ 
	} 
	
	// Update is called once per frame
	void Update (){
        // Spins 1000° per second around z, on scaled time.
        transform.Rotate(0f, 0f, 1000f * Time.deltaTime);   
	} 
}
