using UnityEngine;

// While enabled, turns its object round its y axis.
public class CenterBaseRotation : MonoBehaviour {

	public float mf_RotationSpeed = 20f;//*** degrees a second

	void Update ()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.y += mf_RotationSpeed * Time.deltaTime;
		transform.localEulerAngles = angles;
	}
}
