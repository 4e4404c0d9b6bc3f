/*
 * Runs an elevator car with a sliding fence, and all of it stays locked until the player presses
 * the engine button. After that, the inner up and down buttons and the outer call button send the
 * car between its starting position and a height of 5.22. Each press plays a start sound and a
 * movement sound 0.5 seconds later, and after 3 seconds it reopens the fence with a stop sound.
 * Car and fence ease toward their targets every frame. Every press needs the P_Raycast crosshair
 * ray on the named button and the player within reach.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {

    P_Raycast player;
    public GameObject button;
    public GameObject fenceButton;
    public GameObject fence;
    public GameObject greenbuttonUp;
    public GameObject greenbuttonDown;
    AudioSource audioSource;
    public AudioClip start;
    public AudioClip stop;
    public AudioClip movement;
    public GameObject engineButton;
    public AudioClip engine;
    public GameObject engineAudio; //Elevator indiğinde engine sesinin yakınlamasını önlemek için
    Animator engineButtonAnim;
    /// <summary>
    /// Scales the easing rate of both the car and the fence.
    /// </summary>
    [SerializeField]
    private int speed = 1;
    float buttonDistance;
    
    // en yukarısı 5.22f
    Vector3 oldPos;
    bool elevatorup;
    bool fenceopen;
    bool engineOpen;
    
    void Start () {
        engineAudio.SetActive(false);
        engineButtonAnim = GameObject.Find("engineButton").GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<P_Raycast>();
        oldPos = transform.position;
	}
	
	
	void Update () {
        float distance2 = Vector3.Distance(player.transform.position, greenbuttonUp.transform.position);
        float distance3 = Vector3.Distance(player.transform.position, greenbuttonDown.transform.position);
        float distance4 = Vector3.Distance(player.transform.position, engineButton.transform.position);
        // engineOpen is never cleared here, so once set, the controls below stay live for the rest
        // of the object's life.
        if (CnControls.CnInputManager.GetButtonDown("take") && distance4 < 3 && player.hit.transform != null && player.hit.transform.name =="engineButton")
        {
            engineOpen = true;
            engineAudio.SetActive(true);
            audioSource.PlayOneShot(engine, 1f);
            engineButtonAnim.SetTrigger("interactable");
        }
        if (engineOpen)
        {
            //elevator iç kısım



            if (distance2 < 3 && CnControls.CnInputManager.GetButtonDown("take") && !elevatorup && player.hit.transform != null && player.hit.transform.name == "GreenButtonUp")
            {
                audioSource.PlayOneShot(start, 1f);
                elevatorup = true;
                print("Yukarı gidiyorum");
                // Closing the fence here makes it slide shut while the car moves; fenceOpener
                // reopens it after 3 seconds.
                fenceopen = false;
                Invoke("fenceOpener", 3f);
                Invoke("movementSound", 0.5f);
            }

            if (distance3 < 3 && CnControls.CnInputManager.GetButtonDown("take") && elevatorup && player.hit.transform != null && player.hit.transform.name == "GreenButtonDown")
            {
                audioSource.PlayOneShot(start, 1f);
                elevatorup = false;
                print("Elevatorr Aşağıya git");
                fenceopen = false;
                Invoke("fenceOpener", 3f);
                Invoke("movementSound", 0.5f);
            }




            float distance = Vector3.Distance(fenceButton.transform.position, player.transform.position);
            // Fence targets are fixed world x values, -1 when open and 1.7 when closed, keeping
            // the fence's current y and z.
            Vector3 newPos = new Vector3(-1, fence.transform.position.y, fence.transform.position.z);
            if (distance < 2 && player.hit.transform != null && player.hit.transform.name == fenceButton.transform.name && !fenceopen && CnControls.CnInputManager.GetButtonDown("take"))
            {
                fenceopen = true;
            }
            if (fenceopen)
            {
                // Lerp with a per-frame fraction eases toward the target, slowing near it and
                // never quite reaching it. At 60 frames per second and speed 1 the fraction is
                // about 0.005, so each frame closes about half a percent of the remaining gap.
                fence.transform.position = Vector3.Lerp(fence.transform.position, newPos, speed * Time.deltaTime * 0.3f);
            }
            if (!fenceopen)
            {
                fence.transform.position = Vector3.Lerp(fence.transform.position, new Vector3(1.7f, fence.transform.position.y, fence.transform.position.z), speed * Time.deltaTime * 0.3f);
            }

            Vector3 newpos2 = new Vector3(transform.position.x, 5.22f, transform.position.z);
            buttonDistance = Vector3.Distance(player.transform.position, button.transform.position);
            // The outer button sends the car up only when it is near the bottom, below y 0.8, and
            // the fence is open.
            if (CnControls.CnInputManager.GetButtonDown("take") && player.hit.transform != null && player.hit.transform.name == button.transform.name && buttonDistance < 2 && !elevatorup)
            {
                if (transform.position.y < 0.8f && fenceopen)
                {
                    audioSource.PlayOneShot(start, 1f);
                    elevatorup = true;
                    print("Yukarı gidiyorum");
                    fenceopen = false;
                    Invoke("fenceOpener", 3f);
                    Invoke("movementSound", 0.5f);
                }
            }
            // The block above may have just set elevatorup, so the y > 4 check also stops that
            // same press from sending the car straight back down.
            if (CnControls.CnInputManager.GetButtonDown("take") && player.hit.transform != null && player.hit.transform.name == button.transform.name && buttonDistance < 2 && elevatorup)
            {
                if (transform.position.y > 4)
                {
                    audioSource.PlayOneShot(start, 1f);
                    elevatorup = false;
                    print("Elevatorr Aşağıya git");
                    fenceopen = false;
                    Invoke("fenceOpener", 3f);
                    Invoke("movementSound", 0.5f);
                }
            }

            if (elevatorup)
            {
                // At speed 1 the rate is 0.2 per second, so at 60 frames per second each frame
                // closes about 0.33 percent of the remaining height.
                transform.position = Vector3.Lerp(transform.position, newpos2, speed * Time.deltaTime * 0.2f);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, oldPos, speed * Time.deltaTime * 0.2f);
                print("Aşağıya gidiyorum");
            }
        }
        
    }
    void fenceOpener() //elevator hareket ettikten sonra ardındaki perdeyi açar.
    {
        fenceopen = true;
        audioSource.PlayOneShot(stop, 1f);
    }
    void movementSound()
    {
        audioSource.PlayOneShot(movement, 1f);
    }
}
