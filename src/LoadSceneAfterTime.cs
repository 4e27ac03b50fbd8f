/*
 * Loads scene nameScene after time seconds, optionally through a fade object loaded from
 * Resources. With fade on, both the fade and this object survive the scene change, so the
 * coroutine keeps running. It waits one tween duration, loads the scene, plays the tween reversed
 * for another duration, and then destroys both objects.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAfterTime : MonoBehaviour {

	public string nameScene;
	public float time;
	public bool fade;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(time);
		if(this.fade)
		{
			GameObject fade =  Instantiate( Resources.Load( "Fade" ) ) as GameObject;
			fade.transform.position = Vector3.zero;
			DontDestroyOnLoad( fade );
			DontDestroyOnLoad( gameObject ); 
			fade.GetComponentInChildren<UISprite>().color = Color.white;
			TweenAlpha ta = fade.GetComponent<TweenAlpha>();
			// The tween's end value is set to full alpha. The first wait lasts exactly one
			// duration of it before the load.
			ta.to = 1;
			yield return new WaitForSeconds(ta.duration);
			Application.LoadLevel(nameScene);
			ta.PlayReverse();
			yield return new WaitForSeconds(ta.duration);
			Destroy(fade);
			Destroy(gameObject);

		}
		else
		{
			Application.LoadLevel(nameScene);
		}
	}
	
	void Update () {
	
	}
}
