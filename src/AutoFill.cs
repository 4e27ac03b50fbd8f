using UnityEngine;

/// <summary>
/// Grows the fill of the UISprite on this object every frame.
/// </summary>
public class AutoFill : MonoBehaviour {
	public float animTime =.5f;
	
	// Update is called once per frame
	void Update () {
		// The fill rises at animTime per second, so 0.5 goes from empty to full in 2 seconds.
		this.GetComponent<UISprite>().fillAmount += Time.deltaTime * animTime;
	}
}
