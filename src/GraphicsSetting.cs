/*
 * Three-way quality picker. Each handler sets Unity quality level 0, 1 or 2, moves the selector
 * under the chosen button, disables only that button, saves the choice under "GraphicsSetting" and
 * plays the click. OnEnable reapplies the saved choice each time the panel is enabled, so opening
 * the panel also plays the click. A saved value outside 0–2 applies nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSetting : MonoBehaviour {

	public Button Low_Button;
	public Button Medium_Button;
	public Button High_Button;
	public GameObject selector;
	public AudioSource button_click;
	int graphicSetting;
	/// <summary>
	/// Separate ifs, but the values differ, so at most one handler runs.
	/// </summary>
	void OnEnable () {
		graphicSetting = PlayerPrefs.GetInt ("GraphicsSetting", 0);
		if (graphicSetting == 0) {
			LowGraphics ();
		} 
		if(graphicSetting == 1) {
			MediumGraphics ();
		}
		if (graphicSetting == 2) {
			HighGraphics ();
		}
	}
	public void LowGraphics(){
		QualitySettings.SetQualityLevel (0);
		// After reparenting, the anchored position puts the selector 20 units below the centre of
		// the new button.
		selector.transform.SetParent (Low_Button.transform);
		selector.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0,-20,0);
		selector.SetActive (true);
		Low_Button.interactable = false;
		Medium_Button.interactable = true;
		High_Button.interactable = true;
		PlayerPrefs.SetInt ("GraphicsSetting", 0);
		button_click.Play ();
	}
	public void MediumGraphics(){
		QualitySettings.SetQualityLevel (1);
		selector.transform.SetParent (Medium_Button.transform);
		selector.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0,-20,0);
		selector.SetActive (true);
		Low_Button.interactable = true;
		Medium_Button.interactable = false;
		High_Button.interactable = true;
		PlayerPrefs.SetInt ("GraphicsSetting", 1);
		button_click.Play ();
	}
	public void HighGraphics(){
		QualitySettings.SetQualityLevel (2);
		selector.transform.SetParent (High_Button.transform);
		selector.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0,-20,0);
		selector.SetActive (true);
		Low_Button.interactable = true;
		Medium_Button.interactable = true;
		High_Button.interactable = false;
		PlayerPrefs.SetInt ("GraphicsSetting", 2);
		button_click.Play ();
	}
}
