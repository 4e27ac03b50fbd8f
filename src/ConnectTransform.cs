using UnityEngine;

/// <summary>
/// Turns this object (the compass) with connectedTransform, the camera in use.
/// </summary>
public class ConnectTransform : MonoBehaviour {

	public Transform connectedTransform;

	void LateUpdate () {
		if(connectedTransform)
			transform.rotation = connectedTransform.rotation;
	}
}
