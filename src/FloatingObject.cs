using UnityEngine;

public class FloatingObject : MonoBehaviour {

	public float xSpeed;
	public float ySpeed;
	public float xForce;
	public float yForce;

	private float rnd;

	public Vector3 basePos;

	// Use this for initialization
	void Start () 
	{
		// The bob is applied around the start position; change basePos to move the object's
		// centre.
		basePos = transform.localPosition;
		// The random phase keeps several floating objects from moving in step.
		rnd = Random.Range(0f,100f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.localPosition = basePos + new Vector3(Mathf.Sin((Time.time+rnd)*xSpeed)*xForce,Mathf.Sin((Time.time+rnd)*ySpeed)*yForce,0);
	
	}
}
