using UnityEngine;

/// <summary>
/// Spins around its own up axis from a random starting angle.
/// </summary>
public class AutoRotate : MonoBehaviour {
	public float scrollSpeed = .1f;
	private float rnd;
	// Use this for initialization
	void Start () {
		// The random start stops copies of this object from turning in step.
		rnd= Random .Range(0f,360f);
		transform.RotateAround(transform.position, transform.up, rnd);
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position,transform.up,Time.deltaTime*scrollSpeed );
		// This pins the object to its parent's origin, so any offset set on it is undone every
		// frame.
		transform.localPosition = Vector3.zero;
	}
}
