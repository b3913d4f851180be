using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading panel hint: shows the hints on its Text in turn while the panel is up.
/// </summary>
public class hintLoading : MonoBehaviour {

	public string[] hints;
	public float hintTime = 3f;

	public IEnumerator ShowHints(){
		for (int i = 0; i < hints.Length; i = (i + 1) % hints.Length) {
			GetComponent<Text> ().text = hints [i];
			yield return new WaitForSeconds (hintTime);
		}
	}
}
