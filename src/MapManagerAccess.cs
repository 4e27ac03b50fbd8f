/*
 * Turns a map mode name into a type index for the sibling Manager, and refreshes the map one frame
 * later.
 */
using UnityEngine; 
using System.Collections;

public class MapManagerAccess : MonoBehaviour {
	 
	public void ChangeMapMode (string value) {

		StartCoroutine(ChangeMapModeCor(value));

	}
	 
	public IEnumerator ChangeMapModeCor (string value) {
		// Names matching no case keep index 0, the same as "Route".
		int typeIndex = 0;
		switch (value) {
		case "Route":
			typeIndex = 0;
			break;
		case "Terrain":
			typeIndex = 3;
			break;
		case "Satellite":
			typeIndex = 1;
			break;
		case "Hybride":
			typeIndex = 2;
			break;
		}


		GetComponent<Manager>().ChangeType(typeIndex); 

		yield return null;
		GetComponent<Manager>().RefreshMap();
	}


}
