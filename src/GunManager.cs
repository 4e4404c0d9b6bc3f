/*
 * Handles the carried gun. While Carried, the throw button drops it back into the world as a
 * physics object, and the take button fires bullets while ammo lasts. Ammo starts at 30, other
 * scripts set Carried and add ammo, and the ammo label shows the count only while the gun is
 * carried.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunManager : MonoBehaviour {
    public bool Carried;
    public GameObject RealGun; //Silah Kılıfı
    public GameObject Bullet; //Mermi
    public Transform spawnPoint; // Silahı fırlatmak için spawn yeri.
    public Transform bulletSpawn; // Mermi spawn yeri.
    public P_Raycast pRay; 
    public Text textAmmo; // Ammo yazan UI.
    [HideInInspector]
    public int ammo; // Mermi sınırı.
    //Sounds
    AudioSource gunASource;
    public AudioClip fireSound;
    void Start () {
        gunASource = GetComponent<AudioSource>();
        textAmmo.text = string.Empty;
        ammo = 30;
        pRay = FindObjectOfType<P_Raycast>();
    }
	
	void Update () {
        // Throw is checked before fire, so pressing both in one frame drops the gun without
        // shooting.
        if (CnControls.CnInputManager.GetButtonDown("throw") && Carried)
        {
            RealGun.SetActive(true);
            RealGun.transform.position = spawnPoint.transform.position;
            RealGun.GetComponent<Rigidbody>().isKinematic = false; // Daha önceden static olması lazım çünkü el ile tutuluyordu.
            Carried = false;
            textAmmo.text = string.Empty;
        }
        if (CnControls.CnInputManager.GetButtonDown("take") && Carried && ammo > 0)
        {
            GameObject shotBullet =
                Instantiate(Bullet, bulletSpawn.transform.position, bulletSpawn.transform.rotation) as GameObject;
            // Bullets get a fixed speed of 13 along the spawn point's forward direction.
            shotBullet.GetComponent<Rigidbody>().velocity = shotBullet.transform.forward * 13f;
            ammo--;
            gunASource.PlayOneShot(fireSound, 1f);
        }

        if (Carried)
        {
            textAmmo.text = "Ammo:" + ammo;
        }

    }
}
