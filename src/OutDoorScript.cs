/*
 * Toggles an animated outer door the same way as the indoor door. A toggle comes from a player
 * press, E or take within 3 units while aiming at a Door-tagged object, or from the Neighbor
 * coming within 3 units. DoorControl only animates while dOpenScript.doorOpen is true.
 * OpenDoorJustOneMoreTime plays the open animation and sound directly, skipping that check.
 */
using UnityEngine;

public class OutDoorScript : MonoBehaviour
{

    Animator anim;
    P_Raycast pRay;
    Transform neighbor;
    DoorOpenScript dOpenScript;
    float distance;
    float neighborDistance;

    bool doorOpeen;
    bool waitBool = true;
    float timer;
    bool timerDown;
    AudioSource audioS;
    public AudioClip doorSound;

    void Start()
    {
        dOpenScript = FindObjectOfType<DoorOpenScript>();
        audioS = GetComponent<AudioSource>();
        neighbor = GameObject.Find("Neighbor").GetComponent<Transform>();
        pRay = FindObjectOfType<P_Raycast>();
        anim = GetComponent<Animator>();
        timer = 0;


    }
    public void OpenDoorJustOneMoreTime()
    {
        anim.SetTrigger("open");
        // boolControl toggles doorOpeen rather than setting it, so if the door was already marked
        // open this call leaves it marked closed.
        Invoke("boolControl", 1f);
        audioS.PlayOneShot(doorSound, 1f);
    }

    void Update()
    {
        distance = Vector3.Distance(transform.position, pRay.transform.position);
        neighborDistance = Vector3.Distance(transform.position, neighbor.position);

        if (Input.GetKeyDown(KeyCode.E) && distance <= 3f && pRay.hit.transform != null && pRay.hit.transform.tag == "Door" && waitBool ||
            waitBool && neighborDistance <= 3f && timer <= 0 ||
            CnControls.CnInputManager.GetButtonDown("take")&& distance <= 3f && pRay.hit.transform != null && pRay.hit.transform.tag == "Door" && waitBool ||
            waitBool && neighborDistance <= 3f && timer <= 0)
        {
            // Three seconds must pass before the neighbor clause can fire again, and only
            // boolControl restores waitBool.
            timer = 3;
            DoorControl();
            waitBool = false;
            timerDown = true;
        }
        if (timerDown)
        {
            timer -= Time.deltaTime;
        }
        if (timer < 0)
        {
            timerDown = false;
        }
    }

    public void DoorControl()
    {
        if (dOpenScript.doorOpen)
        {
            if (!doorOpeen)
            {
                anim.SetTrigger("open");
                Invoke("boolControl", 1f);
            }
            else
            {
                anim.SetTrigger("close");
                Invoke("boolControl", 1f);
            }
            // Sound plays only within 8 units, using the distance from this frame's Update.
            if (distance <= 8)
            {
                audioS.PlayOneShot(doorSound, 1f);
            }
        }
    }
    void boolControl()
    {
        if (!doorOpeen)
        {
            waitBool = true;
            doorOpeen = true;
        }
        else
        {
            waitBool = true;
            doorOpeen = false;
        }
    }
}
