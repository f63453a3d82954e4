/*
 * Drives a NavMeshAgent around the points array in a loop and spins the wheels by the agent's
 * speed. With auto-braking off, Update picks the next point once the agent is within 0.5 units of
 * its target.
 */
using UnityEngine;

public class agentpetroling : MonoBehaviour {

	public Transform[] points;
	public int destPoint;
	NavMeshAgent agent;
	public GameObject[] Wheels;

	// Use this for initialization
	void Start () {


		agent = GetComponent<NavMeshAgent>();
		agent.autoBraking = false;
		GotoNextPoint();
	}
	
	
	void GotoNextPoint()
	{
		
		if (points.Length == 0)
			return;
		
		
		agent.destination = points[destPoint].position;
		
		
		// The index wraps to the start; with three points, destPoint goes 0, 1, 2, 0.
		destPoint = (destPoint + 1) % points.Length;
	}
	
	
	void Update()
	{
		foreach (GameObject wheel in Wheels) {
			wheel.GetComponent<Transform>().Rotate(Vector3.right * agent.speed);
		}
		
		if (!agent.pathPending && agent.remainingDistance < 0.5f)
			GotoNextPoint();
	}
	
	
}
