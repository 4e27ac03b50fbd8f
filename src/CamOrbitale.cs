/*
 * Each LateUpdate rebuilds the pose from scratch: it centers on the parent, clears the parent's
 * rotation, backs off by zoom and tilts the parent by angle about its right axis.
 */
using UnityEngine;

public class CamOrbitale : MonoBehaviour {
	public Transform Dummy;
	public float zoom= 10;
	public float speed= 10;
	public float angle = 45;
	
	// Update is called once per frame
	void LateUpdate () {
		transform.localPosition = Vector3.zero;
		this.transform.parent.eulerAngles = Vector3.zero;
		this.transform.Translate(transform.forward* -zoom);
		transform.parent.RotateAround(transform.parent.position,transform.parent.right,angle);
	}
}
