using UnityEngine;
using Invector.CharacterController;
using UnityEngine.UI;

//Handles arrow collision
public class Arrow : MonoBehaviour {

	//Function to check collision of arrow with environment.
	void OnCollisionEnter(Collision col){
		// Clearing the tag means a landed arrow is no longer counted as a hit by EnemyAI.
		if(col.transform.tag.Equals("Untagged")){
			Invoke("resetTimeScale",0.01f);
			tag = "Untagged";
		}
	}

	void resetTimeScale(){
		FindObjectOfType<vThirdPersonController>().timeScale = 1f;
	}
}
