/*
 * Makes an object slide up into its current position. When it starts, the object's TweenPosition
 * is set to run from a point below up to the current local position, and the object is moved to
 * that start point. Objects tagged "Sphere" start 1000 units lower with a 1-second duration and
 * delay −0.0003·y. Others start one screen height lower and use duration and delayFactor·y, so y =
 * 200 gives a delay of −0.4.
 */
using UnityEngine;

public class InitMenuButtonsTweener : MonoBehaviour 
{
	public float duration = 1;
	public float delayFactor = -0.002f;

	// Use this for initialization
	void Start () 
	{
		if (gameObject.tag == "Sphere")
		{
			GetComponent<TweenPosition>().duration = 1;
			GetComponent<TweenPosition>().delay = -0.0003f * transform.localPosition.y;
			GetComponent<TweenPosition>().to = transform.localPosition;
			GetComponent<TweenPosition>().from = new Vector3(transform.localPosition.x,transform.localPosition.y - 1000,transform.localPosition.z);
			transform.localPosition = GetComponent<TweenPosition>().from;
		}
		else
		{
			GetComponent<TweenPosition>().duration = duration;
			GetComponent<TweenPosition>().delay = delayFactor * transform.localPosition.y;
			GetComponent<TweenPosition>().to = transform.localPosition;
			GetComponent<TweenPosition>().from = new Vector3(transform.localPosition.x,transform.localPosition.y - Screen.height,transform.localPosition.z);
			transform.localPosition = GetComponent<TweenPosition>().from;
		}
	}
	

}
