/*
 * Types the story string into this object's UI Text one character every 0.03 seconds, starting
 * from Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class AutoType : MonoBehaviour {


    public string story;
	// Use this for initialization
	void Start () {
        StartCoroutine("StartStory");
	}

    public IEnumerator StartStory()
    {
        foreach (char c in story)
        {
            GetComponent<Text>().text += c;
            yield return new WaitForSeconds(0.03f);
        }
    }
}
