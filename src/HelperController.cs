using UnityEngine;

/// <summary>
/// Static helpers for angles and layers.
/// </summary>
public class HelperController : MonoBehaviour
{
	#region Angles/GUI

	// Gets the clamped angle.
	public static float ClampAngle(float angle,float min,float max)
	{
		// Modify angle if it's too close to the 0 degrees.
	    if(angle < 90 || angle > 270)
	    {
	        if (angle > 180) angle -= 360;
	        if (max > 180) max -= 360;
	        if (min > 180) min -= 360;
	    }

	     angle = Mathf.Clamp(angle, min, max);

	     if(angle < 0) angle += 360;

	   	 return angle;
	}

	// Sets the layer mask recursively for all game objects.
	public static void SetLayerRecursively(GameObject obj, int newLayer)
	{
	    // A null object is skipped and its children are not visited.
	    if (null == obj)
	    {
	        return;
	    }
	    
	    obj.layer = newLayer;
	    
	    foreach (Transform child in obj.transform)
	    {
	        if (null == child)
	        {
	            continue;
	        }
	        SetLayerRecursively(child.gameObject, newLayer);
	    }
	}

	#endregion


}
