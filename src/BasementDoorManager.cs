/*
 * Gates a basement door behind two items. Pressing "take" within 6 units while the crowbar's Obj
 * reports movingObj "Crowbar" drops two boards by giving them Rigidbodies. A later press with
 * "GreenKey" sets openDoor. While the player stays near, the padlock then falls, and one second
 * later the player is moved to basementStartPoint.
 */
using UnityEngine;


public class BasementDoorManager : MonoBehaviour
    {
    public Transform basementStartPoint;
    
   
    Obj objScriptCrowbar;
    Obj objScriptGreenKey;
    public GameObject desWood1;
    public GameObject desWood2;
    public GameObject padLock;
    private bool woodDestory = false;
    private bool playerHere = false;
    public float distance;
    public Transform player;
    public bool openDoor=false;
  
    void Start ()
        {
        objScriptCrowbar = GameObject.Find("Crowbar").GetComponent<Obj>();
        objScriptGreenKey = GameObject.Find("GreenKey").GetComponent<Obj>();
        player = GameObject.Find("Player").GetComponent<Transform>();
        
        }

    void Update ()
        {
        distance = Vector3.Distance(player.position, this.transform.position);
        if (CnControls.CnInputManager.GetButtonDown("take"))
            {
            print("sol tık");
            if (objScriptCrowbar.movingObj == "Crowbar" && playerHere == true && !woodDestory)
                {
                woodDestory= true;
                desWood1.AddComponent<Rigidbody>();
                desWood2.AddComponent<Rigidbody>();
        
                }
            // The key is checked only after woodDestory is set, so the boards must come down
            // before the door can open.
            if(woodDestory && objScriptGreenKey.movingObj=="GreenKey" && playerHere==true)
                {
                openDoor = true;
                }
 
            }
        // playerHere is updated after the input check, so a press is judged against the previous
        // frame's distance.
        if (distance < 6)
            {
            playerHere = true;
            }
        else
            {
            playerHere = false;
            }
        if(openDoor==true && playerHere==true && padLock.GetComponent<Rigidbody>() == null)
            {
            padLock.AddComponent<Rigidbody>();
            Invoke("goInside",1f);
            }
        }
    void goInside()
        {
        player.transform.position=basementStartPoint.position;
        }
    }
