using UnityEngine;

public class TrainSelectionCamera : MonoBehaviour {

	public float mf_RotationSpeed = 10f;//*** degrees a second round the train
	Transform _target;

	public void ChangeTrainCamera (Transform viewPos, Transform target)
	{
		_target = target;
		transform.position = viewPos.position;
		transform.LookAt (target);
	}

	public void FadeToLoading ()
	{
		FadeInOutIn.myscript.FadeOut ();
	}

	// While the page lets it, the camera turns slowly round the train it faces.
	void Update ()
	{
		if (!TrainSelectionHandler.Instance.mb_IsCameraRotationEnable)
			return;
		transform.position = _target.position + Quaternion.Euler (0, mf_RotationSpeed * Time.deltaTime, 0) * (transform.position - _target.position);
		transform.LookAt (_target);
	}
}
