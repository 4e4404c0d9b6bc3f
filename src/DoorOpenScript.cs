/*
 * Works like the basement door but uses the axe and the red key. The axe breaks the boards, and
 * the key then sets openDoor; with the player within 6 units, the padlock drops and
 * OutDoorScript.OpenDoorJustOneMoreTime is called. One second later doorOpen becomes true, which
 * N_Follow reads to switch its patrol to the inside points. While the door is closed and the
 * player is near, tips1 shows before the boards break and tips2 after.
 */
using UnityEngine;


public class DoorOpenScript : MonoBehaviour
{
    Obj objScriptAxe;
    Obj objScriptRedKey;
    public GameObject desWood1;
    public GameObject desWood2;
    public GameObject padLock;
    private bool woodDestory = false;
    private bool playerHere = false;
    public float distance;
    public Transform player;
    public bool openDoor=false;
    public bool doorOpen=false;
    public GameObject tips1;
    public GameObject tips2;

    OutDoorScript outDoorScript;
    /// <summary>
    /// Limits the padlock drop and the OutDoorScript call to the first frame on which the door
    /// opens.
    /// </summary>
    private bool forrb = true;
    void Start()
    {
        outDoorScript = FindObjectOfType<OutDoorScript>();
        objScriptAxe = GameObject.Find("Axe").GetComponent<Obj>();
        objScriptRedKey = GameObject.Find("RedKey").GetComponent<Obj>();
        player = GameObject.Find("Player").GetComponent<Transform>();
        
    }

    void Update()
    {
        distance = Vector3.Distance(player.position, this.transform.position);
        if (CnControls.CnInputManager.GetButtonDown("take"))
        {
            print("sol tık");
            if (objScriptAxe.movingObj == "Axe" && playerHere == true && !woodDestory)
            {
                woodDestory= true;
                desWood1.AddComponent<Rigidbody>();
                desWood2.AddComponent<Rigidbody>();
                
            }
            if(woodDestory && objScriptRedKey.movingObj=="RedKey" && playerHere==true)
            {
                openDoor = true;
            }

        }
        if (distance < 6)
        {
            playerHere = true;

        }
        else
        {
            playerHere = false;
        }
        if(openDoor==true && playerHere==true)
        {
            if(forrb)
            {
                outDoorScript.OpenDoorJustOneMoreTime();
                padLock.AddComponent<Rigidbody>();
                forrb = false;

            }
        
            // Invoke is queued again on every frame the condition holds, and opendoorrv only sets
            // a flag, so repeated calls leave the same result.
            Invoke("opendoorrv",1f);
        }

        if(doorOpen==true)
        {
            tips2.SetActive(false);
            tips1.SetActive(false);
        }
        else
        {
            // Both tips are hidden whenever the player is out of range.
            if(playerHere)
            {
                if (woodDestory == true)
                {
                    tips2.SetActive(true);
                    tips1.SetActive(false);
                }
                else
                {
                    tips2.SetActive(false);
                    tips1.SetActive(true);
                }
            }
            else
            {
                tips2.SetActive(false);
                tips1.SetActive(false);
            }
        }
        
  
    }
    void opendoorrv()
    {
        doorOpen = true;

    }
}
