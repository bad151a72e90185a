/*
 * Plays a vehicle's engine, gear-shift, crash and explosion audio, driven by state read from the
 * VehicleController singleton. Start builds child audio objects through CreateAudioSource, with
 * both engine loops running but silent. Each frame, Update blends the throttle and no-throttle
 * loops, scaling their volume and pitch by _SpeedPercentage. PlayShiftSound starts a short timer
 * during which Update forces the no-throttle sound. PlayCrashSound, and PlayExplosionSound when
 * told to stop the engine, halt both loops and disable the component. Start must run before the
 * Play methods, which use the sources it creates.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	
	private bool debug = false;
    
	// Car sound clips
	public AudioClip engineThrottle;
	public AudioClip engineNoThrottle;
	public AudioClip crashHiSpeed;
	public AudioClip scrapeNoise;
	public AudioClip shiftTrigger;
	public AudioClip explosionNoise;
    
	// Audio sources
	private AudioSource engineThrottleSource;
	private AudioSource engineNoThrottleSource;
	private AudioSource crashHiSpeedSource;
	private AudioSource scrapeNoiseSource;
	private AudioSource shiftTriggerSource;
    
	// Volumes etc,
	public float engineThrottleVolume = 0.35f;
	public float engineThrottlePitchFactor = 1f;
	public float engineNoThrottleVolume = 0.35f;
	public float engineNoThrottlePitchFactor = 1f;
	public float crashHighVolume = 0.75f;
	public float scrapeNoiseVolume = 1f;
	public float shiftTriggerVolume = 1f;
    
	private VehicleController _VehicleController;
	private float volumeFactor;
	private int i;
	private int k;
    
	// Time left in the current gear change
	private float _ChangeGearsTimer = 0f;

	public void SetDebug(bool db)
	{
		debug = db;
	}
    
	/// <summary>
	/// Looping sources start at volume 0, so a loop that plays at once stays silent until Update
	/// raises it. One-shot sources keep the default volume.
	/// </summary>
	private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
	{
		GameObject g = new GameObject ("audio");
		g.transform.parent = transform;
		g.transform.localPosition = position;
		g.transform.localRotation = Quaternion.identity;
		g.AddComponent(typeof(AudioSource));
		g.audio.clip = clip;
		g.audio.playOnAwake = false;
        
		if (loop) 
		{
			g.audio.volume = 0f;
			g.audio.loop = true;
        }
		else
		{
			g.audio.loop = false;
		}
        
		if (playImmediately)
		{
			g.audio.Play();
        }
		return g.audio;
    }
    
    
	void Start()
	{
		_VehicleController=VehicleController.Instance;
		// Both engine loops play from the start with zero volume and pitch. Update only changes
		// their volume and pitch and never starts them.
		engineThrottleSource = CreateAudioSource(engineThrottle, true, true, Vector3.zero);
		engineThrottleSource.volume = 0;
		engineThrottleSource.pitch = 0;
		engineNoThrottleSource = CreateAudioSource(engineNoThrottle, true, true, Vector3.zero);
		engineNoThrottleSource.volume = 0f;
		engineNoThrottleSource.pitch = 0;
		crashHiSpeedSource = CreateAudioSource(crashHiSpeed, false, false, Vector3.zero);
		shiftTriggerSource = CreateAudioSource(shiftTrigger, false, false, Vector3.zero);
		shiftTriggerSource.volume = shiftTriggerVolume;
    }
    
    
	// Update is called once per frame
	void Update()
	{
		// After a collision Update returns early, so the volumes and pitches keep their last
		// values.
		if(_VehicleController._IsCollided)
			return;
       
        
        
		// For 0.3 s after a shift, throttle input is ignored. For example, at 50% speed the
		// no-throttle loop plays at 0.35 × 0.5 = 0.175 volume.
		if(_ChangeGearsTimer > 0)
		{
			_ChangeGearsTimer -= Time.deltaTime;
			engineNoThrottleSource.volume = engineNoThrottleVolume * _VehicleController._SpeedPercentage;
			engineNoThrottleSource.pitch = engineNoThrottlePitchFactor * _VehicleController._SpeedPercentage;
			engineThrottleSource.volume = 0;
			engineThrottleSource.pitch = 0;
        }
		else if (_VehicleController._AccelerationInput > 0)
		{        	
			engineNoThrottleSource.volume = 0;
			engineThrottleSource.volume = engineThrottleVolume * _VehicleController._SpeedPercentage;
			engineThrottleSource.pitch = engineThrottlePitchFactor * _VehicleController._SpeedPercentage;
        }
		else
		{
			engineNoThrottleSource.volume = engineNoThrottleVolume * _VehicleController._SpeedPercentage;
			engineNoThrottleSource.pitch = engineNoThrottlePitchFactor * _VehicleController._SpeedPercentage;
			// While coasting, a faint throttle loop at 0.1 × speed percentage plays under the
			// no-throttle loop.
			engineThrottleSource.volume = 0.1f * _VehicleController._SpeedPercentage;
			engineThrottleSource.pitch = engineThrottlePitchFactor * _VehicleController._SpeedPercentage;

        }
    }
    
    
	void OnCollisionEnter(Collision collInfo)
	{
    }
    
	void OnCollisionExit()
	{
    }
    
	void OnCollisionStay(Collision collInfo)
	{
    }
    
	// play crash sound
	public void PlayCrashSound()
	{
		// High speed crash
		crashHiSpeedSource.volume=_VehicleController._SpeedPercentage;
		crashHiSpeedSource.Play();
		// stop engine sounds
		engineThrottleSource.Stop();
		engineNoThrottleSource.Stop();
		
		// disable this component
		enabled=false;
    }
    
    
	// Called when changing gear
	public void PlayShiftSound() 
	{
		// PlayOneShot overlaps earlier shift sounds, and each call restarts the timer at 0.3 s.
		shiftTriggerSource.PlayOneShot(shiftTrigger);
		_ChangeGearsTimer = 0.3f;			
		
    }
	
	public void PlayExplosionSound(bool stopEngine)
	{

		// This swaps the crash source's clip, and the swap stays in place for any later
		// PlayCrashSound call.
		crashHiSpeedSource.clip=explosionNoise;
		crashHiSpeedSource.volume = 1;
		crashHiSpeedSource.Play();

		// A lost life keeps the engine running.
		if(!stopEngine)
			return;

		// Disabling the component stops Update, so nothing rewrites the volumes or restarts the
		// loops.
		engineThrottleSource.Stop();
		engineNoThrottleSource.Stop();

		enabled=false;
	}
}
