/*
 * Each frame, eases this object toward the Transform named by the latest MoveCamera message, and
 * keeps following it until another message arrives.
 */
using UnityEngine;


public class CameraMove : MonoBehaviour {

	protected Transform m_target;
	protected Camera m_cam;
	public float m_move_speed = 5f;

	// Use this for initialization
	void Start () {
		m_cam = GetComponentInChildren <Camera>();
	}

	private void OnEnable()
	{
		Messenger<Transform>.AddListener("MoveCamera", SetTarget);
	}

	private void OnDisable()
	{
		Messenger<Transform>.RemoveListener("MoveCamera", SetTarget);
	}

	// Update is called once per frame
	void Update () {
		if (m_target != null)
		{
			FollowTarget(Time.deltaTime);
		}
	}

	protected void FollowTarget(float deltaTime)
	{
		// Skips a zero delta, such as a frame with time scale 0.
		if (!(deltaTime > 0))
		{
			return;
		}

		Vector3 fixedTarget = m_target.position;
		// Each frame, closes m_move_speed * deltaTime of the remaining gap. For example, 5 * 0.02
		// = 10%. The fraction reaches 1 at a 0.2 s frame and then snaps to the target.
		transform.position = Vector3.Lerp(transform.position, fixedTarget, m_move_speed * deltaTime);
	}

	public virtual void SetTarget(Transform newTransform)
	{
		m_target = newTransform;
	}

}
