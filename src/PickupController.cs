using UnityEngine;

public class PickupController : MonoBehaviour
{
	// Transform for pickup
	private Transform _Transform;

	// Type of pickup
	public PickupType _PickupType;

	// Use this for initialization
	void Start () 
	{
		_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	// When colider enters someone
	private void OnTriggerEnter(Collider other)
	{
		// Pickups are ignored once the vehicle has collided.
		if(VehicleController.Instance._IsCollided)
			return;

		if(_PickupType == PickupType.Coin)
		{
			RoadController.Instance.AddPickUpMoney();

			// add hud text animation
			HUDText t = RoadController.Instance.GetHudText();
			t.Add(10.0f, Color.yellow, 0.0f);
			t.transform.position = _Transform.position + new Vector3(0,1,1);

			// The popup text is nudged 2 units toward the centre when the coin is far left or
			// right.
			if(_Transform.position.x < -2)
				t.transform.position += new Vector3(2,0,0);
			else if(_Transform.position.x > 2)
				t.transform.position -= new Vector3(2,0,0);

			gameObject.SetActive(false);
		}
		else if(_PickupType == PickupType.Landmine)
		{
			VehicleController.Instance.CollidedWithLandmine();
			RoadController.Instance.PlayLandmineEffect(_Transform.position);
			// Only the landmine's renderer is hidden; its object stays active.
			renderer.enabled = false;
		}
	}
}
