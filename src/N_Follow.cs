/*
 * Drives the pursuer with a NavMeshAgent. It patrols random points, using the outside set until
 * DoorOpenScript reports doorOpen and the inside set after that. It chases the player within 10
 * units and catches them at under 1.1 units from its body or 1.2 from its head. A catch shows
 * CaughtPanel and freezes time, and RespawnBTN resets both positions. Ten bullet hits stun it
 * until NoDead runs. Each new chase raises stage, which selects the active model.
 */
using UnityEngine;
using System.Collections;

public class N_Follow : MonoBehaviour {
    public GameObject fxRed;
    public GameObject fxGreen;
    public Transform playerStartPoint;
    public Transform neighborStartPoint;
    public Transform player;
    public Transform[] patrolPoint;
    public Transform[] patrolPointIN;
    public Transform NeighborHead;
    public GameObject devilObj;
    public GameObject BunnyObj;
    public GameObject FrankesteinObj;

    public Animator nAnim;
    public float distance;
    public float patrolDistance;
    public float headDistance;
    /// <summary>
    /// Drains only while a chase continues beyond 10 units; the chase ends below 2, so the pursuer
    /// keeps following for about 8 seconds after losing the player.
    /// </summary>
    public float nFollowTime = 10f;
    private int randCount;
    private bool follow = false;
    private bool callPatrol = false;
    private int deadPoint = 0;
    /// <summary>
    /// Lets stage rise only once per chase; it is set again when the chase ends.
    /// </summary>
    private bool stageUpper = true;
    private int stage;
    public GameObject CaughtPanel;
    [HideInInspector]
    public bool Clicable;
    AudioSource audioSource;
    public AudioClip ActionSong;
    public AudioClip CaughtSong;
    private bool musictrue = true;
    private bool caughtMusic = true;
    /// <summary>
    /// True while the pursuer is active; a stun makes it false, which disables chasing, catching
    /// and further stuns.
    /// </summary>
    private bool alive;
    public DoorOpenScript oDoorScript;
    private pausePanelBtn pausepanelBtn;

    void Start()
        {
        pausepanelBtn = FindObjectOfType<pausePanelBtn>();
        alive = true;
        oDoorScript = FindObjectOfType<DoorOpenScript>();
        Time.timeScale = 1;
        CaughtPanel.SetActive(false);

        fxGreen.SetActive(false);
        fxRed.SetActive(false);
        randCount = Random.Range(0, patrolPoint.Length);
        stage = 0;

        BunnyObj.SetActive(true);
        devilObj.SetActive(false);
        FrankesteinObj.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        }

    void Update()
        {
        headDistance = Vector3.Distance(NeighborHead.position, player.position);
        if (CaughtPanel.activeInHierarchy == true)
            {

            // Another closeSound starts on every frame the caught panel is shown, so the audio
            // goes silent about 1.4 seconds after the catch.
            StartCoroutine("closeSound");
            }
        else
            {
            audioSource.volume = 1;
            if (pausepanelBtn.ispaused == false)
                {
                Time.timeScale = 1;
                }
            }
        distance = Vector3.Distance(player.transform.position, this.transform.position);
        if (!oDoorScript.doorOpen)
        {
            patrolDistance = Vector3.Distance(patrolPoint[randCount].transform.position, this.transform.position);
        }
        else
        {
            patrolDistance = Vector3.Distance(patrolPointIN[randCount % patrolPointIN.Length].transform.position, this.transform.position);
        }
        

        // Patrol: once within 5 units of its target the pursuer stops and schedules newPatrol a
        // single time, 3 seconds later; otherwise it walks toward the target at speed 2.
        if (distance > 10 && follow == false)
            {
            nFollowTime= 10;
            
            if (patrolDistance <= 5)
                {
                nAnim.SetTrigger("idle");
                if (callPatrol == false)
                    {
                    Invoke("newPatrol", 3);
                    callPatrol = true;
                    }

                this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0f;
                }
            else if (oDoorScript.doorOpen)
            {
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().destination = patrolPointIN[randCount % patrolPointIN.Length].transform.position;
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2f;
                    nAnim.SetTrigger("walk");
            }
            else if (!oDoorScript.doorOpen)
            {
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().destination = patrolPoint[randCount].transform.position;
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2f;
                    nAnim.SetTrigger("walk");
            }
            
            
            }
        // The models are checked in order Bunny 5, Frankestein 8, devil 11, so the last active
        // model sets the chase speed.
        if (distance < 10 && alive == true )
        {
            // Plays ActionSong, and openMusic re-arms it only after the clip's length has passed.
            if (musictrue == true)
                {
                audioSource.clip = ActionSong;
                audioSource.Play();
                musictrue = false;
                Invoke("openMusic", audioSource.clip.length);
                }
         
            follow = true;
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().destination = player.position;
           
                if (BunnyObj.activeSelf)
                {
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 5;
                }
                if (FrankesteinObj.activeSelf)
                {
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 8;
                }
                if (devilObj.activeSelf)
                {
                    this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 11;
                }
            
            
            nAnim.SetTrigger("run");
            if (stageUpper == true)
                {
                stage = stage + 1;
                stageUpper = false;
                }

            }
        else if (distance > 10 && nFollowTime > 2 && follow && alive)
            {
            nFollowTime -= Time.deltaTime;
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().destination = player.position;
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 5;
            nAnim.SetTrigger("run");
            }
        if (nFollowTime < 2)
            {
            follow = false;
            stageUpper = true;
            
            }
        // stage rises by one per chase and falls by one per respawn. Values 999 to 9999 show
        // Frankestein with the green effect, and 99999 or more shows devil with the red effect.
        if (stage >= 999 && stage <= 9999)
            {
            fxGreen.SetActive(true);
            BunnyObj.SetActive(false);
            devilObj.SetActive(false);
            FrankesteinObj.SetActive(true);
            
            }
        if (stage >= 99999)
            {
            fxRed.SetActive(true);
            BunnyObj.SetActive(false);
            devilObj.SetActive(true);
            FrankesteinObj.SetActive(false);
            }
        // && binds tighter than ||, so either distance counts as a catch only while alive is true.
        if (distance < 1.1f && alive || headDistance < 1.2f && alive)
            {
            // Plays the catch sound, schedules the time freeze and makes the ReklamScript call
            // once per catch, until RespawnBTN re-arms caughtMusic.
            if (caughtMusic == true)
                {
                audioSource.PlayOneShot(CaughtSong, 1.0f);
                caughtMusic = false;
                Invoke("timeScale", 1.5f);
                ReklamScript.InsterstitialGoster();
                }
            CaughtPanel.SetActive(true);
            Clicable = true;
           
           
                

            }
        if (deadPoint >= 10 && alive)
            {
            Invoke("NoDead", nFollowTime + 3);
            alive = false;
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;
            print("BEN ÇALIŞYIORUM");
            nAnim.SetTrigger("dead");
            }

        }

    public void NoDead()
        {
        this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2;
        nAnim.SetTrigger("idle");
        alive = true;
        deadPoint = 0;
        }
    public void timeScale()
        {
        Time.timeScale = 0;
        }
    public void openMusic()
        {
        musictrue = true;
        }
    /// <summary>
    /// Clicable is set only while the player is caught, so the button acts once per catch. Setting
    /// nFollowTime to 0 ends the chase, and decrementing stage offsets the increment from the chase
    /// that led to the catch.
    /// </summary>
    public void RespawnBTN()
        {
        if (Clicable == true)
            {
            Clicable = false;
            caughtMusic = true;
            nFollowTime = 0;
            stage = stage - 1;
            Time.timeScale = 1;
            player.position = playerStartPoint.position;
            this.transform.position = neighborStartPoint.position;
            CaughtPanel.SetActive(false);
            if (!oDoorScript.doorOpen)
            {
                randCount = Random.Range(0, patrolPoint.Length);
            }
            else
            {
                randCount = Random.Range(0, patrolPointIN.Length);
            }

            

            audioSource.clip = null;
            musictrue = true;
            }

        }
    void OnCollisionEnter(Collision col)
        {
        if (col.collider.tag == "bullet")
            {
            deadPoint++;
            }
        }
    public void endGameRestartBTN()
    {
        Application.LoadLevel("mainscene");
    }
    public IEnumerator closeSound()
    {
        yield return new WaitForSeconds(1.4f);
        audioSource.volume = 0;

    }

    /// <summary>
    /// Clears callPatrol so the next arrival can schedule again, then draws a target from the point
    /// set that matches the door state.
    /// </summary>
    public void newPatrol()
        {
        callPatrol = false;
        if (!oDoorScript.doorOpen)
        {
            randCount = Random.Range(0, patrolPoint.Length);
        }
        else
        {
            randCount = Random.Range(0, patrolPointIN.Length);
        }

    }

    }
