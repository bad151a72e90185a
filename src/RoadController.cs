using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one run of the endless road. It recycles pooled road pieces and traffic cars around the
/// player, updates the HUD, and keeps best score and money in P31Prefs. Only one instance is
/// expected, because Awake overwrites Instance.
/// </summary>
public class RoadController : MonoBehaviour 
{
	//Singleton
	public static RoadController Instance;

	//Car position and rigidbody
	private Transform _PlayerVehicle;
	private Rigidbody _PlayerRigidbody;

	//Road prefabs
	public GameObject[] _RoadPrefabs;	
	//Number of road spaces
	public int _RoadPoolCount=3;
	//Number of road in a queue to check distance from vehicle so possibly disable it
	public int _RoadCount=6;

	//Current roads active
	private Queue<GameObject> _ActiveRoads;
	//Available road objects
	private List<GameObject> _InActiveRoads;
	//Parent for active roads
	public GameObject _ActiveRoadsParent;
	//Parent for inactive roads
	public GameObject _InActiveRoadsParent;
	//Current road index
	public int _RoadIndex;
	//Is this a two way game?
	public bool _TwoWay;
	//If true enemy crossover?
	public bool _CanCrossOver=true;

	//Lane positions
	public float[] _LanePositions;
	//Total Lanes for the current roads
	public int _LaneCount;
	//Type of movement
	//0=arrow
	//1=lane
	//2=free
	public int _GameType;

	//Current AI active
	private List<AIController> _ActiveAIs;
	//Available AI objects
	private List<AIController> _InActiveAIs;

	//Different AI prefabs
	public GameObject[] _AIPrefabs;
	//Number of AI spaces
	public int _AIPoolCount=3;
	//Parent for active AI
	public GameObject _ActiveAIsParent;
	//Parent for inactive AI
	public GameObject _InActiveAIsParent;
	//LayerMask to check whether ai can be added to that road segment
	public LayerMask _AICheckLayerMask;

	//A Road segment length
	public float _RoadSegmentLength=30;
	//Double road segment length once sanity which checked in Start
	public float _RoadSegmentLengthDouble=30;
	private float _RoadSegmentLengthHalf;
	//A AI Vehicle will be added every x road pieces
	public int _AddAiFrequency=1;
	//Number of vehicles to be added in each direction
	public int _AddAiAmount=1;
	//Random chance to skip adding AI in a lane 0=never skip 1=always skip
	public float _AddAiRandom=0.5f;

	//If true dispay speed in kmph else mph
	public bool _IsKMPH=true;

	//Hud for checkpoints, does not have to be same as in original vehicle
	public GameObject _HudTextPrefab;
	//Different hudtexts so that more than one can be visible at a time
	private HUDText[] _HudTexts;
	//hud pool count so we know which hudtext to use next
	private int _HudTextCount=-1;

	//NGUI Labels for score,distance,speed and panel boosting panel
	public UILabel _SpeedLabel;
	public UILabel _ScoreLabel;
	public UILabel _DistanceLabel;
	public UILabel _BonusLabel;
	public UILabel _GameOverScoreLabel;
	public UILabel _SlowLabel;
	public UILabel _ControlsLabel;

	//Speed get from vehicle controller
	public float _SpeedValue;
	public float _DistanceValue;
	public float _ScoreValue;	
	public float _BonusValue;
	public float _MoneyCollectedValue;

	//Highest score in one single attempt, can be used to show in main menu
	public float _BestScoreValue;

	//To check distance
	private Vector3 _PlayerPreviousPosition;

	//NGUI Tween child for bonus panel animation
	public TweenPosition _BonusPanelTween;
	private bool _IsTweening;

	//If true road pieces may be randomly rotated by 180 degrees when placed
	public bool _CanFlipRoadPieces;
	//NGUI Panels
	public GameObject _InGamePanel;
	public GameObject _GameOverPanel;
	public GameObject _StartPanel;
	public GameObject _PausePanel;
	public GameObject _LoadingPanel;
	public GameObject _TiltControlsPanel;
	public GameObject _TouchControlsPanel;

	//Is game over?
	public bool _IsGameOver;
	//Explosion to be instantiated after gameover
	public GameObject _ExplosionPrefab;

	//Either carA or carB
	public GameObject _PlayerVehiclePrefab;
	public GameObject _CarAPrefab;
	public GameObject _CarBPrefab;

	//NGUI for fade in
	public TweenAlpha _TweenAlpha;

	//Explosion to be instatantiated when going over landmine
	public GameObject _LandMineExplosionPrefab;

	//All audio sources registered in this list
	private List<AudioSource> _AudioSources;

	//Mobile controls
	//-1 to 1
	public float _LeftRight;
	//-1 to 1
	public float _AcceBrake;
	//Calibrated one before start
	public float _AccelerationOffsetX;
	//true if tilt
	public bool _TiltControls=true;

	//Sound and music toggle buttons
	public UISprite[] _SoundButtons;	
	public UISprite[] _MusicButtons;

	void Awake()
	{
		//Assign singleton
		Instance=this;

		//If you want screen to always be on
		Screen.sleepTimeout=-1;
		//To register all audio sources enabled currently
		_AudioSources=new List<AudioSource>();
	}

	void Start ()
	{
		_AccelerationOffsetX=0;

		//Total number of lanes should be the same as count in '_LanePositions'
		_LaneCount=_LanePositions.Length;


		//Road sanity checks
		_RoadSegmentLengthDouble=_RoadSegmentLength*2;
		//Clamping increased road segment length,we need it to be atleast 100m
		_RoadSegmentLengthDouble=Mathf.Clamp(_RoadSegmentLengthDouble,100, _RoadSegmentLengthDouble);
		// Half a segment is used to find the rear edge of a piece and to scatter traffic within
		// one segment.
		_RoadSegmentLengthHalf=_RoadSegmentLength/2;

		//Queue for road is initiated,this is used to check whether ai can instantiate in which road
		_ActiveRoads=new Queue<GameObject>();
		//List of road pieces available for reuse
		_InActiveRoads=new List<GameObject>();

		//Lists initiated,enemy ai
		_ActiveAIs=new List<AIController>();
		_InActiveAIs=new List<AIController>();

		//Mobile controls setup
		if(P31Prefs.hasKey("tilt"))
		{
			_TiltControls=P31Prefs.getBool("tilt");
			if(!_TiltControls)
			{
				_TiltControlsPanel.SetActive(false);
				_TouchControlsPanel.SetActive(true);
				_ControlsLabel.text="CONTROLS\n\nTOUCH";
			}
		}
		else
		{
			P31Prefs.setBool("tilt",true);
			P31Prefs.synchronize();
		}

		//Setup the car
		if(P31Prefs.getInt("car")==0)
		{
			_PlayerVehiclePrefab=_CarAPrefab;
		}
		else
		{
			_PlayerVehiclePrefab=_CarBPrefab;
		}

		if(P31Prefs.getInt("gametype")==0)
		{
			_TwoWay=false;
		}
		else
		{
			_TwoWay=true;
		}

		_GameType=P31Prefs.getInt("gametype");

		//Checkpoint hud instantiate
		_HudTexts=new HUDText[5];

		// Five HUD texts make up a ring that GetHudText hands out in turn, so up to five can show
		// at once.
		for(int a=0;a<_HudTexts.Length;a++)
		{
			GameObject g=NGUITools.AddChild(HUDRoot.go,_HudTextPrefab);
			g.transform.localRotation=Quaternion.Euler(30,0,0);
			_HudTexts[a]=g.GetComponentInChildren<HUDText>();
		}


		// The sound buttons mirror AudioListener.volume, and only exactly 1 counts as on.
		// ToggleSound keeps the volume at either 0 or 1.
		if(AudioListener.volume==1)
		{
			foreach(UISprite button in _SoundButtons)
			{
				button.spriteName="SoundOnButton";
			}			
		}
		else
		{
			foreach(UISprite button in _SoundButtons)
			{
				button.spriteName="SoundOffButton";
			}
		}



		// With no object tagged "Music", the music buttons keep their sprites from the scene.
		GameObject m=GameObject.FindGameObjectWithTag("Music");

		if(m)
		{
			if(m.audio.volume>0)
			{
				foreach(UISprite button in _MusicButtons)
				{
					button.spriteName="MusicOnButton";
				}
			}
			else
			{
				foreach(UISprite button in _MusicButtons)
				{
					button.spriteName="MusicOffButton";
				}
			}
		}
        
			StartGame();
	}
	void Update()
	{
		// The player car is instantiated in StartGame and found here through
		// VehicleController.Instance. Returning skips the frame so that the distance count starts
		// from the car's real position.
		if(_PlayerVehicle==null)
		{
			_PlayerVehicle=VehicleController.Instance.transform;
			_PlayerRigidbody=_PlayerVehicle.rigidbody;
			_PlayerPreviousPosition=_PlayerVehicle.position;
			return;
		}
		// While the start panel shows, time is frozen by StartGame. A tap is the only thing that
		// starts the clock.
		if(_StartPanel.activeSelf)
		{
			if(Input.GetMouseButtonDown(0))
			{
				_InGamePanel.SetActive(true);
				_StartPanel.SetActive(false);
				Time.timeScale=1;
			}
			return;
		}

		if(_IsGameOver)
			return;


		// Traffic is placed after the road swap, so the cars it moves are taken from the pool
		// rather than from the road near the player.
		bool addAi=false;

		//Check if position of car is beyond far road piece and deactivate and check for new road
		if(Vector3.Distance(_PlayerVehicle.position,_ActiveRoads.Peek().transform.position-new Vector3(0,0,_RoadSegmentLengthHalf))>_RoadSegmentLength*2)
		{
			//Remove that road and add in list so that it can be used more than once
			GameObject g=_ActiveRoads.Dequeue();
			// The oldest piece is dequeued once the player is more than two segment lengths past
			// its rear edge. Example: with length 30, a piece at z 0 has its edge at z -15 and is
			// recycled when the player is more than 60 from that point.
			g.SetActive(false);
			g.transform.parent=_InActiveRoadsParent.transform;
			_InActiveRoads.Add(g);
			//Increase road index so that we get to know where has the road which comes after the last active road
			_RoadIndex++;
			//Get random road piece
			GameObject h=_InActiveRoads[Random.Range(0,_InActiveRoads.Count)];
			_InActiveRoads.Remove(h);
			//Put that road piece in our queue
			_ActiveRoads.Enqueue(h);
			// The new piece goes to z = _RoadIndex * length, right after the last active piece, so
			// the queue stays ordered from back to front.
			h.SetActive(true);
			h.transform.parent=_ActiveRoadsParent.transform;
			//Place it exactly after last road piece
			h.transform.position=new Vector3(0,0,_RoadIndex*_RoadSegmentLength);
			//For multiplication of road pieces ,make each road piece appear twice which every point from different faces
			if(_CanFlipRoadPieces && Random.value>0.5f)
			{
				h.transform.localRotation=Quaternion.Euler(0,180,0);
			}
			else
			{
				h.transform.localRotation=Quaternion.identity;
			}
			//We will add ai at end only because if done while removing we might end up moving a car which is about to collide without the player
			if(_RoadIndex%_AddAiFrequency==0)
			{
				addAi=true;
			}               

		}

		//Cycle through all lanes and add enemy AI if possibility
		if(addAi)
		{
			// Traffic goes on the second newest piece, not the one just placed. Example:
			// _RoadIndex 7 with length 30 gives z 6, so cars land between 180 and 210.
			int z=_RoadIndex-1;
			for(int a=0;a<_LaneCount;a++)
			{
				// With the pool empty, the remaining lanes get no car this time.
				if(_InActiveAIs.Count==0)
					break;
				// A lane position of 1000 marks a lane that never gets traffic.
				if(_LanePositions[a]==1000)
					continue;
				// Each lane is skipped with probability _AddAiRandom, so 0.5 leaves about half the
				// lanes empty.
				if(Random.value<_AddAiRandom)
					continue;
				AIController ai=_InActiveAIs[Random.Range(0,_InActiveAIs.Count)];
				_InActiveAIs.Remove(ai);
				ai.transform.position=new Vector3(_LanePositions[a],0,z*_RoadSegmentLength+_RoadSegmentLengthHalf+Random.Range(-_RoadSegmentLengthHalf,_RoadSegmentLengthHalf));
				ai._LaneIndex=a;
				//If more passes are present face direction of AI is reversed
				if(_TwoWay && a<3)
				{
					// In two-way mode lanes 0 to 2 hold oncoming traffic, so those cars are turned
					// 180 degrees.
					ai.transform.rotation=Quaternion.Euler(0,180,0);
				}
				else
				{
					ai.transform.rotation=Quaternion.identity;
				}
				ai.gameObject.SetActive(true);
				ai.transform.parent=_ActiveAIsParent.transform;
				_ActiveAIs.Add(ai);
				
				if(_AddAiAmount>1 && _InActiveAIs.Count>0)
				{
					// The second car in the lane is centred on z * length, without the
					// half-segment offset. With z 6 and length 30 it lands between 165 and 195, so
					// it can overlap the first car's range.
					Vector3 pos=new Vector3(_LanePositions[a],0,z*_RoadSegmentLength+Random.Range(-_RoadSegmentLengthHalf,_RoadSegmentLengthHalf));
					ai=_InActiveAIs[Random.Range(0,_InActiveAIs.Count)];
					_InActiveAIs.Remove(ai);
					ai.transform.position=pos;
					ai._LaneIndex=a;
					//If more passes are present face direction of AI is reversed
					if(_TwoWay && a<3)
					{
						ai.transform.rotation=Quaternion.Euler(0,180,0);
					}
					else
					{
						ai.transform.rotation=Quaternion.identity;
					}
					ai.gameObject.SetActive(true);
					ai.transform.parent=_ActiveAIsParent.transform;
					_ActiveAIs.Add(ai);

				}


			}
		}

		//Display hud
		//Speed is derived from the rigidbody's forward velocity

		if(_IsKMPH)
		{
			_SpeedValue=_PlayerRigidbody.velocity.z*3.6f;
			_SpeedLabel.text=Mathf.RoundToInt(_SpeedValue)+" KM/H";
		}
		else
		{
			// Example: 20 m/s * 2.237 = 44.74, shown as "45 M/H".
			_SpeedValue=_PlayerRigidbody.velocity.z*2.237f;
			_SpeedLabel.text=Mathf.RoundToInt(_SpeedValue)+" M/H";
		}


		//Distance accumulated from the change in position since last frame
		_DistanceValue+=Vector3.Distance(_PlayerPreviousPosition,_PlayerVehicle.position)/1000;
		// The distance is kept in km, so each frame adds the metres moved divided by 1000.
		_DistanceLabel.text=_DistanceValue.ToString("F2")+" KM";
		_PlayerPreviousPosition=_PlayerVehicle.position;

		float score=VehicleController.Instance.GetScore();

		if(_TwoWay && score>0)
		{
			//You recieve bonus here for being on the left side of road which is opposite side road
			if(_PlayerVehicle.position.x<-1)
			{
				_BonusPanelTween.PlayForward();
				// The bonus adds 5 points per second on top of the normal score. It applies only
				// while the score is rising and the car is left of x = -1, and it drops to 0 as
				// soon as the car leaves that side.
				float bonus=5*Time.deltaTime;
				_BonusValue+=bonus;
				_ScoreValue+=bonus;
				_BonusLabel.text = Mathf.Round(_BonusValue)+"";
			}
			else
			{
				_BonusValue=0;
				_BonusPanelTween.PlayReverse();
			}
		}
		else
		{
			_BonusValue=0;
			_BonusPanelTween.PlayReverse();
		}

		// The slow warning shows whenever the vehicle reports no score this frame.
		if(score>0)
		{
			_SlowLabel.enabled=false;
		}
		else
		{
			_SlowLabel.enabled=true;
		}

		// The score builds up frame by frame from the vehicle's per-frame value, plus any bonus
		// added above.
		_ScoreValue+=score;
		_ScoreLabel.text = ""+Mathf.Round(_ScoreValue);

	}

	//Call this to deactivate a specific AI
	public void DisableThisAi(AIController ai)
	{
		// The car goes back to the inactive pool and parent so it can be placed again on a later
		// road piece.
		_ActiveAIs.Remove(ai);
		ai.gameObject.SetActive(false);
		ai.transform.parent=_InActiveAIsParent.transform;
		_InActiveAIs.Add(ai);		
	}

	public void GameOver()
	{
		//doing multiple times reloads the scene repeatedly
		if(_IsGameOver)
			return;
		StartCoroutine(GameOverCoroutine());

	}

	IEnumerator GameOverCoroutine()
	{
		//Instantiate explosion
		Instantiate(_ExplosionPrefab,_PlayerVehicle.position+new Vector3(0,2,0),Quaternion.identity);
		// Setting this flag stops Update, and it makes later calls to GameOver return early.
		_IsGameOver=true;
		_InGamePanel.SetActive(false);

		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner,AdMobAdPlacement.bottomCenter);
		//Let some time pass so smoke appears and disappears subsequently
		Time.timeScale=0.1f;
		yield return new WaitForSeconds(0.5f);
		Time.timeScale=0;
		_GameOverPanel.SetActive(true);
		_InGamePanel.SetActive(false);

		//Disable facebook and scores buttons
		GameObject.Find("UI Root/GameOverPanel/FacebooklButton").SetActive(false);
		GameObject.Find("UI Root/GameOverPanel/ScoresButton").SetActive(false);
		//Bestscore
		if(_ScoreValue>_BestScoreValue)
		{
			_BestScoreValue=_ScoreValue;
			//Save the best score using p31prefs for later display in the main menu
			P31Prefs.setFloat("best"+_GameType+VehicleController.Instance._VehicleIndex,_BestScoreValue);
			P31Prefs.synchronize();
		}
		//Calculate money and update it
		float extraMoney=_DistanceValue*10;
		_GameOverScoreLabel.text=""+Mathf.RoundToInt(_ScoreValue);
		_GameOverScoreLabel.text+="\n\n"+_DistanceValue.ToString("F2")+" KM = $"+Mathf.RoundToInt(extraMoney);
		_GameOverScoreLabel.text+="\n\n$"+Mathf.RoundToInt(_MoneyCollectedValue);
		// The saved money total is read, increased by this run's rounded earnings and written
		// back, so it builds up across runs.
		int cash=P31Prefs.getInt("money");
		cash+=Mathf.RoundToInt(_MoneyCollectedValue+extraMoney);
		P31Prefs.setInt("money",cash);
		P31Prefs.synchronize();






		_TweenAlpha.ResetToBeginning();
		yield return null;
	}

	//Call this at start and after restart button is pressed

	public void StartGame()
	{
		//Banner destroy
		AdMobAndroid.destroyBanner();
		//Tween for fade without which race get reset immediately
		_TweenAlpha.ResetToBeginning();
		// The fade plays from the start each time the run resets.
		_TweenAlpha.Play();
		//Destroy existing roads

		foreach(GameObject g in _ActiveRoads)
			Destroy(g);
		foreach(GameObject g in _InActiveRoads)
			Destroy(g);
		foreach(AIController g in _ActiveAIs)
			Destroy(g.gameObject);
		foreach(AIController h in _InActiveAIs)
			Destroy(h.gameObject);

		// The lists are cleared after the objects are destroyed, so the new pools below start
		// empty.
		_ActiveRoads.Clear();
		_InActiveRoads.Clear();
		_ActiveAIs.Clear();
		_InActiveAIs.Clear();

		//Destroy player vehicle
		if(_PlayerVehicle)
			Destroy(_PlayerVehicle.gameObject);

		//Destroy effect objects
		GameObject[] effects=GameObject.FindGameObjectsWithTag("Effect");
		foreach(GameObject e in effects)
			Destroy(e);

		//Collect essentially to destroy old prefabs which are destroyed ensuring that game is memory friendly
		System.GC.Collect();


		//Instantiate road pieces and deactive it
		foreach(GameObject g in _RoadPrefabs)
		{
			//Pool count virtual road played to be created for each type of piece
			for(int a=0;a<_RoadPoolCount;a++)
			{
				// Every road prefab gets _RoadPoolCount copies. Example: 4 prefabs with a count of
				// 3 give 12 pieces.
				GameObject h=Instantiate(g,Vector3.zero,Quaternion.identity) as GameObject;
				h.SetActive(false);
				h.transform.parent=_InActiveRoadsParent.transform;
				_InActiveRoads.Add(h);
			}


		}

		//Road intial position setup
		_RoadIndex=0;
		//On Intial when _RoadCount is 6 it cycles through road pieces 0 to 5 so _RoadIndex ends at 5
		for(int a=0;a<_RoadCount;a++)
		{
			// The first _RoadCount pieces are laid at z 0, length, 2 * length and so on, without
			// traffic. _RoadIndex ends at _RoadCount - 1, the index of the last piece.
			GameObject g=_InActiveRoads[Random.Range(0,_InActiveRoads.Count)];
			_InActiveRoads.Remove(g);
			_ActiveRoads.Enqueue(g);
			g.SetActive(true);
			g.transform.parent=_ActiveRoadsParent.transform;
			//For intial road creation place the first exactly at start so that cars dont dispay at the start and create false impression
			g.transform.position=new Vector3(0,0,0+(_RoadSegmentLength*a));

			//No ai is added here

			_RoadIndex=a;
		}

		//Generate virtual ais
		foreach(GameObject g in _AIPrefabs)
		{			
			for(int a=0;a<_AIPoolCount;a++)
			{
				GameObject h=Instantiate(g,Vector3.zero,Quaternion.identity) as GameObject;
				h.SetActive(false);
				h.transform.parent=_InActiveAIsParent.transform;
				_InActiveAIs.Add(h.GetComponent<AIController>());
			}
		}

		//Car instantiate
		Instantiate(_PlayerVehiclePrefab,Vector3.zero,Quaternion.identity);

		//Values reset
		_SpeedValue=0;
		_DistanceValue=0;
		_ScoreValue=0;
		_BonusValue=0;
		_MoneyCollectedValue=0;
		_IsTweening=false;


		// Time stays frozen until the start panel is tapped in Update.
		Time.timeScale=0;

		//NGUI panel controls
		_StartPanel.SetActive(true);
		_GameOverPanel.SetActive(false);

		_InGamePanel.SetActive(false);
		_PausePanel.SetActive(false);
		_IsGameOver=false;
		_LeftRight=0;
		_AcceBrake=0;

		//Best score

		if(P31Prefs.hasKey("best"+_GameType+VehicleController.Instance._VehicleIndex))
		{
			_BestScoreValue=P31Prefs.getFloat("best"+_GameType+VehicleController.Instance._VehicleIndex);
		}

		//Label resetting again
		_ScoreLabel.text="0";
		_DistanceLabel.text="O KM";
	}

	public void PauseButton()
	{
		// Only a time scale of exactly 1 counts as running. Any other value takes the resume
		// branch.
		if(Time.timeScale==1)
		{
			_InGamePanel.SetActive(false);
			_PausePanel.SetActive(true);
			Time.timeScale=0;

			//Pause all sounds
			AudioSource[] sources=FindObjectsOfType<AudioSource>();
			// The list is rebuilt on each pause, so resuming plays only the sources this pause
			// stopped. Music is left playing.
			_AudioSources.Clear();
			foreach(AudioSource audio in sources)
			{
				//Do not pause music
				if(audio.CompareTag("Music"))
					continue;
				if(audio.isPlaying)
				{
					audio.Pause();
					_AudioSources.Add(audio);
				}
			}

		}
		else
		{
			_InGamePanel.SetActive(true);
			_PausePanel.SetActive(false);
			Time.timeScale=1;
			//Resume all registered sources
			foreach(AudioSource audio in _AudioSources)
			{
				audio.Play();
			}	
		}
	}

	public void ToggleSound()
	{
		// The global listener volume toggles between 0 and 1. The sprites follow the same rule as
		// in Start.
		if(AudioListener.volume==1)
		{
			AudioListener.volume=0;

			foreach(UISprite button in _SoundButtons)
			{
				button.spriteName="SoundOffButton";
			}
		}
		else
		{
			AudioListener.volume=1;
			foreach(UISprite button in _SoundButtons)
			{
				button.spriteName="SoundOnButton";
			}
		}

	}

	public void ToggleMusic()
	{
		GameObject m=GameObject.FindGameObjectWithTag("Music");
		if(m)
		{
			if(m.audio.volume>0)
			{
				m.audio.volume=0;
				foreach(UISprite button in _MusicButtons)
				{
					button.spriteName="MusicOffButton";
				}
			}
			else
			{
				// Turning music back on always sets the volume to 0.1, whatever it was before it
				// was muted.
				m.audio.volume=0.1f;

				foreach(UISprite button in _MusicButtons)
				{
					button.spriteName="MusicOnButton";
				}

			}
		}
	}

	public void MenuButton()
	{
		_InGamePanel.SetActive(false);
		_PausePanel.SetActive(false);
		_GameOverPanel.SetActive(false);
		_StartPanel.SetActive(false);
		_LoadingPanel.SetActive(true);
		Application.LoadLevel(0);
	}

	//Money players picks up in the way
	public void AddPickUpMoney()
	{
		// Each pickup adds $25 to this run's money.
		_MoneyCollectedValue+=25;
		audio.Play();
	}

	//Instead of instantiating a checkpoint every time around just get one from a static array which will eventually come back
	public HUDText GetHudText()
	{
		// The index wraps round 0 to 4. It starts at -1, so the first call returns slot 0.
		_HudTextCount++;
		if(_HudTextCount>=_HudTexts.Length)
		{
			_HudTextCount=0;
		}
		return _HudTexts[_HudTextCount];
	}

	public void PlayLandmineEffect(Vector3 pos)
	{
		Instantiate(_LandMineExplosionPrefab,pos,Quaternion.identity);
	}

	public void ToggleControlsButton()
	{
		if(_TiltControlsPanel.activeSelf)
		{
			_TiltControlsPanel.SetActive(false);
			_TouchControlsPanel.SetActive(true);
			_ControlsLabel.text="CONTROLS\n\nTOUCH";
			_TiltControls=false;
		}
		else
		{
			_TiltControlsPanel.SetActive(true);
			_TouchControlsPanel.SetActive(false);
			_ControlsLabel.text="CONTROLS\n\nTILT";
			_TiltControls=true;
		}
		// The choice is saved so that Start restores the same panels next time.
		P31Prefs.setBool("tilt",_TiltControls);
		P31Prefs.synchronize();
	}

	public void CallibrateButton()
	{
		// The current tilt on x is stored as the neutral offset for tilt steering.
		_AccelerationOffsetX=Input.acceleration.x;
	}

	//Mobile based controls
	public void StartAccelerate()
	{
		_AcceBrake=1;
	}

	public void StopAccelerate()
	{
		_AcceBrake=0;
	}

	public void StartBrake()
	{
		_AcceBrake=-1;
	}

	public void StopBrake()
	{
		_AcceBrake=0;
	}

	public void StartLeft()
	{
		_LeftRight=-1;
	}
	public void StopLeft()
	{
		_LeftRight=0;
	}
	public void StartRight()
	{
		_LeftRight=1;
	}
	public void StopRight()
	{
		_LeftRight=0;
	}	
	public void HighScoresButton()
	{
	}
	public void FacebookButton()
	{

	}
}
