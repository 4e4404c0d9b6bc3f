/*
 * Pause shows the panel and freezes scaled time, and resume hides it and restores a time scale of
 * 1. Restart does the same as resume, then sets nFollow.Clicable and calls nFollow.RespawnBTN.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pausePanelBtn : MonoBehaviour {
    public GameObject pausePanel;
    N_Follow nFollow;
    [HideInInspector]
    public bool ispaused;
    void Start () {
        ispaused = false;
        nFollow = FindObjectOfType<N_Follow>();
        pausePanel.SetActive(false);
        // Time.timeScale is global and outlives scene loads, so it is reset here in case a scene
        // was left paused.
        Time.timeScale = 1;
    }
    public void PauseBTN()
    {
        ispaused = true;
        pausePanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void ResumeBTN()
    {
        ispaused = false;
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }
    public void RestartBTN()
    {
        nFollow.Clicable = true;
        ispaused = false;
        pausePanel.SetActive(false);
        Time.timeScale = 1;
        nFollow.RespawnBTN();
    }
}
