/*
 * Sets up the main menu. It creates the music object when none is tagged "Music", shows the sound
 * and music buttons in their current state, starts an AdMob banner and may ask for a review. The
 * sound button toggles the global AudioListener volume between 0 and 1, while the music button
 * toggles the volume of the tagged music object. Each button's sprite name mirrors its state, and
 * Play hides the menu, shows the loading panel and loads scene index 2.
 */
using UnityEngine;
using Prime31;

public class MenuController : MonoBehaviour 
{
	public GameObject _MainPanel,_LoadingPanel;
  	public GameObject _HighScoresButton,_MusicPrefab;
	public UISprite _SoundButton,_MusicButton;

	// Use this for initialization
	void Start () 
	{
		GameObject g = GameObject.FindGameObjectWithTag("Music");
		if(!g)
		{
			// A new music object starts at volume 0.05; MusicButton later turns it back on at 0.1,
			// not 0.05.
			GameObject music = Instantiate(_MusicPrefab) as GameObject;
			music.audio.volume = 0.05f;
		}
		else
		{
			// Any volume above 0 counts as on.
			if(g.audio.volume > 0)
      		  _MusicButton.spriteName = "MusicOnButton";
    		else
      		  _MusicButton.spriteName = "MusicOffButton";
		}
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50,AdMobAdPlacement.bottomLeft);
		
		// Only a volume of exactly 1 counts as on; SoundButton treats any other value as off and
		// sets it to 1.
		if(AudioListener.volume == 1)
		  _SoundButton.spriteName = "SoundOnButton";
		else
		  _SoundButton.spriteName = "SoundOffButton";
		EtceteraAndroid.askForReview(2,2,24,"Do you like this game?","Please leave a review",false);
		_HighScoresButton.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// Facebook Button
  public void FacebookButton()
  {
	  
  }
  
  // Twitter button
  public void TwitterButton()
  {
	  
  }

  // Sound button
  public void SoundButton()
  {
    if(AudioListener.volume == 1)
    {
      AudioListener.volume = 0;
      _SoundButton.spriteName = "SoundOffButton";
    }
    else
    {
      AudioListener.volume = 1;
      _SoundButton.spriteName = "SoundOnButton";
    }
  }
  
  // Music Button
  public void MusicButton()
  {
    // Nothing happens when no object tagged "Music" exists.
    GameObject g = GameObject.FindGameObjectWithTag("Music");
    if(g)
    {
      if(g.audio.volume > 0)
      {
        g.audio.volume = 0;
        _MusicButton.spriteName = "MusicOffButton";
      }
      else
      {
        g.audio.volume = 0.1f;
        _MusicButton.spriteName = "MusicOnButton";
      }
    }
  }

	// HighScores Button
	public void HighScoresButton()
	{

	}
	
	// Achievements Button
	public void AchievementsButton()
	{
	}

	public void WatchReplaysButton()
	{
	}

	public void MoreGamesButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
	}

	// Play Button
	public void PlayButton()
	{
		_MainPanel.SetActive(false);
		_LoadingPanel.SetActive(true);
		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner,AdMobAdPlacement.bottomCenter);
		Application.LoadLevel(2);
		AdMobAndroid.destroyBanner();
	}

	
}
