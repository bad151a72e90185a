using UnityEngine;

/// <summary>
/// Makes every child rigidbody kinematic so physics leaves display models in place.
/// </summary>
public class DisableAllRigidBodies : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Get all rigidbodies in the game object.
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();

		// Make them all kinematic
		foreach(Rigidbody r in rigidbodies)
		{
			r.isKinematic = true;
		}
	}
}
