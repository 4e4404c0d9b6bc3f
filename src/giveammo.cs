/*
 * Gives the gun 5 bullets once, when the player comes within 1.3 units. It plays the success
 * sound, then half a second later adds the bullets to GunManager.ammo and destroys itself.
 */
using UnityEngine;

public class giveAmmo : MonoBehaviour {
    public AudioClip success;
    AudioSource audioSource;
    GunManager gunManager;
    P_Raycast player;
    int giveBullet = 5;
    float Distance;
    bool giveBool;
    void Start () {
        giveBool = true;
        player = FindObjectOfType<P_Raycast>();
        gunManager = FindObjectOfType<GunManager>();
        audioSource = GetComponent<AudioSource>();
    }
	
	
	void Update () {
        Distance = Vector3.Distance(player.transform.position, this.transform.position);
		if(Distance <= 1.3f && giveBool)
        {
            // Cleared at once so the pickup cannot fire again during the half-second delay.
            giveBool = false;
            audioSource.PlayOneShot(success, 1f);
            Invoke("give", 0.5f);
        }
	}
    void give()
    {
        gunManager.ammo += giveBullet;
        Destroy(gameObject);
    }
}
