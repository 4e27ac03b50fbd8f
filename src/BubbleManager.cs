/*
 * InitBubble loads the named texture from Resources onto bubbleRenderer. It then shows only the
 * "MetaBulle"-tagged objects named after the new or the previous level. For the gallery, it puts
 * the CameraFreeMove camera into a fixed orthographic, non-gyro view.
 */
using UnityEngine;

public class BubbleManager : MonoBehaviour {

	public GameObject bubbleMeta;
	public MeshRenderer bubbleRenderer;
	// Use this for initialization
	void Start () {
	
	}

	public void InitBubble(string textureName, string previousLevel)
	{

		Texture bubbleTexture = Resources.Load(textureName) as Texture;

		bubbleRenderer.material.mainTexture = bubbleTexture;


		GameObject[] allUnits;
		allUnits = GameObject.FindGameObjectsWithTag("MetaBulle");

		foreach(GameObject o in allUnits)
		{
			// With textureName "A" and previousLevel "B", objects named A and B stay active. With
			// "BubbleGallery", only the object named BubbleGallery stays active.
			o.SetActive(o.name == textureName || (o.name == previousLevel && textureName != "BubbleGallery"));
		}

	

		if(textureName == "BubbleGallery")
		{
			CameraFreeMove myCF = FindObjectOfType(typeof(CameraFreeMove)) as CameraFreeMove;
			myCF.xRotationAngle = 0;
			myCF.camera.orthographic = true;
			myCF.camera.orthographicSize = 25;
			myCF.DummyFieldOfView = 60;
			myCF.IsGyroEnabled = false;
		}


	}
}
