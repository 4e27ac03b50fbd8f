/*
 * Drops the object onto the ground when it starts. A ray is cast along −transform.up from two
 * units above the object, reaching up to 300 units. On a hit, world y becomes the hit point's y
 * plus YOffset. Otherwise the position stays unchanged.
 */
using UnityEngine;

public class InitYAtGroundLevel : MonoBehaviour 
{
	public float YOffset;
	// Use this for initialization
	void Start () 
	{
		RaycastHit hit;
		if(Physics.Raycast(transform.position + transform.up *2, -transform.up,out hit,300))
		{
			if (hit.collider != null)
			{
				transform.position = new Vector3(transform.position.x,hit.point.y + YOffset, transform.position.z);
			}	
		}
	}
}
