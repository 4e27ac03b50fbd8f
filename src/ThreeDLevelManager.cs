using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the floor shown, the flats of each floor (R0GoEx … R5GoEx) and the sales-plan (PDV) mode.
/// </summary>
public class ThreeDLevelManager : MonoBehaviour {

	public bool PDVEnabled;
	public int currentLvl;
	public List<GameObject> R0GoEx;
	public List<GameObject> R1GoEx;
	public List<GameObject> R2GoEx;
	public List<GameObject> R3GoEx;
	public List<GameObject> R4GoEx;
	public List<GameObject> R5GoEx;

	public void TogglePDVMode()
	{
		PDVEnabled = !PDVEnabled;
	}
}
