/*
 * A vision trigger under an enemy. While the player is inside it, FrontVision, Camera and
 * RunOnSight cast a line each physics step and act once the line reaches the player. RearVision
 * instead reacts to a player who is not crouching and is not named PoliceDisguise. Acting alerts
 * the enemy, fails the level or sends the enemy running, depending on type, and then deactivates
 * this object so it fires once.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Invector;
using Invector.CharacterController;

public class PlayerDetected : MonoBehaviour {


	public GameObject parentEnemyObject;
	public enum VisionType
	{
		FrontVision, RearVision, Camera, RunOnSight
	}
	public VisionType visionType;
	public GameObject caughtText;
	public Transform runOnSightTarget;
	private PlayerScript playerScript;

	/// <summary>
	/// True only while the player is inside the trigger, and never for RearVision.
	/// </summary>
	public bool castLine;
	public RaycastHit hit;

	// Use this for initialization
	void Start ()
	{
		playerScript = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<PlayerScript>();
	}



	void FixedUpdate()
	{
		if (castLine)
		{
			// The line runs from 1.3 above the enemy to 0.6 above the player; the first collider
			// hit must be tagged Player, so anything in between blocks sight.
			if (Physics.Linecast(new Vector3(parentEnemyObject.transform.position.x, parentEnemyObject.transform.position.y+1.3f, parentEnemyObject.transform.position.z),new Vector3(playerScript.gameObject.transform.position.x, playerScript.gameObject.transform.position.y+0.6f, playerScript.gameObject.transform.position.z), out hit))
			{
				if(hit.collider.CompareTag("Player"))
				{
					AlertEnemy();
				}
			}
		}

	}


	public void AlertEnemy()
	{
		if (visionType == VisionType.FrontVision)
		{
			parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
			gameObject.SetActive (false);
		}
		else if (visionType == VisionType.Camera)
		{
			// Camera sight fails the level after 1 second, and caughtText must be assigned for
			// this type.
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailedTransition",1f);
			caughtText.SetActive(true);

			// The enemy is alerted only if its parent object has AICharacterControl; otherwise the
			// level just fails.
			if (parentEnemyObject.GetComponent<AICharacterControl>())
			{
				parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(false);
			}

		}
		else if (visionType == VisionType.RunOnSight)
		{

			// Fails the level after 2 seconds while the enemy runs to runOnSightTarget.
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailedTransition",2f);

			if (caughtText)
			{
				caughtText.SetActive(true);
			}

			parentEnemyObject.GetComponent<EnemyAI_Alternate>().RunToPoint (runOnSightTarget);
			// Deactivated like the other types, so it fires once and not every physics step.
			gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag ("Player"))
		{
			if (visionType != VisionType.RearVision)
			{
				castLine = true;
			}
			
		}

	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag ("Player"))
		{
			if (visionType != VisionType.RearVision)
			{
				castLine = false;
			}
		}
	}

	void OnTriggerStay(Collider col)
	{
		// A crouching player is ignored entirely here.
		if (!playerScript.vtdc.isCrouching)
		{
			if (col.gameObject.CompareTag ("Player"))
			{
				if (col.gameObject.name != "PoliceDisguise")
				{
					if (visionType == VisionType.RearVision)
					{
						parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
						gameObject.SetActive (false);
					}
				}
			}
		}
	}
}
