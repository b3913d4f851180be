/*
 * Sets up a level scene from saved progress and tracks state during play. Start calls GetSaveData
 * to read the level number, cash, bought items and thirst from PlayerPrefs. It then uses the
 * Levels entry at currentLevel - 1 to set fog and camera colours, switch on the level objects,
 * start the UI intro coroutine and place the player or the horse. MountDismountHorse swaps the
 * on-foot and riding setups behind a fade and repoints the minimap each time. EnemyKilled counts
 * kills toward the level target, and the complete and failed coroutines hand off to UIController
 * after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityStandardAssets.Cameras;
using UnityEngine.Rendering;

public class GameManager : MonoBehaviour{

	/// <summary>
	/// Starts at 200, is replaced by the saved value in GetSaveData, and can only go down through
	/// ReduceCash, which saves it at once.
	/// </summary>
	public int cash = 200;
	public GameObject player;
	public GameObject playerCam;
	/// <summary>
	/// HorseRide sets this when the player enters a horse trigger and clears it to null on exit.
	/// </summary>
	public GameObject currentHorse;
	public GameObject horseCam;
	public Transform HorseHelpTransform;
	public Transform PlayerHelpTransform;
	public GameObject currentResource;
	public GameObject miniMapCam;
	/// <summary>
	/// One-based: every Levels lookup subtracts 1, so level 1 reads Levels[0].
	/// </summary>
	public int currentLevel;
	public UIController uicontroller;
	/// <summary>
	/// UIController stops element 2 when a level ends.
	/// </summary>
	public AudioSource[] Audios;
	public LevelManager[] Levels;
	public bool autoDamage;


	void Start(){
		Resources.UnloadUnusedAssets (); //for RAM cleaning
		System.GC.Collect ();
		// Found by object name, and it must be set before GetSaveData, which writes to its coin
		// text and inventory buttons.
		uicontroller = GameObject.Find ("UIController").GetComponent<UIController> ();
		GetSaveData (); //Get PlayerPrefs Save Data

		// The fog colour also clears both cameras, so the background matches the fog.
		RenderSettings.fogColor = Levels [currentLevel - 1].fog;
		playerCam.GetComponent<Camera> ().backgroundColor = Levels [currentLevel - 1].fog;
		horseCam.GetComponentInChildren<Camera> ().backgroundColor = Levels [currentLevel - 1].fog;
		// Every Level_Data object is switched on. UIController later tweens entries 0 and 6, so
		// those entries need an EasyTween.
		for (int i = 0; i < Levels [currentLevel - 1].Level_Data.Length; i++) {
			Levels [currentLevel - 1].Level_Data [i].SetActive (true);
		}
		// Started by name on the UIController, so it runs there. It reads currentLevel, which
		// GetSaveData has already set.
		uicontroller.StartCoroutine ("Level_Intro_Sashkay");
		// Riding start: the horse keeps physics, its scripts and the rider model, and the horse
		// camera is moved to the horse spawn.
		if (Levels [currentLevel - 1].isStartWithHorse) {
			currentHorse.GetComponent<HorseRide> ().EnableDisableRide(true);
			currentHorse.transform.position = Levels [currentLevel - 1].horsePos.position;
			currentHorse.transform.rotation = Levels [currentLevel - 1].horsePos.rotation;
			horseCam.transform.position = Levels [currentLevel - 1].horsePos.position;
		} else {
			// On-foot start: the horse's scripts and rider are switched off, and the player is
			// unparented so it no longer follows the horse. The minimap then tracks the player.
			currentHorse.GetComponent<HorseRide> ().EnableDisableRide(false);
			player.transform.parent = null;
			player.transform.position = Levels [currentLevel - 1].playerPos.position;
			player.transform.rotation = Levels [currentLevel - 1].playerPos.rotation;
			miniMapCam.GetComponent<miniCameraScript> ().camera = playerCam.transform;
			miniMapCam.GetComponent<miniCameraScript> ().MiniMapTarget = player.transform.Find ("minimapTarget");
			miniMapCam.GetComponent<Radar> ().helpTransform = PlayerHelpTransform;
			// The horse is placed at horsePos in both branches.
			currentHorse.transform.position = Levels [currentLevel - 1].horsePos.position;
			currentHorse.transform.rotation = Levels [currentLevel - 1].horsePos.rotation;
			horseCam.transform.position = Levels [currentLevel - 1].horsePos.position;
		}
	}
		

	/// <summary>
	/// Defaults are level 1, 200 cash and 25 thirst. On level 3, cash is forced to 200 and bought
	/// items are locked for that run only; the saved flags stay, so items return on level 4. For
	/// example, saved cash of 450 shows 200 on level 3, and finishing that level for the first time
	/// saves 300.
	/// </summary>
	public void GetSaveData(){
		currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		// A saved CurrentLevel outside 1..Levels.Length makes this index throw before any other
		// setup.
		Levels [currentLevel - 1].directionalLight.GetComponent<Light> ().shadowResolution = LightShadowResolution.FromQualitySettings; //Better Shadow Quality as per Graphics Setting
		cash = PlayerPrefs.GetInt ("Cash", 200);
		if (currentLevel == 3) {
			cash = 200;
		}
		uicontroller.coinsAmount.text = cash.ToString ();
		// Inventory button 2 pairs with MeleeWeapons[1], button 1 with MeleeWeapons[0], and button
		// 3 with armor.
		if (PlayerPrefs.GetInt ("HeavySwordBought", 0) == 1) {
			uicontroller.InventoryItems_Butt[2].GetComponent<Button>().interactable = true;
			player.GetComponent<PlayerScript> ().MeleeWeapons [1].GetComponent<PlayerWeapon> ().hasBought = true;
			if (currentLevel == 3) {
				uicontroller.InventoryItems_Butt [2].GetComponent<Button> ().interactable = false;
				player.GetComponent<PlayerScript> ().MeleeWeapons [1].GetComponent<PlayerWeapon> ().hasBought = false;
			}
		}
		if (PlayerPrefs.GetInt ("LightSwordBought", 0) == 1) {
			uicontroller.InventoryItems_Butt[1].GetComponent<Button>().interactable = true;
			player.GetComponent<PlayerScript> ().MeleeWeapons [0].GetComponent<PlayerWeapon> ().hasBought = true;
			if (currentLevel == 3) {
				uicontroller.InventoryItems_Butt [1].GetComponent<Button> ().interactable = false;
				player.GetComponent<PlayerScript> ().MeleeWeapons [0].GetComponent<PlayerWeapon> ().hasBought = false;
			}
		}
		if (PlayerPrefs.GetInt ("ArmorBought", 0) == 1) {
			uicontroller.InventoryItems_Butt[3].GetComponent<Button>().interactable = true;
			player.GetComponent<PlayerScript> ().hasArmor = true;
			// The saved armor value is restored even on level 3, where hasArmor is then cleared.
			player.GetComponent<vThirdPersonMotor> ().currentArmor = PlayerPrefs.GetFloat ("CurrentArmor", 0);
			if (currentLevel == 3) {
				uicontroller.InventoryItems_Butt [3].GetComponent<Button> ().interactable = false;
				player.GetComponent<PlayerScript> ().hasArmor = false;
			}
		}
		// Only the top is clamped. The bar fill is thirst / 100, so a thirst of 40 gives 0.4.
		player.GetComponent<vThirdPersonMotor> ().currentThirst = PlayerPrefs.GetFloat ("CurrentThirst", 25f);
		if (player.GetComponent<vThirdPersonMotor> ().currentThirst > 100f) {
			player.GetComponent<vThirdPersonMotor> ().currentThirst = 100f;
		}
		uicontroller.HUD.GetComponent<vHUDController> ().ThirstFill.fillAmount = player.GetComponent<vThirdPersonMotor> ().currentThirst / 100;
		// Zero or negative thirst cuts stamina recovery to 0.2.
		if (player.GetComponent<vThirdPersonMotor> ().currentThirst <= 0f) {
			player.GetComponent<vThirdPersonMotor> ().staminaRecovery = 0.2f;
		}
	}


	/// <summary>
	/// true mounts currentHorse and false dismounts. currentHorse is null unless the player is
	/// inside a horse trigger.
	/// </summary>
	public void MountDismountHorse(bool val){
		StartCoroutine ("MountDismount_Animation", val);
	}

	/// <summary>
	/// The first fade toggle covers the screen. The swap happens after 1 s while it is covered, and
	/// the second toggle uncovers it 1 s later, so each swap takes 2 s.
	/// </summary>
	public IEnumerator MountDismount_Animation(bool val){
		uicontroller.fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		if (val) {
			player.SetActive (false);
			playerCam.SetActive (false);
			uicontroller.OnFootUI.SetActive (false);
			// Parenting to the mount point makes the hidden player travel with the horse, so
			// dismounting leaves it where the horse stopped.
			player.transform.parent = currentHorse.GetComponent<HorseRide> ().horseMountPos.transform;
			currentHorse.GetComponent<HorseRide> ().EnableDisableRide(true);
			uicontroller.HorseUI.SetActive (true);
			horseCam.SetActive (true);
			// The minimap camera, target and radar reference are switched together, so they always
			// follow the same character.
			miniMapCam.GetComponent<miniCameraScript> ().camera = horseCam.GetComponentInChildren<Camera> ().transform;
			miniMapCam.GetComponent<miniCameraScript> ().MiniMapTarget = currentHorse.transform.Find ("minimapTarget_Horse");
			miniMapCam.GetComponent<Radar>().helpTransform = HorseHelpTransform;
		} else {
			player.SetActive (true);
			playerCam.SetActive (true);
			uicontroller.OnFootUI.SetActive (true);
			player.transform.parent = null;
			currentHorse.GetComponent<HorseRide> ().EnableDisableRide (false);
			uicontroller.HorseUI.SetActive (false);
			horseCam.SetActive (false);
			miniMapCam.GetComponent<miniCameraScript> ().camera = playerCam.transform;
			miniMapCam.GetComponent<miniCameraScript> ().MiniMapTarget = player.transform.Find ("minimapTarget");
			miniMapCam.GetComponent<Radar>().helpTransform = PlayerHelpTransform;
		}
		yield return new WaitForSeconds (1f);
		uicontroller.fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}
		

	/// <summary>
	/// The equality test fires only on the exact kill that reaches levelEnemies; with levelEnemies
	/// 5, the fifth call triggers and later calls do not. AllEnemiesDead is raised whether or not
	/// allKilledComplete schedules completion 2 s later.
	/// </summary>
	public void EnemyKilled(){
		Levels [currentLevel - 1].enemiesDefeated += 1;
		if (Levels [currentLevel - 1].enemiesDefeated == Levels [currentLevel - 1].levelEnemies) {
			if (Levels [currentLevel - 1].allKilledComplete) {
				LevelComplete (2f);
			}
			Levels [currentLevel - 1].AllEnemiesDead.Invoke ();
		}
	}

	public void LevelComplete(float delay){
		StartCoroutine ("LevelCompleteTransition", delay);
	}

	public void LevelFailed(float delay){
		StartCoroutine ("LevelFailedTransition", delay);
	}

	/// <summary>
	/// A price above the current cash changes nothing. With 200 cash, a price of 250 is ignored,
	/// while 150 leaves 50 and saves it.
	/// </summary>
	public void ReduceCash(int amount){
		if (amount <= cash) {
			cash -= amount;
			uicontroller.coinsAmount.text = cash.ToString ();
			PlayerPrefs.SetInt ("Cash", cash);
		}
	}

	/// <summary>
	/// Realtime waiting still finishes when Time.timeScale is 0. The failed transition uses scaled
	/// time, so it does not finish while the game is paused.
	/// </summary>
	public IEnumerator LevelCompleteTransition(float delay){
		yield return new WaitForSecondsRealtime (delay);
		uicontroller.ShowLevelComplete ();
	}

	public IEnumerator LevelFailedTransition(float delay){
		yield return new WaitForSeconds (delay);
		uicontroller.ShowLevelFailed ();
	}

	/// <summary>
	/// Sets recovery to 0, the step after the 0.2 that GetSaveData sets for empty thirst.
	/// </summary>
	public void DisableStaminaRecovery(){
		player.GetComponent<vThirdPersonMotor> ().staminaRecovery = 0f;
	}

	/// <summary>
	/// Per-level inspector settings plus enemiesDefeated, a kill counter that restarts from its
	/// serialized value on each scene load.
	/// </summary>
	[System.Serializable]
	public class LevelManager{
		public GameObject[] Level_Data;
		public Transform playerPos;
		public Transform horsePos;
		public GameObject directionalLight;
		public Color fog;
		public AudioClip music;
		public int levelEnemies;
		public int levelFlowers;
		public int enemiesDefeated;
		public UnityEngine.Events.UnityEvent AllEnemiesDead;
		public bool hasCutscene;
		public bool isStartWithHorse;
		public bool allKilledComplete;
	}

}
