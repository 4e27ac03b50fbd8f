/*
 * At start, makes this object's Button call the target's LevelManager.ShowToolPDF with this
 * object's name, unforced.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {

	public GameObject SendMessageTo;
	// Use this for initialization
	void Start () {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { SendMessageTo.GetComponent<LevelManager>().ShowToolPDF(transform.name, false); });
	}

}
