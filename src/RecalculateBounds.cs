using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class RecalculateBounds : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Draw gizmos
    void OnDrawGizmos()
    {
   	}
}
