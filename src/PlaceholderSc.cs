/*
 * Tracks whether a collider whose GameObject name equals objName is inside this trigger: entering
 * sets Added, and leaving clears it.
 */
using UnityEngine;

public class PlaceholderSc : MonoBehaviour {
    public string objName;
    public bool Added;
    void Start () {
        Added = false;
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == objName)
        {
            Added = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == objName)
        {
            Added = false;
        } 
    }
}
