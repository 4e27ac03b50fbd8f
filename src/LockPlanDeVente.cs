/*
 * Hides the sales plan, search and legend objects, and reveals them once this object's UIInput
 * holds pass. A wrong entry clears the input, and an empty input is ignored.
 */
using UnityEngine;
using System.Collections; 

public class LockPlanDeVente : MonoBehaviour {
	
	public GameObject planDeVente;
	public GameObject recherche;
	public GameObject legende;
	public string pass = "vente";
	// Use this for initialization
	IEnumerator Start () {
		// Hiding waits one frame, so it runs after every Start of the first frame.
		yield return null;
		planDeVente.SetActive(false);
		legende.SetActive(false);
		recherche.SetActive(false);
	}

	
	public void CheckPass()
	{
		if(gameObject.GetComponent<UIInput>().value == string.Empty) return;
		if(gameObject.GetComponent<UIInput>().value == pass)
		{
			planDeVente.SetActive(true);
			legende.SetActive(true);
			recherche.SetActive(true);
			Destroy(gameObject);
		}
		else
		{
			gameObject.GetComponent<UIInput>().value = string.Empty;
		}
		// Runs after both branches. After a match the object is destroyed at the end of the frame,
		// which stops this coroutine, so the message is written only after a wrong entry.
		StartCoroutine(setlabel());
	}
	private IEnumerator setlabel()
	{
		yield return null;
		gameObject.GetComponent<UIInput>().label.text = "Mot de passe incorrect";
	}
}
