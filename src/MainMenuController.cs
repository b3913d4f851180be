/*
 * Runs the menu scene: a first-run graphics picker, an opening sequence of disclaimer, logo, ad
 * and menu, then menu to level select through a loading screen, chapter choice and level loading.
 * Transitions are coroutines started by name that pair fade_panel toggles around panel swaps with
 * fixed waits. isFirstTime and LevelsUnlocked come from PlayerPrefs, and the chosen level is saved
 * as CurrentLevel before scene 1 loads, where GameManager reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

	public GameObject disclaimer_text;
	public GameObject account_Logo_panel;
	public GameObject loading_panel;
	public GameObject fade_panel;
	public GameObject MainMenu_panel;
	public GameObject[] MainMenu_Items;
	public GameObject LevelSelection_panel;
	public GameObject[] LevelSelection_Items;
	public GameObject[] Levels_Button;

	public Text chapterNo_UI;
	public Text chapterTitle_UI;
	public Text chapterDescription_UI;
	public Sprite[] chapterBG;
	public string[] chapterNo;
	public string[] chapterTitle;
	public string[] chapterDescription;
	public int currentSelectedLevel;
	public GameObject Intro_Graphics_panel;
	public GameObject MM_Graphics_panel;

	/// <summary>
	/// Stays 0 in memory for the whole first session, because only PlayerPrefs is updated.
	/// OpeningTransitions relies on this to add the extra fade that hides the graphics panel.
	/// </summary>
	int isFirstTime;
	public AudioSource button_click;
	public int LevelsUnlocked;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1f; //For some editor error
		// Forces 960 by 540 full screen.
		Screen.SetResolution (960, 540, true);
		isFirstTime = PlayerPrefs.GetInt ("isFirstTime", 0);
		if (isFirstTime == 1) {
			Intro_Graphics_panel.SetActive (false);
			StartCoroutine ("OpeningTransitions", isFirstTime);
			GetComponent<AudioSource> ().Play ();
		} else {
			// On first run the picker appears, and enabling GraphicsSetting applies the saved or
			// default quality through its OnEnable.
			Intro_Graphics_panel.SetActive (true);
			Intro_Graphics_panel.GetComponent<GraphicsSetting> ().enabled = true;
			fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
		// Enables buttons 0 through LevelsUnlocked - 1; with 3 unlocked, buttons 0, 1 and 2.
		for (int i = 0; i <= LevelsUnlocked - 1; i++) {
			Levels_Button [i].GetComponent<Button> ().interactable = true;
		}
	}


	/// <summary>
	/// true hides the menu items and shows the graphics panel, and false reverses this.
	/// </summary>
	public void Settings(bool val){
		for (int i = 0; i < MainMenu_Items.Length; i++) {
			MainMenu_Items [i].SetActive (!val);
		}
		MM_Graphics_panel.SetActive(val);
		MM_Graphics_panel.GetComponent<GraphicsSetting> ().enabled = val;
		button_click.Play ();
	}


	public void PlayOpeningTransition_GraphicsPanel(){
		GetComponent<AudioSource> ().Play ();
		StartCoroutine ("OpeningTransitions", isFirstTime);
		button_click.Play ();
		PlayerPrefs.SetInt ("isFirstTime", 1);
	}

	/// <summary>
	/// Reads the isFirstTime field. The first run adds a 1 s fade-out of the picker. Then come the
	/// disclaimer for 4 s, a 1 s fade, the logo for 3 s, an ad, another 1 s fade and the menu:
	/// about 10 s, or 11 on first run.
	/// </summary>
	public IEnumerator OpeningTransitions(int val){
		if (isFirstTime == 0) {
			fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			yield return new WaitForSeconds (1f);
			Intro_Graphics_panel.SetActive (false);
		}
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		disclaimer_text.SetActive (true);
		yield return new WaitForSeconds (4f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		disclaimer_text.SetActive (false);
		account_Logo_panel.SetActive (true);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (3f);
		// Interstitial index 0. The menu uses 1 and 2, and UIController uses 3 to 5.
		ConsoliAds.Instance.ShowInterstitial (0);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		account_Logo_panel.SetActive (false);
		MainMenu_panel.SetActive (true);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		for (int i = 0; i < MainMenu_Items.Length; i++) {
			// Each item waits for its own PlayUIAnim delay, which staggers the entrance.
			MainMenu_Items [i].GetComponent<PlayUIAnim> ().StartCoroutine ("PlayAnimationUI");
		}
	}

	//main menu
	public void Play_Button(){
		StartCoroutine ("MMToLS");
		button_click.Play ();
	}

	public void MoreButton(){
		button_click.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
	public void RateButton(){
		button_click.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=APP_PACKAGE_ID");
	}
	public void PrivacyPolicy(){
		button_click.Play ();
		Application.OpenURL ("http://studio.example/privacy.html");
	}

	/// <summary>
	/// A 1 s fade, 6 s of loading hints, then an ad and a 1 s fade before the level select panel
	/// appears.
	/// </summary>
	public IEnumerator MMToLS(){
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		for (int i = 0; i < MainMenu_Items.Length; i++) {
			MainMenu_Items [i].GetComponent<PlayUIAnim> ().StartCoroutine ("PlayAnimationUI");
		}
		yield return new WaitForSeconds (1f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		MainMenu_panel.SetActive (false);
		loading_panel.SetActive (true);
		loading_panel.GetComponentInChildren<hintLoading> ().StartCoroutine ("ShowHints");
		yield return new WaitForSeconds (6f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		ConsoliAds.Instance.ShowInterstitial (1);
		yield return new WaitForSeconds (1f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		loading_panel.SetActive (false);
		LevelSelection_panel.SetActive (true);
	}
	//Level Selection
	public void BackToMM(){
		StartCoroutine ("LSToMM");
		button_click.Play ();
	}
	/// <summary>
	/// A 1 s fade, then the level select is swapped for the main menu and the menu items replay
	/// their entrance.
	/// </summary>
	public IEnumerator LSToMM(){
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		LevelSelection_panel.SetActive (false);
		MainMenu_panel.SetActive (true);
		for (int i = 0; i < MainMenu_Items.Length; i++) {
			MainMenu_Items [i].GetComponent<PlayUIAnim> ().StartCoroutine ("PlayAnimationUI");
		}
	}

	/// <summary>
	/// no is one-based, and every chapter array is read at no - 1. The text changes at once, while
	/// the background changes mid-tween.
	/// </summary>
	public void SelectChapter(int no){
		chapterNo_UI.text = chapterNo [no - 1];
		chapterTitle_UI.text = chapterTitle [no - 1];
		chapterDescription_UI.text = chapterDescription [no - 1];
		currentSelectedLevel = no;
		StartCoroutine ("Chapter_BG_Transition",no);
	}

	/// <summary>
	/// Item 1 tweens out, the item 0 background is swapped after 0.5 s, and item 1 tweens back in.
	/// </summary>
	public IEnumerator Chapter_BG_Transition(int no){
		LevelSelection_Items [1].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (0.5f);
		LevelSelection_Items [0].GetComponent<Image> ().sprite = chapterBG [no - 1];
		LevelSelection_Items [1].GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}

	public void LoadLevel(){
		StartCoroutine ("LoadLevelTransition");
		button_click.Play ();
	}

	/// <summary>
	/// After a 1 s fade and an ad, loading hints run for 10 s. currentSelectedLevel is saved just
	/// before build index 1 loads; if no chapter was chosen, it keeps its inspector value.
	/// </summary>
	public IEnumerator LoadLevelTransition(){
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (1f);
		ConsoliAds.Instance.ShowInterstitial (2);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		LevelSelection_panel.SetActive (false);
		loading_panel.SetActive (true);
		loading_panel.GetComponentInChildren<hintLoading> ().StartCoroutine ("ShowHints");
		yield return new WaitForSeconds (10f);
		fade_panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		PlayerPrefs.SetInt ("CurrentLevel", currentSelectedLevel);
		yield return new WaitForSeconds (1f);
		SceneManager.LoadScene (1);
	}

}
