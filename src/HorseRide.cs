/*
 * Controls one horse: switches its physics, rider model and scripts between ridden and idle,
 * toggles walk and run speeds, and uses its trigger volume to tell GameManager which horse is
 * nearby while showing the enter button.
 */
using UnityEngine;

public class HorseRide : MonoBehaviour {

	public GameObject rider;
	public GameObject horseMountPos;
	public GameObject EnterButton;
	public bool running;

	private GameManager gm;

	/// <summary>
	/// Looking it up in Awake means gm is set before GameManager.Start can call into this horse.
	/// </summary>
	void Awake(){
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	/// <summary>
	/// Turns off every MonoBehaviour on the horse, this one included.
	/// </summary>
	public void EnableDisableRide(bool val){
		// An unridden horse is kinematic, so physics does not move it (val false gives isKinematic
		// true).
		gameObject.GetComponent<Rigidbody> ().isKinematic =!val;
		rider.SetActive (val);
		MonoBehaviour[] horseScripts = GetComponents<MonoBehaviour> ();
		foreach (MonoBehaviour script in horseScripts) {
			script.enabled = val;
		}
	}

	/// <summary>
	/// Each call flips between walk and run. Walk to run sets forward speed 6 and camera speed 4;
	/// run to walk sets 2 and 3. The Animator gets both the float isRun and the bool running.
	/// </summary>
	public void Startrunning(){
		if (!running) {
			running = true;
			gameObject.GetComponent<Animator> ().SetFloat ("isRun", 1f);
			gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter> ().speedForward = 6f;
			gm.horseCam.GetComponent<UnityStandardAssets.Cameras.FreeLookCam> ().m_MoveSpeed = 4f;

		} else {
			running = false;
			gameObject.GetComponent<Animator> ().SetFloat ("isRun", 0f);
			gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter> ().speedForward = 2f;
			gm.horseCam.GetComponent<UnityStandardAssets.Cameras.FreeLookCam> ().m_MoveSpeed = 3f;

		}
		gameObject.GetComponent<Animator> ().SetBool ("running", running);
	}

	/// <summary>
	/// Only objects tagged Player count. Leaving any horse's trigger clears currentHorse, even if
	/// another horse set it later.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("Player")) {
			EnterButton.SetActive (true);
			gm.currentHorse = gameObject;
		}
	}
	void OnTriggerExit(Collider col){
		if (col.gameObject.CompareTag ("Player")) {
			EnterButton.SetActive (false);
			gm.currentHorse = null;
		}
	}
}
