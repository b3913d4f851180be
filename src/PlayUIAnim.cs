/*
 * Waits delay seconds in scaled time, then toggles the EasyTween on the same object.
 * MainMenuController starts it by name for staggered item entrances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayUIAnim : MonoBehaviour {
	public float delay;

	public IEnumerator PlayAnimationUI(){
		yield return new WaitForSeconds (delay);
		GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}
}
