/*
 * Holds the gameplay scene's UI references and runs UI-side flow: level intro, brief after a
 * cutscene, pause, end screens and scene reloads. It reads GameManager's currentLevel and Levels
 * and tweens Level_Data[0] as the intro title and Level_Data[6] afterwards. ShowLevelComplete
 * saves progress and rewards, and NextLevelTransition writes the next CurrentLevel and reloads the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	[Header("================== Horse/Player Controls & HUD ====================")]
	public GameObject MobileControls;
	public GameObject OnFootUI;
	public GameObject HorseUI;
	public GameObject HUD;
	public GameObject cameraMovePad;

	[Header("==================== UI Panels ====================")]
	public GameObject BriefPanel;
	public GameObject LevelComplete_Panel;
	public GameObject LevelFailed_Panel;
	public GameObject Pause_Panel;
	public GameObject BuyShop_Panel;
	public GameObject Inventory_Panel;
	public GameObject fade_panel;
	public GameObject loading_Panel;
	public EasyTween thirst_Bar;

	[Header("==================== Inventory Buttons ====================")]
	public GameObject[] InventoryItems_Butt;

	[Header("==================== MeleeAttack Buttons ====================")]
	public GameObject[] Melee_Attack_Buttons;

	[Header("==================== Other UI ====================")]
	public Text coinsAmount;
	public GameObject CutScene_Samaan;
	public GameManager gm;
	public CutSceneManager cutscene_gm;
	public AudioSource buttonClick;

	// Use this for initialization
	void Start () {
		// Pause and the end screens leave Time.timeScale at 0, and a scene load keeps that value.
		Time.timeScale = 1f; //For some editor error
	}


	/// <summary>
	/// 0.5 s wait, Level_Data[0] in, 3 s, out, 1 s. With a cutscene, cutscene 0 starts and the fade
	/// toggles. Without one, the player or horse setup is shown directly, and Level_Data[6] tweens
	/// in 1 s later.
	/// </summary>
	public IEnumerator Level_Intro_Sashkay(){
		yield return new WaitForSeconds (0.5f);
		gm.Levels [gm.currentLevel-1].Level_Data [0].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (3f);
		gm.Levels [gm.currentLevel - 1].Level_Data [0].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		if (gm.Levels [gm.currentLevel - 1].hasCutscene) {
			gm.GetComponent<CutSceneManager> ().StartCutScene (0);
			fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation();
		} else {
			fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation();
			CutScene_Samaan.SetActive (false);
			// The GameManager's AudioListener is switched off when the gameplay camera comes on.
			gm.GetComponent<AudioListener> ().enabled = false;
			if (gm.Levels [gm.currentLevel - 1].isStartWithHorse) {
				gm.currentHorse.SetActive (true);
				gm.horseCam.SetActive (true);
				HorseUI.SetActive (true);
			} else {
				gm.player.SetActive (true);
				gm.currentHorse.SetActive (true);
				gm.playerCam.SetActive (true);
				OnFootUI.SetActive (true);
			}
			yield return new WaitForSeconds (1f);
			gm.Levels [gm.currentLevel - 1].Level_Data [6].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
	}

	/// <summary>
	/// Repeats the no-cutscene branch of the intro, but behind a fade it first hides the current
	/// cutscene object and the cutscene parent.
	/// </summary>
	public IEnumerator ShowBriefPanel(){
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		cutscene_gm.cutscene [gm.currentLevel - 1].cutScenes [cutscene_gm.cutscene[gm.currentLevel - 1].currentCutscene].SetActive (false);
		cutscene_gm.CutSceneParent.SetActive (false);
		CutScene_Samaan.SetActive (false);
		gm.GetComponent<AudioListener> ().enabled = false;
		if (gm.Levels [gm.currentLevel - 1].isStartWithHorse) {
			gm.currentHorse.SetActive (true);
			gm.horseCam.SetActive (true);
			HorseUI.SetActive (true);
		} else {
			gm.player.SetActive (true);
			gm.currentHorse.SetActive (true);
			gm.playerCam.SetActive (true);
			OnFootUI.SetActive (true);
		}
		yield return new WaitForSeconds (1f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		gm.Levels [gm.currentLevel - 1].Level_Data [6].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}
	/// <summary>
	/// Toggles the HUD, touch controls, minimap rendering and camera pad together.
	/// </summary>
	public void EnableDisable_Game_UI(bool val){
		HUD.SetActive (val);
		MobileControls.SetActive (val);
		gm.miniMapCam.GetComponent<Camera> ().enabled = val;
		cameraMovePad.gameObject.SetActive (val);
	}

	/// <summary>
	/// 1 resumes and 0 pauses, with an ad shown on pause. The int becomes Time.timeScale directly.
	/// The same tween call toggles the pause panel both ways.
	/// </summary>
	public void PauseGame(int val){
		Pause_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		if (val == 1) {
			EnableDisable_Game_UI (true);
		} else {
			EnableDisable_Game_UI (false);
			ConsoliAds.Instance.ShowInterstitial (3);
		}
		Time.timeScale = val;
		buttonClick.Play ();
	}

	public void GoToMM(){
		buttonClick.Play ();
		SceneManager.LoadScene (0);
	}

	public void Restart(){
		buttonClick.Play ();
		// CurrentLevel in PlayerPrefs is unchanged, so the same level restarts.
		SceneManager.LoadScene (Application.loadedLevel);
	}


	public void NextLevelLoad(){
		buttonClick.Play ();
		StartCoroutine ("NextLevelTransition");
	}
	/// <summary>
	/// Realtime waits are used because ShowLevelComplete has set timeScale to 0. Level 8 returns to
	/// the menu; any other level saves level + 1 (4 becomes 5) and reloads this scene for
	/// GameManager to read.
	/// </summary>
	public IEnumerator NextLevelTransition(){
		LevelComplete_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSecondsRealtime (1f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		loading_Panel.SetActive(true);
		yield return new WaitForSecondsRealtime (10f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSecondsRealtime (1f);
		if (gm.currentLevel == 8) {
			SceneManager.LoadScene (0);
		} else {
			PlayerPrefs.SetInt("CurrentLevel",gm.currentLevel+1);
			SceneManager.LoadScene (Application.loadedLevel);
		}
	}

	/// <summary>
	/// Rewards are given only when the level just finished is the highest unlocked and below 8.
	/// With LevelsUnlocked 3, finishing level 3 unlocks 4 and saves cash + 100 and thirst + 15,
	/// which the next load caps at 100. Replaying level 2 gives nothing. The in-memory cash is not
	/// changed here.
	/// </summary>
	public void ShowLevelComplete(){
		Time.timeScale = 0f;
		LevelComplete_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		EnableDisable_Game_UI (false);
		gm.Audios [2].Stop ();
		if (PlayerPrefs.GetInt ("LevelsUnlocked", 1) <= gm.currentLevel && gm.currentLevel < 8) {
			PlayerPrefs.SetInt ("LevelsUnlocked", gm.currentLevel + 1);
			PlayerPrefs.SetInt ("Cash", gm.cash + 100);
			PlayerPrefs.SetFloat ("CurrentThirst", gm.player.GetComponent<Invector.CharacterController.vThirdPersonMotor> ().currentThirst + 15f);
		}
		ConsoliAds.Instance.ShowInterstitial (4);
	}

	/// <summary>
	/// Freezes time, hides the game UI, stops Audios[2] and shows interstitial 5.
	/// </summary>
	public void ShowLevelFailed(){
		Time.timeScale = 0f;
		LevelFailed_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		EnableDisable_Game_UI (false);
		gm.Audios [2].Stop ();
		ConsoliAds.Instance.ShowInterstitial (5);
	}
}
