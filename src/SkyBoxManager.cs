/*
 * Picks one of two skybox materials at random and installs it in RenderSettings at Start; the int
 * overload of Random.Range excludes its maximum, so randCount is 0 or 1.
 */
using UnityEngine;

public class SkyBoxManager : MonoBehaviour {
	public Material skybox = RenderSettings.skybox;
	public Material skybox2 = RenderSettings.skybox;
	int randCount = Random.Range(0,2);
	// Use this for initialization
	void Start () {
		if (randCount == 0)
			{
			skybox.SetInt ("Rotation", 1);
			RenderSettings.skybox = skybox;
			}
		else
			{
			skybox.SetInt ("Rotation", 1);
			RenderSettings.skybox = skybox2;
			}
		}
	}
