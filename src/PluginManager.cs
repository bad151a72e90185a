using UnityEngine;

public class PluginManager : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Survives the scene load it triggers next.
		DontDestroyOnLoad(this);
		Application.LoadLevel(1);
	}
}
