using UnityEngine;
using System.Collections.Generic;

public class PropController : MonoBehaviour 
{
	// List of all props
	public List<GameObject> _Props;
	public float _RandomChance;

	// Last Random
	private int _LastRandom = -1;

	// Enable
	void OnEnable()
	{
		
		foreach(GameObject g in _Props)
			g.SetActive(false);

		// Just in case this oil is placed on first road.
		if(RoadController.Instance._RoadIndex < 2)
			return;

		// Make a random
		if(Random.value > _RandomChance)
		{
			int r = Random.Range(0,_Props.Count);

			int t = 0;
			// Retries avoid repeating the previous prop, giving up after six tries.
			while(r == _LastRandom)
			{
				r = Random.Range(0,_Props.Count);
				t++;

				if(t > 5)
					break;
			}

			_LastRandom = r;
			
			_Props[r].SetActive(true);
		}
	}
}
