using UnityEngine;

/// <summary>
/// Marks a flat with its type, 1–5 for T1–T5.
/// </summary>
public class AppartType : MonoBehaviour {

	public int appartType;
}
