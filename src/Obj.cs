/*
 * Lets the player pick up, carry and throw an object. A pickup needs the player within 2.5 units,
 * the crosshair ray on an object with this object's name, and E or the take button. It makes the
 * body kinematic, parents it to the camera and snaps it to the placeHolder position. While
 * carried, the throw button detaches it and pushes it along the camera's forward direction, and
 * movingObj holds its name, otherwise empty.
 */
using UnityEngine;


public class Obj : MonoBehaviour {
    public Transform player;
    public Transform playerCam;
    bool hasPlayer;
    [HideInInspector]
    public bool beingCarried;
    public int dmg;
    bool touched;
    GameObject placeHolder;
    public string movingObj;
    P_Raycast playerRay;
    public float throwForce = 10;
    // Use this for initialization
    void Start () {
        placeHolder = GameObject.Find("placeHolder");
        playerRay = FindObjectOfType<P_Raycast>();
        player = GameObject.Find("Player").GetComponent<Transform>();
        playerCam = GameObject.Find("Main Camera").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
        float distance = Vector3.Distance(gameObject.transform.position, player.position);
        if (distance <= 2.5f)
        {
            hasPlayer = true;
        }
        else
        {
            hasPlayer = false;
        }
        // The hit is matched by name, not by reference, so pickable objects need distinct names to
        // be picked up one at a time.
        if ((hasPlayer && Input.GetKeyDown(KeyCode.E) && playerRay.hit.transform != null && playerRay.hit.transform.name == transform.name) && hasPlayer || (hasPlayer && CnControls.CnInputManager.GetButtonDown("take") && playerRay.hit.transform != null && playerRay.hit.transform.name == transform.name))
        {
            // Kinematic stops physics from pulling the object away from the camera while it is
            // parented.
            GetComponent<Rigidbody>().isKinematic = true;
            transform.parent = playerCam;
            beingCarried = true;
            print("sa");
            transform.position = placeHolder.transform.position;
        }
        if (beingCarried)
        {
            movingObj = transform.name;
            print(movingObj);
            if (touched)
            {
                GetComponent<Rigidbody>().isKinematic = false;
                transform.parent = null;
                beingCarried = false;
                touched = false;
            }
            if (CnControls.CnInputManager.GetButtonDown("throw")) // Fırlatma
            {
                GetComponent<Rigidbody>().isKinematic = false;
                transform.parent = null;
                beingCarried = false;
                GetComponent<Rigidbody>().AddForce(playerCam.forward * throwForce);
            }
        }
        else
        {
            movingObj = string.Empty;
        }
    }  
}
