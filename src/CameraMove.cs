/*
 * Orbits the camera around a target at the horizontal distance measured at start. A and D change
 * the yaw angle each frame, and the position is then rebuilt from that angle.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraMove : MonoBehaviour
{
	[SerializeField] private Transform _LookAt;
	[SerializeField] private float _Speed = 1f;

	private float _CameraDistance;
	private float _Rotation = -45f;

	void Start() {
		_CameraDistance = Vector3.Distance(
			new Vector3(_LookAt.position.x, 0, _LookAt.position.z),
			new Vector3(transform.position.x, 0, transform.position.z)
		);
	}

	void LateUpdate() {
		if (Input.GetKey(KeyCode.D)) {
			// Mathf.Repeat wraps the angle into 0–360, so 359.5 plus 1 becomes 0.5.
			_Rotation = Mathf.Repeat(_Rotation + Time.deltaTime * _Speed, 360);
		}
		if (Input.GetKey(KeyCode.A)) {
			_Rotation = Mathf.Repeat(_Rotation - Time.deltaTime * _Speed, 360);
		}

		_UpdateCameraPosition();
	}

	#region Privates
	private void _UpdateCameraPosition() {
		transform.position = new Vector3(_LookAt.transform.position.x, transform.position.y, _LookAt.transform.position.z);
		transform.localEulerAngles = new Vector3(0, _Rotation, 0);

		// The camera moves back along its new forward direction while keeping its own height, so
		// it ends up behind the target at the stored distance.
		transform.position -= transform.forward * _CameraDistance;
		transform.LookAt(_LookAt);
	}

	#endregion
}
