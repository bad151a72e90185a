using UnityEngine;

public class OnBecameVisibleHelper : MonoBehaviour 
{
	// Was visible
	public bool _WasVisible = false;

	// Renderer
	private Renderer _Renderer;

	private void OnEnable()
	{
		// Cached on each enable, and _WasVisible is reset, so pooled objects start fresh.
		_Renderer = renderer;
		_WasVisible = false;
	}

	// Called when the game object becomes visible
	private void OnBecameVisible()
	{
		_WasVisible = true;
	}

	// Returns whether or not this object is visible to the camera.
	public bool IsVisible()
	{
		// Reports the live renderer state; _WasVisible stays true after the object leaves view.
		return _Renderer.isVisible;
	}
}
