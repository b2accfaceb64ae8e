using UnityEngine;
//Not used
public class agenta : MonoBehaviour {

	private NavMeshAgent agent;
	public Transform target;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
		// This re-paths toward target every frame, so target must be assigned.
		agent.SetDestination(target.position);
	}
}
