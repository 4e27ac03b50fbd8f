/*
 * When the object starts, its TweenPosition is set to run from the current local position to 280
 * units left of it.
 */
using UnityEngine;

public class InitTweenLegend : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GetComponent<TweenPosition>().from = transform.localPosition;
		GetComponent<TweenPosition>().to = transform.localPosition + new Vector3(-280,0,0);

	}

}
