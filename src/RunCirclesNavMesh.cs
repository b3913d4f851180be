/*
 * Walks an NPC through waypoint targets set on AICharacterControl, advancing when the NavMeshAgent
 * is within its stopping distance. triggerHit blocks advancing for two seconds after each step, so
 * a waypoint isn't skipped while the agent still reports arrival. With repeatWaypoints the route
 * loops back to 0; otherwise it stops at the last waypoint, or heads to stopWaypoint when
 * allowStop is set, and disables itself.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class RunCirclesNavMesh : MonoBehaviour {


	public bool destroy;
	public float speed;
	public GameObject[] waypoint;	//waypoints are the points in the map that the NPC should run towards
	public int previousWaypoint;
	public int currentWaypoint;

	public bool allowStop;
	public int stopWaypoint;
	public bool repeatWaypoints = true;

	public bool triggerHit;
	public NavMeshAgent nma;
	public AICharacterControl aicc;
	[HideInInspector]
	public float nmaStoppingDistance;

	// Use this for initialization
	void Start () {
		destroy = false;
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		aicc.target = waypoint[currentWaypoint].transform;
	}


	public void isStop(bool no)
	{
		allowStop = no;
	}


	public void SetStopPoint(int no)
	{
		stopWaypoint = no;
	}


	/// <summary>
	/// Runs before Start on the first enable and again on every re-enable, so the route restarts at
	/// waypoint 0 each time.
	/// </summary>
	void OnEnable()
	{
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		nmaStoppingDistance = nma.stoppingDistance;
		nma.stoppingDistance = 1;
		aicc.target = waypoint[currentWaypoint].transform;
	}


	void FixedUpdate () {
		if (nma.remainingDistance <= nma.stoppingDistance)
		{
			if (repeatWaypoints == true)
			{
				if (triggerHit == false)
				{
					triggerHit = true;
					// Example with three waypoints: 0 to 1 to 2, then back to 0 with
					// previousWaypoint set to 2.
					if (currentWaypoint < waypoint.Length - 1)
					{
						previousWaypoint = currentWaypoint;
						currentWaypoint++;
					}
					else
					{
						// Destroy takes effect at the end of the frame, so the rest of this step
						// still runs.
						if (destroy == true)
						{
							Destroy(this.gameObject);
						}


						previousWaypoint = waypoint.Length - 1;
						currentWaypoint = 0;
						
					}
					aicc.target = waypoint[currentWaypoint].transform;
					StartCoroutine(ResetTriggerHit());
				}
			}
			else
			{
				if (triggerHit == false)
				{
					triggerHit = true;
					if (currentWaypoint < waypoint.Length - 1)
					{
						if (allowStop == false)
						{
							previousWaypoint = currentWaypoint;
							currentWaypoint++;
							aicc.target = waypoint[currentWaypoint].transform;
							StartCoroutine(ResetTriggerHit());
						}
						else if (allowStop == true)
						{
							previousWaypoint = currentWaypoint;
							// Sends the NPC to stopWaypoint and disables patrolling without
							// changing currentWaypoint.
							aicc.target = waypoint[stopWaypoint].transform;
							StartCoroutine(ResetTriggerHit());
							this.enabled = false;
						}

					}
					else
					{
						if (destroy == true)
						{
							Destroy(this.gameObject);
						}
						aicc.target = null;
						
						StartCoroutine(ResetTriggerHit());
						this.enabled = false;
						// Freezes physics at the route's end; a Rigidbody is required.
						GetComponent<Rigidbody>().isKinematic = true;
					}
				}
			}
		}
	}

	IEnumerator ResetTriggerHit()
	{
		yield return new WaitForSeconds (2f);
		triggerHit = false;
	}



}
