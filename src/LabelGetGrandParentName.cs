/*
 * At start, copies the grandparent object's name into this object's UILabel, if both exist.
 */
using UnityEngine;

public class LabelGetGrandParentName : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(transform.parent && transform.parent.parent && GetComponent<UILabel>())
			GetComponent<UILabel>().text = transform.parent.parent.name;
	}

}
