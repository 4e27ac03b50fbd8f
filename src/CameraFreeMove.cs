using UnityEngine;

/// <summary>
/// A camera that looks around from its place: it keeps the pitch xRotationAngle and eases its field
/// of view towards DummyFieldOfView. There is no gyroscope here, so IsGyroEnabled turns nothing.
/// </summary>
public class CameraFreeMove : MonoBehaviour {

	public float xRotationAngle;
	public float DummyFieldOfView = 60;
	public bool IsGyroEnabled;

	void LateUpdate () {
		transform.localEulerAngles = new Vector3(xRotationAngle, transform.localEulerAngles.y, 0);
		// Each frame covers 20% of the remaining gap, as the other Dummy targets are eased.
		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, DummyFieldOfView, 0.2f);
	}
}
