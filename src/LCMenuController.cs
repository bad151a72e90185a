/*
 * Clicking a car model (a collider named CarA or CarB hit by a main-camera ray within 500 units)
 * saves 0 or 1 under the "car" preference, shows the loading panel and loads scene 1; the public
 * methods serve as UI button handlers.
 */
using UnityEngine;

public class LCMenuController : MonoBehaviour
{
	public GameObject _MainPanel;
	public GameObject _LoadingPanel;

	void Start()
	{

	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;

			if(Physics.Raycast(ray, out hit, 500.0f))
			{
				if(hit.collider.name == "CarA")
				{
					PlayerPrefs.SetInt("car", 0);
					PlayerPrefs.Save();

					_MainPanel.SetActive(false);
					_LoadingPanel.SetActive(true);

					Application.LoadLevel(1);
				}
				else if(hit.collider.name == "CarB")
				{
					PlayerPrefs.SetInt("car", 1);
					PlayerPrefs.Save();

					_MainPanel.SetActive(false);
					_LoadingPanel.SetActive(true);

					Application.LoadLevel(1);
				}
			}
		}
	}

	public void CallUs()
	{
		Application.OpenURL("tel://+15555550100");
	}

	public void ViewAd()
	{
		iPhoneUtils.PlayMovie("TvAd.mp4", Color.black);
	}

	public void ToggleSound()
	{
		// Only a volume of exactly 1 counts as on, so any other level toggles to full volume.
		if(AudioListener.volume == 1.0f)
		{
			AudioListener.volume = 0.0f;
		}
		else
		{
			AudioListener.volume = 1.0f;
		}
	}

	public void ARButton()
	{
		
	}
}
