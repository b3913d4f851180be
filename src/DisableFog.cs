/*
 * Turns fog off while this camera renders and sets it back to doWeHaveFogInScene afterward.
 */
using UnityEngine;

public class DisableFog : MonoBehaviour
{

    public bool doWeHaveFogInScene;

	void Start () {
	
    }

    void OnPreRender()
    {
        RenderSettings.fog = false;
    }

    void OnPostRender()
    {
        RenderSettings.fog = doWeHaveFogInScene;
    }
}
