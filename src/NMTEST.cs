/*
 * Sets the global time scale, then sends this NavMeshAgent once to the target's starting position
 * at the set speed.
 */
using UnityEngine;

public class NMTEST : MonoBehaviour {
	public float speed;
	public Transform target;
	public float timePlayback = 1.0f;
	
	void Start () {
		
		Time.timeScale = timePlayback;
		UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.SetDestination(target.position);
		agent.speed = speed;
	}
	
	void Update () {
		
	}
}
