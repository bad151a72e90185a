using UnityEngine;

/// <summary>
/// A traffic car from RoadController's pool. It drives along its own forward until it collides,
/// and hands itself back once it has been seen and has left the view.
/// </summary>
public class AIController : MonoBehaviour
{
	// Lane it was placed in
	public int _LaneIndex;

	// Speed along its forward
	public float _Speed = 10.0f;

	private bool _IsCollided;
	private Transform _Transform;
	private OnBecameVisibleHelper _VisibleHelper;

	void Start()
	{
		_Transform = transform;
		_VisibleHelper = GetComponent<OnBecameVisibleHelper>();
	}

	void Update()
	{
		if(_IsCollided)
			return;

		_Transform.position += _Transform.forward * _Speed * Time.deltaTime;

		if(_VisibleHelper._WasVisible && !_VisibleHelper.IsVisible())
			RoadController.Instance.DisableThisAi(this);
	}

	// Stops the car once the player has hit it.
	public void SetCollided()
	{
		_IsCollided = true;
	}
}
