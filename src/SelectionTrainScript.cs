/*
 * Records a train's start position in Awake and restores it after the train has been parented
 * elsewhere.
 */
using UnityEngine;

public class SelectionTrainScript : MonoBehaviour {

	public Transform TrainFrontViewCameraPos;
	public Transform TrainEngineTarget;
	public float mf_AngleForTrain;
	public Vector3 _startPos;//*** where the train stands as the scene starts

	void Awake ()
	{
		_startPos = transform.position;
	}

	public void ResetToOriginalPos ()
	{
		// Detached first, so the position set next is a world position.
		transform.parent = null;
		transform.position = _startPos;
	}

	public void setParent (Transform t)
	{
		transform.parent = t;
	}
}
