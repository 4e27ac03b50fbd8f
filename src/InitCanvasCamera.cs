using UnityEngine;

public class InitCanvasCamera : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Takes whichever camera Unity finds first, so a scene with several cameras may get a
		// different one.
		GetComponent<Canvas>().worldCamera = FindObjectOfType(typeof(Camera)) as Camera;
		
	}
	

}
