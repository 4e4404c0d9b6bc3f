/*
 * Hides the cave once the first three PlaceholderSc objects found at start all report Added, so
 * the scene needs at least three.
 */
using UnityEngine;

public class GunCaveOpener : MonoBehaviour {
    PlaceholderSc[] placeHolders;
    public GameObject cave;
    void Start () {
        placeHolders = FindObjectsOfType<PlaceholderSc>();
        cave.SetActive(true);
    }
	
	void Update () {
        if(placeHolders[0].Added && placeHolders[1].Added && placeHolders[2].Added)
        {
            cave.SetActive(false);
        }
	}
}
