/*
 * Resets a physics prop each time it is enabled. It restores the local position and rotation
 * captured on its first enable, zeroes both velocities and can leave the body kinematic. The first
 * collision then releases it so it reacts physically. The three flags pick which of these steps
 * run.
 */
using UnityEngine;

public class IsKinematicOnCollision : MonoBehaviour {
	[SerializeField]
	private bool applyIsKinematic = true;
	[SerializeField]
	private bool applyRotation = true;
	[SerializeField]
	private bool applyPosition = true;

	private Rigidbody r;
	
	private Transform t;
	private Vector3 defaultLocalPos;
	private Vector3 defaultLocalEulerAngles;



	private void initDefault()
	{
		// The defaults are captured only once, so they hold the pose from the first enable.
		if(t == null)
		{
			t = transform;
			defaultLocalPos = t.localPosition;
			defaultLocalEulerAngles = t.localEulerAngles;
		}
	}

	void OnEnable()
	{
		if(r == null)
		{
			r = rigidbody;
		}

		if(applyIsKinematic)
		{
			r.isKinematic = false;
		}

		initDefault();

		if(applyPosition)
		{
			t.localPosition = defaultLocalPos;
		}
		if(applyRotation)
		{
			t.localEulerAngles = defaultLocalEulerAngles;
		}

		// Scaling by zero clears motion left from the previous use.
		r.velocity *= 0;
		r.angularVelocity *= 0;

		if(applyIsKinematic)
		{
			r.isKinematic = true;
		}
	}



	void OnCollisionEnter(Collision c)
	{
		if(applyIsKinematic)
		{
			r.isKinematic = false;
		}
	}
}
