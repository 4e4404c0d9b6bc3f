/*
 * Shows a loading label and, once GoGame is called, waits three seconds and then loads the
 * serialized scene index asynchronously, while Update pulses the label's alpha between 0 and 1
 * through Mathf.PingPong.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
    {
    /// <summary>
    /// Guards GoGame so that repeated button presses start only one load coroutine.
    /// </summary>
    private bool loadScene = false;
    [SerializeField] int scene;
    [SerializeField] Text loadingText;

    void Start()
        {
        loadingText.text = string.Empty;
        }

    void Update()
        {
        if (loadScene == true)
            {
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
            }
        }

    IEnumerator LoadNewScene()
        {
        yield return new WaitForSeconds(3);
        AsyncOperation async = Application.LoadLevelAsync(scene);

        while (!async.isDone)
            {
            yield return null;
            }
        }
    public void GoGame()
        {
        if (loadScene == false)
            {
            loadScene = true;
            loadingText.text = "Loading...";
            StartCoroutine(LoadNewScene());

            }
        }
    }
