using UnityEngine;

public class RotateXYZ : MonoBehaviour {

	public float XSpeed;
	public float YSpeed;
	public float ZSpeed;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are degrees per second; scaling by frame time keeps the rate frame-rate
		// independent.
		transform.Rotate(new Vector3(Time.deltaTime*XSpeed, Time.deltaTime*YSpeed, Time.deltaTime*ZSpeed));	
	}
}
