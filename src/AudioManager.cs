/*
 * Plays one of two tension clips, picked at random with even odds, and keeps chaining clips for as
 * long as the object lives. The first instance to start is kept across scene loads, and any later
 * instance destroys itself. Update schedules nextClip once, timed to the current clip's length.
 * nextClip then picks and plays a new clip and clears isCalled, so the following Update schedules
 * the next one.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public AudioClip tension1;
    public AudioClip tension2;
    AudioSource audioSource;
    /// <summary>
    /// Shared by every instance, so only the first AudioManager to start is kept across scene
    /// loads.
    /// </summary>
    static bool isExists = false;
    bool isCalled;
    int randCount;

    // Use this for initialization
    void Start()
    {
        isCalled = false;
 
        if (!isExists)
        {
            DontDestroyOnLoad(gameObject);
            isExists = true;
        }
        else
        {
            Destroy(gameObject);
        }
        randCount = Random.Range(1, 3); //1,2
        audioSource = GetComponent<AudioSource>();
        if(randCount == 1)
        {
            audioSource.clip = tension1;
            audioSource.Play();
        }
        else
        {
            audioSource.clip = tension2;
            audioSource.Play();
        }
    }
    private void Update()
    {
        if (!isCalled)
        {
            Invoke("nextClip", audioSource.clip.length);
            isCalled = true;
        }
    }
    public void nextClip()
    { 

        audioSource.Stop();
        randCount = Random.Range(1, 3); //1,2
        if (randCount == 1)
        {
            audioSource.clip = tension1;
            audioSource.Play();
        }
        else
        {
            audioSource.clip = tension2;
            audioSource.Play();
        }

        audioSource.Play();
        isCalled = false;
    }
}
