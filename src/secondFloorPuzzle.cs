/*
 * When a bullet-tagged object hits this collider, it plays the machine clip and a button click on
 * the same AudioSource, and from then on eases puzzleWall upward toward y = 9.18 every frame while
 * keeping its x and z.
 */
using UnityEngine;
public class secondFloorPuzzle : MonoBehaviour {
    public GameObject puzzleWall;
    private bool wallupper = false;
    AudioSource audioSource;
    public AudioClip button;
    public AudioClip machine;
    void Start()
        {
        audioSource = GetComponent<AudioSource>();
        }

    void Update () 
        {
        if (wallupper == true) {
            Vector3 target = new Vector3(puzzleWall.transform.position.x,9.18f,puzzleWall.transform.position.z);
            // Lerp with Time.deltaTime moves a fraction of the remaining gap each frame, so the
            // wall slows as it nears 9.18.
            puzzleWall.transform.position = Vector3.Lerp(puzzleWall.transform.position, target, Time.deltaTime);
            }
        }
    void OnCollisionEnter(Collision collision)
        {
        if(collision.gameObject.tag == "bullet")
            {

            audioSource.clip = machine;
            audioSource.Play();

            audioSource.PlayOneShot(button, 1.0f);
            wallupper = true;
            print("seversin bullet");
            }
            
        }
}
