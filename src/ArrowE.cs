using UnityEngine;

public class ArrowE : MonoBehaviour {

	//Function to check collision of arrow with evironment.
	void OnCollisionEnter(Collision col){
		if(col.transform.tag.Equals("Ground")){
			// The arrow is frozen and its collider turned off, so it can't hit anything else.
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
