/*
 * Drives the vehicle selection menu. It shows one vehicle at a time with its stats and its lock or
 * upgrade state, and it handles buying, upgrading, free cash rewards and starting a level. All
 * progress lives in P31Prefs keys such as "money", "vehicle"+index, "speed"+index, "brake"+index
 * and "handling"+index. Each purchase writes these keys and then calls SelectVehicle, so the
 * coroutine redraws the panel from them. Purchases pass through AskQuestion, which records the
 * pending choice, and QuestionButtonYes, which reads it back; rewarded videos come from AdColony,
 * configured in Start, whose finish callback grants cash at most once per day.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ChooseLevelController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awoken instance so other scripts can reach this
	/// controller.
	/// </summary>
	public static ChooseLevelController Instance;
	public GameObject _ChooseLevelPanel,_LoadingPanel,_GameTypePanel,_QuestionPanel,_BuyCashPanel,_FreeCashPanel;
	public GameObject _BuyingPanel,_BuyingDoneButton,_FreeCashButton;
	public UIButton _ArrowLeftButton,_ArrowRightButton,_PlayButton;
	public UIButton _UpgradeSpeedButton,_UpgradeBrakingButton,_UpgradeHandlingButton,_BuyVehicleButton;
	public UIButton _WatchAdButton,_FollowButton,_LikeButton,_BuyCashButton;
	public GameObject _LockSprite,_LoadingSprite;
	public UISlider _AccelerationBar,_BrakingBar,_HandlingBar;
	public UILabel _CashLabel,_QuestionTitleLabel,_BuyVehicleLabel,_BuyingLabel;
	public UILabel _OneWayBestLabel,_TwoWayBestLabel,_VehicleNameLabel,_FreeCashAmountLabel;
	public UILabel _LoadingAdLabel,_BuyCashLabel,_VehicleBonusLabel;
	/// <summary>
	/// Index into _Vehicles and _VehicleNames; the arrow buttons may push it out of range, and
	/// SelectVehicleCoroutine clamps it back.
	/// </summary>
	private int _VehicleIndex = 0;
	public GameObject[] _Vehicles;
	public string[] _VehicleNames;
	/// <summary>
	/// Pending purchase written by AskQuestion and read by QuestionButtonYes; only the last
	/// question asked is remembered.
	/// </summary>
	private QuestionType _QuestionType;
	/// <summary>
	/// True while SelectVehicleCoroutine runs, so a second request during its frame wait does not
	/// start another coroutine.
	/// </summary>
	private bool _SelectingVehicle;
	/// <summary>
	/// Assigned in Start; PlayAVideo passes it to AdColony, so a video can only be requested after
	/// Start has run.
	/// </summary>
	private string _ZoneId;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void OnEnable()
    {
      // Subscribing on enable and unsubscribing on disable stops the handler from firing while the
      // menu is inactive.
      AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
    }

    private void OnDisable()
    {
      AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
    }

    private void OnAdAvailabilityChange(bool avail, string zone_id)
    {
      Debug.Log("Ad Availability Changed to available=" + avail + " In zone: " + zone_id);
      
      	// Start disables this button, so it becomes usable only once AdColony reports
      	// availability; zone_id is not compared, so any zone's report counts.
      	_BuyCashButton.isEnabled = avail;
    }

    public void PlayAVideo()
    {
        // When no video is ready, only a log line is written and nothing else changes.
        if (AdColony.IsVideoAvailable(_ZoneId))
        {
          Debug.Log("Play AdColony Video");
          
          // Play the next available v4vc ad for this zone
          AdColony.ShowVideoAd(_ZoneId);	
			// The music is muted while the ad plays; OnVideoFinished brings it back to 0.5.
			GameObject g = GameObject.FindGameObjectWithTag("Music");
			if(g)
				g.audio.volume = 0;
        }
        else
        {
          Debug.Log("Video Not Available");
        }
    }
	
	 private void OnVideoFinished(bool ad_was_shown)
    {
		Debug.Log("On Video Finished");
		// The volume is restored whether or not the ad was shown or the reward is granted.
		GameObject g = GameObject.FindGameObjectWithTag("Music");
		if(g)
			g.audio.volume = 0.5f;
		
		// Grants 500 cash for a shown video, once a day.
		int today = Today();
		// Returns without a reward when the ad was not shown or the "ad" key already holds today's
		// day number; for example, two videos on the same day pay 500 only for the first.
		if(!ad_was_shown || (P31Prefs.hasKey("ad") && P31Prefs.getInt("ad") == today))
			return;
		P31Prefs.setInt("ad",today);
		int money = P31Prefs.getInt("money");
      money+=500;
      P31Prefs.setInt("money",money);
      P31Prefs.synchronize();
		audio.Play();
		// Refreshing the free cash count also disables the watch button for the rest of the day.
		UpdateFreeCash();
		_CashLabel.text = "" + money;
 }

	private void Start()
	{
		AdMobAndroid.destroyBanner();
		// The first vehicle is marked unlocked on every start, so index 0 never shows the lock.
		P31Prefs.setInt("vehicle0",1);
		if(!P31Prefs.hasKey("money"))
		{
			Debug.Log("!!!!! No Money !!!!!");
			P31Prefs.setInt("money",0);
			_CashLabel.text = "0";
		}
		else
			_CashLabel.text = "" + P31Prefs.getInt("money");
		
		// Creates missing best-score keys set to 0 for each vehicle; scores that are already
		// stored are left untouched.
		for(int i=0;i<_Vehicles.Length;i++)
		{
			if(!P31Prefs.hasKey("best1" + i))
				P31Prefs.setFloat("best1" + i,0);
			
			if(!P31Prefs.hasKey("best2" + i))
				P31Prefs.setFloat("best2" + i,0);
		}
		
		P31Prefs.synchronize();
		
		_BuyCashButton.isEnabled = false;
		_FreeCashButton.SetActive(false);
		
		_BuyCashLabel.text = "FREE CASH";
		
		// This assignment replaces any handler already set rather than adding to it.
		AdColony.OnVideoFinished = OnVideoFinished;
		// Start AdColony with your app version and one or more Video V4VC Zone IDs - REQUIRED
        AdColony.Configure(
          "version:1.0,store:google", // Arbitrary app version and your app store.
          "YOUR_ADCOLONY_APP_ID",
          new string[]{"YOUR_ADCOLONY_ZONE_ID"});
		_ZoneId = "YOUR_ADCOLONY_ZONE_ID";
		
		// The free cash count is set before the first SelectVehicle draws the vehicle panel.
		UpdateFreeCash();
		SelectVehicle();
	}
	
	// The day saved under "ad": days since year 1, so only the same date counts as already watched.
	private static int Today()
	{
		// DateTime.Today has no time part, so the value stays fixed all day, and consecutive dates
		// differ by exactly 1.
		return (System.DateTime.Today - System.DateTime.MinValue).Days;
	}

	private void UpdateFreeCash()
	{
		// Three rewards are offered (video, Facebook, Twitter), and each one already claimed
		// lowers the count; for example, a video watched today plus a stored "facebook" key leaves
		// 1.
		int num = 3;
      
      if(P31Prefs.hasKey("ad"))
      {
        int day = P31Prefs.getInt("ad");
        if(day == Today())
        {
          num--;
          _WatchAdButton.isEnabled = false;
          _LoadingAdLabel.text = "try later";
        }
      }

      // Only the presence of the key matters here; its stored value is not read.
      if(P31Prefs.hasKey("facebook"))
      {
        num--;
        _LikeButton.isEnabled = false;
      }

      if(P31Prefs.hasKey("twitter"))
      {
        num--;
        _FollowButton.isEnabled = false;
      }
		
		_FreeCashAmountLabel.text = "" + num;
	}

	public void BuyCashButton()
	{
		PlayAVideo();
	}

	public void Buy10KCashButton()
	{
	}
	
	public void Buy25KCashButton()
	{
	}
	
	public void Buy50KCashButton()
	{
	}
	
	public void FreeCashButton()
	{
		_FreeCashPanel.SetActive(true);
	}

	// Left Arrow Button Press
	public void LeftArrowButton()
	{
		// The index may reach -1 here; the coroutine clamps it to 0.
		_VehicleIndex--;
		SelectVehicle();
	}

	// Right Arrow Button Press
	public void RightArrowButton()
	{
		_VehicleIndex++;
		SelectVehicle();
	}
	
	 public void BackButton()
    {
		 // Closes the first open overlay in this order: buy cash, free cash, buying, game type.
		 // Only when none of them is open does it leave for scene index 1.
		 if(_BuyCashPanel.activeSelf)
			 _BuyCashPanel.SetActive(false);
		 else if(_FreeCashPanel.activeSelf)
			_FreeCashPanel.SetActive(false);
		else if(_BuyingPanel.activeSelf)
			_BuyingPanel.SetActive(false);
		else if(_GameTypePanel.activeSelf)
		{
			_ChooseLevelPanel.SetActive(true);
          _GameTypePanel.SetActive(false);
		}
		else
		{
	      _ChooseLevelPanel.SetActive(false);
	      _LoadingPanel.SetActive(true);
	      Application.LoadLevel(1);	
		}
	}
	
	public void PlayButton()
	{
		// Saves the vehicle's parity, where even indexes store 0 and odd ones store 1; index 5,
		// for example, stores 1. OneWayButton maps vehicles to scenes in pairs, so this value
		// picks one member of the pair.
		if(_VehicleIndex % 2 == 0)
			P31Prefs.setInt("car",0);
		else
			P31Prefs.setInt("car",1);
		
		P31Prefs.synchronize();
		_ChooseLevelPanel.SetActive(false);
		_GameTypePanel.SetActive(true);
		
		// Get the Score for each Vehicle
		_OneWayBestLabel.text = "best: " + Mathf.RoundToInt(P31Prefs.getFloat("best0" + _VehicleIndex));
		_TwoWayBestLabel.text = "best: " + Mathf.RoundToInt(P31Prefs.getFloat("best1" + _VehicleIndex));
	}

	// Upgrade Speed for 500 Cash
	public void UpgradeSpeedButton()
	{
		AskQuestion(QuestionType.UpgradeSpeed);
	}

	// Upgrade Braking for 500 Cash
	public void UpgradeBrakingButton()
	{
		AskQuestion(QuestionType.UpgradeBraking);
	}

	// Upgrade Handling for 500 Cash
	public void UpgradeHandlingButton()
	{
		AskQuestion(QuestionType.UpgradeHandling);
	}

	// Select Vehicle
	private void SelectVehicle()
	{
		// A request made while the coroutine runs is dropped. Because the index is read only after
		// the frame wait, an arrow press during that wait is still picked up.
		if(!_SelectingVehicle)
			StartCoroutine(SelectVehicleCoroutine());
	}

	// Select Vehicle Coroutine
	private IEnumerator SelectVehicleCoroutine()
	{
		_SelectingVehicle = true;

		// Show the loading sprite.
		_LoadingSprite.SetActive(true);
		_VehicleBonusLabel.enabled = false;

		// Wait
		yield return new WaitForEndOfFrame();

		// Keep the vehicle within our range.
		if(_VehicleIndex < 0)
			_VehicleIndex = 0;

		// With 8 vehicles, an index of 8 becomes 7, just as -1 became 0 above.
		if(_VehicleIndex >= _Vehicles.Length)
			_VehicleIndex = _Vehicles.Length - 1;

		// Turn off all the active cars
		foreach(GameObject g in _Vehicles)
		{
			if(g.activeSelf)
				g.SetActive(false);
		}

		// Activates the selected vehicle.
		_Vehicles[_VehicleIndex].SetActive(true);

		// Check if this is first or last vehicle, to enable or disable arrow buttons.
		if(_VehicleIndex == 0)
			_ArrowLeftButton.isEnabled = false;
		else
			_ArrowLeftButton.isEnabled = true;

		// Each arrow is disabled at its end of the list, so presses normally cannot push the index
		// out of range.
		if(_VehicleIndex == _Vehicles.Length-1)
			_ArrowRightButton.isEnabled = false;
		else
			_ArrowRightButton.isEnabled = true;

		// Sets the controller bars accordingly.
		VehicleController v = _Vehicles[_VehicleIndex].GetComponentInChildren<VehicleController>();

		// Only vehicle index 3 shows the bonus label, which was hidden at the start of the
		// coroutine.
		if(_VehicleIndex == 3)
		{
			_VehicleBonusLabel.enabled = true;
			
		}

		// Each bar shows the raw modifier divided by a fixed maximum; for example,
		// _AccelerationMod 4000 gives 0.8. Bars for upgraded stats are overwritten further down.
		_AccelerationBar.value = v._AccelerationMod / 5000f;
		_BrakingBar.value = v._BrakeMod / 20000f;
		_HandlingBar.value = v._SteerMod / 100f;

		// Check if locked.
		if(!P31Prefs.hasKey("vehicle" + _VehicleIndex))
		{
			_LockSprite.SetActive(true);
			_PlayButton.isEnabled = false;
			_BuyVehicleButton.gameObject.SetActive(true);

			int cash = P31Prefs.getInt("money");

			_BuyVehicleLabel.text = "" + GetVehicleCost();

			_BuyVehicleButton.isEnabled = true;
			// The buy button stays visible but is disabled while cash is below the cost, for
			// example 4000 against 5000.
			if(cash < GetVehicleCost())
				_BuyVehicleButton.isEnabled = false;

			// A locked vehicle cannot be upgraded, so all three upgrade buttons are hidden.
			_UpgradeSpeedButton.gameObject.SetActive(false);
			_UpgradeBrakingButton.gameObject.SetActive(false);
			_UpgradeHandlingButton.gameObject.SetActive(false);
		}
		else
		{
			_BuyVehicleButton.gameObject.SetActive(false);
			_LockSprite.SetActive(false);
			_PlayButton.isEnabled = true;
			int cash = P31Prefs.getInt("money");

			// Check for speed upgrade
			if(P31Prefs.hasKey("speed" + _VehicleIndex))
			{
				_UpgradeSpeedButton.gameObject.SetActive(false);
				// A bought upgrade hides its button and shows the stat raised by 5%; for example,
				// 4000 becomes 4200, giving 0.84.
				_AccelerationBar.value = (v._AccelerationMod + v._AccelerationMod*0.05f)/ 5000f;
			}
			else
			{
				_UpgradeSpeedButton.gameObject.SetActive(true);
				_UpgradeSpeedButton.isEnabled = true;
				// Upgrades cost 500; below that the button stays visible but disabled.
				if(cash < 500)
					_UpgradeSpeedButton.isEnabled = false;
			}

			// Check for brake upgrade
			if(P31Prefs.hasKey("brake" + _VehicleIndex))
			{
				_UpgradeBrakingButton.gameObject.SetActive(false);
				_BrakingBar.value = (v._BrakeMod + v._BrakeMod*0.05f)/ 20000f;
			}
			else
			{
				_UpgradeBrakingButton.gameObject.SetActive(true);
				_UpgradeBrakingButton.isEnabled = true;
				if(cash < 500)
					_UpgradeBrakingButton.isEnabled = false;
			}

			// Check for handling upgrade
			if(P31Prefs.hasKey("handling" + _VehicleIndex))
			{
				_UpgradeHandlingButton.gameObject.SetActive(false);
				_HandlingBar.value = (v._SteerMod + v._SteerMod*0.05f)/ 100f;
			}
			else
			{
				_UpgradeHandlingButton.gameObject.SetActive(true);
				_UpgradeHandlingButton.isEnabled = true;
				if(cash < 500)
					_UpgradeHandlingButton.isEnabled = false;
			}
		}

		// Update the cash label.
		_CashLabel.text = "" + P31Prefs.getInt("money");

		// Update the vehicle name.
		_VehicleNameLabel.text = _VehicleNames[_VehicleIndex];
		
		// Clearing the flag before the final yield lets the next SelectVehicle start a new
		// coroutine straight away.
		_SelectingVehicle = false;
		_LoadingSprite.SetActive(false);

		// Done!
		yield return null;
	}//end enumarator
	
	// Select one way game type
	public void OneWayButton()
    {
      _GameTypePanel.SetActive(false);
      _LoadingPanel.SetActive(true);
     
      // The game type is saved and synchronized before the scene change.
      P31Prefs.setInt("gametype",0);
      P31Prefs.synchronize();
      
      // Vehicles map to scenes two at a time: 0–1 Cars, 2–3 Army, 4–5 Boats, 6–7 Bikes.
      if(_VehicleIndex == 0 || _VehicleIndex == 1)
        Application.LoadLevel("Cars");
      else if(_VehicleIndex == 2 || _VehicleIndex == 3)
        Application.LoadLevel("Army");
      else if(_VehicleIndex == 4 || _VehicleIndex == 5)
        Application.LoadLevel("Boats");
      else if(_VehicleIndex == 6 || _VehicleIndex == 7)
        Application.LoadLevel("Bikes");
	}
	
	// Select two way game type
  	public void TwoWayButton()
    {
      _GameTypePanel.SetActive(false);
      _LoadingPanel.SetActive(true);
      
      // Follows the same flow as OneWayButton but saves game type 1.
      P31Prefs.setInt("gametype",1);
      P31Prefs.synchronize();
      
      if(_VehicleIndex == 0 || _VehicleIndex == 1)
          Application.LoadLevel("Cars");
        else if(_VehicleIndex == 2 || _VehicleIndex == 3)
          Application.LoadLevel("Army");
        else if(_VehicleIndex == 4 || _VehicleIndex == 5)
          Application.LoadLevel("Boats");
        else if(_VehicleIndex == 6 || _VehicleIndex == 7)
          Application.LoadLevel("Bikes");
	}

	#region Buy

  // Ask the player if they really want to buy something
  private void AskQuestion(QuestionType type)
  {
    // The prices in these texts match the amounts QuestionButtonYes checks and deducts.
    _QuestionPanel.SetActive(true);
    switch(type)
    {
    case QuestionType.UpgradeSpeed:
      _QuestionTitleLabel.text = "ARE YOU SURE YOU WANT TO UPGRADE SPEED FOR 500 CASH?";
      break;
      
    case QuestionType.UpgradeBraking:
      _QuestionTitleLabel.text = "ARE YOU SURE YOU WANT TO UPGRADE BRAKING FOR 500 CASH?";
      break;
      
    case QuestionType.UpgradeHandling:
      _QuestionTitleLabel.text = "ARE YOU SURE YOU WANT TO UPGRADE HANDLING FOR 500 CASH?";
      break;
      
    case QuestionType.BuyVehicle:
      _QuestionTitleLabel.text = "ARE YOU SURE YOU WANT TO BUY THIS VEHICLE FOR " + GetVehicleCost() + " CASH?";
      break;
      
    }
    _QuestionType = type;
  }

  // The player agreed to purchase the thing they selected
  public void QuestionButtonYes()
  {
    // The panel closes whether or not the purchase goes through.
    _QuestionPanel.SetActive(false);

    switch(_QuestionType)
    {
    case QuestionType.UpgradeSpeed:
      // Cash is checked again at confirm time because it may have changed since the question was
      // shown; with too little cash, nothing is saved.
      if(P31Prefs.getInt("money") >= 500)
      {
        P31Prefs.setInt("speed" + _VehicleIndex, 1);
        int money = P31Prefs.getInt("money");
        money -= 500;
        P31Prefs.setInt("money",money);
        P31Prefs.synchronize();
        _CashLabel.text = "" + money;
        // The redraw hides the bought upgrade's button and shows its raised bar.
        SelectVehicle();
      }
      break;

    case QuestionType.UpgradeBraking:
      if(P31Prefs.getInt("money") >= 500)
      {
        P31Prefs.setInt("brake" + _VehicleIndex, 1);
        int money = P31Prefs.getInt("money");
        money -= 500;
        P31Prefs.setInt("money",money);
        P31Prefs.synchronize();
        _CashLabel.text = "" + money;
        SelectVehicle();
      }
      break;

    case QuestionType.UpgradeHandling:
      if(P31Prefs.getInt("money") >= 500)
      {
        P31Prefs.setInt("handling" + _VehicleIndex, 1);
        int money = P31Prefs.getInt("money");
        money -= 500;
        P31Prefs.setInt("money",money);
        P31Prefs.synchronize();
        _CashLabel.text = "" + money;
        SelectVehicle();
      }
      break;

    case QuestionType.BuyVehicle:
	  // The same cost value is used for both the check and the deduction.
	  int cost = GetVehicleCost();
      if(P31Prefs.getInt("money") >= cost)
      {
        // SelectVehicleCoroutine checks this key to treat the vehicle as unlocked.
        P31Prefs.setInt("vehicle" + _VehicleIndex, 1);
        int money = P31Prefs.getInt("money");
        money-= cost;
        P31Prefs.setInt("money",money);
        P31Prefs.synchronize();
        _CashLabel.text = "" + money;
        SelectVehicle();
      }
      break;

    }
 }

  // The player chose not to go ahead with their purchase
  public void QuestionButtonNo()
  {
	  _QuestionPanel.SetActive(false);  
  }
  
  // Get cost for current vehicle index
	private int GetVehicleCost()
	{
		// Every vehicle costs the same 5000, whatever the index.
		return 5000;
	}

	// Buy vehicle for 5000 Cash.
	public void BuyVehicleButton()
	{
		AskQuestion(QuestionType.BuyVehicle);
	}

	public void LikeButton()
	{
	}

	public void FollowButton()
	{
	}
	
	#endregion
	
	private void requestDidFinishEvent( object result )
  {
    // Only a non-null result grants the reward. It sets the "twitter" key, which UpdateFreeCash
    // uses to disable the follow button and lower the count.
    if( result != null )
    {
      	Debug.Log( "requestDidFinishEvent" );
		Utils.logObject( result );
		
      	P31Prefs.setBool("twitter",true);
      	P31Prefs.synchronize();
	  	int money = P31Prefs.getInt("money");
      	// Each social reward pays 1000 cash, twice the video reward.
      	money+=1000;
      	P31Prefs.setInt("money",money);
      	P31Prefs.synchronize();
		
      _CashLabel.text = "" + money;
		audio.Play();
		UpdateFreeCash();
    }
  }

	public void SharedOnFacebook()
	{
		P31Prefs.setBool("facebook",true);
      	P31Prefs.synchronize();
	  	int money = P31Prefs.getInt("money");
      	money+=1000;
      	P31Prefs.setInt("money",money);
      	P31Prefs.synchronize();
		
      _CashLabel.text = "" + money;
		audio.Play();
		UpdateFreeCash();
	}

	public void BuyingDone()
	{
		// Re select vehicle and back
		BackButton();
		// BackButton first closes the topmost open panel; the redraw then reflects any change in
		// cash or ownership.
		SelectVehicle();
	}


}
