/*
 * Casts a ray from the camera along its forward direction every frame and stores the result in the
 * public hit field. Other scripts read that field to see what the player is aiming at. The
 * crosshair sprite marks a carried Obj, any other Obj or ObjShotgun, or plain scenery.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class P_Raycast : MonoBehaviour {
    public Image crosshair;
    public Sprite crossLittle;
    public Sprite crossBig;
    public Sprite croosSelected;
    public Camera fpsCam;
    public RaycastHit hit;
    public float range = 100f;

    void Start () {
    }

	void Update () {
        Shoot();
        // Drawn only in the editor, one unit long.
        Debug.DrawRay(fpsCam.transform.position, fpsCam.transform.forward, Color.red);
    }

    void Shoot()
    {
        if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out hit))
        {
           Obj obj = hit.transform.GetComponent<Obj>();
           ObjShotgun shotgun = hit.transform.GetComponent<ObjShotgun>();
            
            if(obj != null && obj.beingCarried)
            {
                crosshair.sprite = croosSelected;
            }
            else if(obj != null || shotgun != null)
            {
                crosshair.sprite = crossBig;
            }
            else
            {
                crosshair.sprite = crossLittle;
            }
        }   
    }


}
