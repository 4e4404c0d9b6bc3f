/*
 * Picks one of two skybox materials at random and installs it in RenderSettings at Start; the int
 * overload of Random.Range excludes its maximum, so randCount is 0 or 1.
 */
using UnityEngine;

public class SkyBoxManager : MonoBehaviour {
	public Material skybox;
	public Material skybox2;
	int randCount;
	// Use this for initialization
	void Start () {
		randCount = Random.Range(0,2);
		if (randCount == 0)
			{
			skybox.SetInt ("Rotation", 1);
			RenderSettings.skybox = skybox;
			}
		else
			{
			skybox2.SetInt ("Rotation", 1);
			RenderSettings.skybox = skybox2;
			}
		}
	}
