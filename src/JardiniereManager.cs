/*
 * Shows and hides six groups of tagged objects, one per letter A to F, by switching every
 * MeshRenderer under each tagged object. Each public Toggle method starts the matching coroutine.
 * The coroutine reads that group's Hidden flag, writes it into each renderer's enabled state, and
 * then inverts the flag, so successive calls alternate between hiding and showing. Showing a
 * hidden group waits half a second first, while hiding happens in the same frame. The six groups
 * share no state and differ only in tag and flag.
 */
using UnityEngine;
using System.Collections;

public class JardiniereManager : MonoBehaviour {

	/// <summary>
	/// True means the A renderers are off. The first toggle writes this value into the renderers,
	/// so it must match the scene's initial visibility. For example, if it starts true while the
	/// group is visible, the first call only re-enables the renderers and flips the flag to false.
	/// </summary>
	public bool IsJardiniereAHidden = false;
	public bool IsJardiniereBHidden = false;
	public bool IsJardiniereCHidden = false;
	public bool IsJardiniereDHidden = false;
	public bool IsJardiniereEHidden = false;
	public bool IsJardiniereFHidden = false;
		
	private IEnumerator ToggleJardiniereACor() 
	{
		// Only the show direction is delayed, and the flag is inverted only after this wait.
		if(IsJardiniereAHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereA") )
		{
			// GetComponentsInChildren includes the tagged object's own renderer and, by default,
			// skips inactive children.
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				// Writing the hidden flag as enabled is what flips visibility: a flag of true
				// turns the renderers on, and false turns them off.
				mr.enabled = IsJardiniereAHidden;
			}
		}
		IsJardiniereAHidden = !IsJardiniereAHidden;
		yield return null;
	}
	private IEnumerator ToggleJardiniereBCor() 
	{
		if(IsJardiniereBHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereB") )
		{
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				mr.enabled = IsJardiniereBHidden;
			}
		}
		IsJardiniereBHidden = !IsJardiniereBHidden;
		yield return null;
	}
	private IEnumerator ToggleJardiniereCCor() 
	{
		if(IsJardiniereCHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereC") )
		{
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				mr.enabled = IsJardiniereCHidden;
			}
		}
		IsJardiniereCHidden = !IsJardiniereCHidden;
		yield return null;
	}
	private IEnumerator ToggleJardiniereDCor() 
	{
		if(IsJardiniereDHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereD") )
		{
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				mr.enabled = IsJardiniereDHidden;
			}
		}
		IsJardiniereDHidden = !IsJardiniereDHidden;
		yield return null;
	}
	private IEnumerator ToggleJardiniereECor() 
	{
		if(IsJardiniereEHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereE") )
		{
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				mr.enabled = IsJardiniereEHidden;
			}
		}

		IsJardiniereEHidden = !IsJardiniereEHidden;
		yield return null;
	}
	private IEnumerator ToggleJardiniereFCor() 
	{
		if(IsJardiniereFHidden)yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereF") )
		{
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>() ) 
			{
				mr.enabled = IsJardiniereFHidden;
			}
		}
		IsJardiniereFHidden = !IsJardiniereFHidden;
		yield return null;
	}

	/// <summary>
	/// Each call starts a new, independent coroutine, so two quick calls run two toggles.
	/// </summary>
	public void ToggleJardiniereA () {
		StartCoroutine ( ToggleJardiniereACor() );
	}
	public void ToggleJardiniereB () {
		StartCoroutine ( ToggleJardiniereBCor() );
	}
	public void ToggleJardiniereC () {
		StartCoroutine ( ToggleJardiniereCCor() );
	}
	public void ToggleJardiniereD () {
		StartCoroutine ( ToggleJardiniereDCor() );
	}
	public void ToggleJardiniereE () {
		StartCoroutine ( ToggleJardiniereECor() );
	}
	public void ToggleJardiniereF () {
		StartCoroutine ( ToggleJardiniereFCor() );
	}

}
