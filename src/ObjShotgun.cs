/*
 * Turns the gun lying in the world into the carried gun. With the player within 2.5 units and the
 * crosshair ray on an object of this name, E or take hides this object, shows GunMesh and sets
 * GunManager.Carried. GunMesh visibility then follows Carried each frame.
 */
using UnityEngine;


public class ObjShotgun : MonoBehaviour {

    // Use this for initialization
    public GameObject GunMesh;
    public Transform player;
    bool hasPlayer;
    GunManager gunManager;
    P_Raycast playerRay;
    public float throwForce = 10;
    void Start () {
        gunManager = FindObjectOfType<GunManager>();
        playerRay = FindObjectOfType<P_Raycast>();
        GunMesh.SetActive(false);
       
        player = GameObject.Find("Player").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(gameObject.transform.position, player.position);
        if(distance <= 2.5f)
        {
            hasPlayer = true;
        }else
        {
            hasPlayer = false;
        }
        if ((hasPlayer && Input.GetKeyDown(KeyCode.E) && playerRay.hit.transform != null && playerRay.hit.transform.name == transform.name) && hasPlayer || (hasPlayer && CnControls.CnInputManager.GetButtonDown("take") && playerRay.hit.transform != null && playerRay.hit.transform.name == transform.name))
        {
            GetComponent<Rigidbody>().isKinematic = true;
            // After this the object is inactive, so its Update no longer runs and GunMesh is not
            // updated from here until it is reactivated.
            gameObject.SetActive(false);
            GunMesh.SetActive(true);
            gunManager.Carried = true;
            
        }
        if (gunManager.Carried)
        {
            GunMesh.SetActive(true);
        }
        else
        {
            GunMesh.SetActive(false);
        }
    }
}
