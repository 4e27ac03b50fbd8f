using UnityEngine;

/// <summary>
/// Each frame, rotation is cut down to yaw only, so pitch and roll never last.
/// </summary>
public class BlockRotation : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		Quaternion myRot = Quaternion.Euler(new Vector3(0,transform.rotation.eulerAngles.y,0));

		transform.rotation = myRot;
	}
}
