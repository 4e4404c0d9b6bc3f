/*
 * Calls ReklamScript.BannerGoster on start, and again when StartBTN loads the scene named
 * mainscene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Buttons : MonoBehaviour
{

    GameObject tutorialPanel;
    void Start()
    {
        ReklamScript.BannerGoster();
    }

    public void StartBTN()
    {
        Application.LoadLevel("mainscene");
        ReklamScript.BannerGoster();
    }
}
