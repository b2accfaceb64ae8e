using UnityEngine;

/// <summary>
/// This class has no behaviour. Adding it to an object changes nothing.
/// </summary>
public class GameplayAudio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
