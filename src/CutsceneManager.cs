/*
 * Plays a level's cutscenes as a chain of GameObjects, choosing the CutScene entry from
 * GameManager.currentLevel minus one. NextCutScene fades a panel, swaps the active scene object
 * for the next one, fades back, then shows and later hides the matching text. Start must have run
 * first to cache the UIController and GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CutScene
{
    /// <summary>
    /// Scene objects for one level, indexed by currentCutscene, which is the one currently shown.
    /// </summary>
    public GameObject[] cutScenes;
    public GameObject[] cutSceneTexts;
    public int currentCutscene;
}


public class CutSceneManager : MonoBehaviour
{
    public GameObject CutSceneParent;
    public CutScene[] cutscene;

    private UIController uicontroller;
    private GameManager gm;

    void Start()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        gm = GetComponent<GameManager>();
    }

    public IEnumerator NextCutScene()
    {
        uicontroller.fade_panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(2f);
        // currentLevel is 1-based, so level 2 uses cutscene[1]. The counter rises between the two
        // SetActive calls, so from 0 this hides scene 0 and shows scene 1.
        cutscene[gm.currentLevel - 1].cutScenes[cutscene[gm.currentLevel - 1].currentCutscene].SetActive(false);
        cutscene[gm.currentLevel - 1].currentCutscene++;
        cutscene[gm.currentLevel - 1].cutScenes[cutscene[gm.currentLevel - 1].currentCutscene].SetActive(true);
        uicontroller.fade_panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        // Texts sit one behind scenes: after moving to scene 1, text 0 opens, stays six seconds,
        // then the same toggle call closes it.
        cutscene[gm.currentLevel - 1].cutSceneTexts[cutscene[gm.currentLevel - 1].currentCutscene - 1].GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(6f);
        cutscene[gm.currentLevel - 1].cutSceneTexts[cutscene[gm.currentLevel - 1].currentCutscene - 1].GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void NextCutScene_DirectCall()
    {
        StartCoroutine("NextCutScene");
    }

    public void StartCutScene(int i)
    {
        cutscene[gm.currentLevel - 1].cutScenes[i].SetActive(true);
    }
}
