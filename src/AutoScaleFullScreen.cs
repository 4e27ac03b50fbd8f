using UnityEngine;

/// <summary>
/// Start does nothing, so this component has no effect.
/// </summary>
public class AutoScaleFullScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
}
