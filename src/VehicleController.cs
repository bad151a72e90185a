/*
 * Drives the player vehicle: each physics step reads steering and throttle/brake state from
 * RoadController.Instance, tilts the body meshes to match, and applies forces that keep forward
 * speed at or above _MinSpeed. Update spins the wheels and picks a gear from _SpeedPercentage,
 * which FixedUpdate writes. AI collisions and landmines end the run through
 * RoadController.Instance.GameOver, guarded by _IsCollided so the wreck happens once.
 */
using UnityEngine;

public class VehicleController : MonoBehaviour
{
	public static VehicleController Instance;

	Rigidbody _Rigidbody;
	Transform _Transform;

	public float _AccelerationInput = 0.0f;
	public float _BrakeInput = 0.0f;
	public float _SteerInput = 0.0f;
	public float _SteerInputOld = 0.0f;

	public float _AccelerationMod;
	public float _BrakeMod;
	public float _SteerMod;

	public float _CurrentSpeed;
	public float _SpeedPercentage;
	public float _ScorePercentage;

	/// <summary>
	/// Forward speed floor, enforced every physics step; _MaxSpeed only stops the acceleration
	/// force and is not a hard cap.
	/// </summary>
	public float _MinSpeed = 15.0f;
	public float _MaxSpeed = 40.0f;

	public Transform _MainBody;
	public Transform _Body;
	public Transform[] _Wheels;

	public Vector3 _WheelForward = Vector3.forward;
	public Vector3 _PropForward = Vector3.zero;

	float _OriginalYMainBody;
	float _OriginalYBody;

	public GameObject _Shadow;
	public GameObject _SparksL;
	public GameObject _SparksR;

	public int _Gear = 1;

	SoundController _SoundController;

	public bool _IsCollided;

	Rigidbody[] _Rigidbodies;

	public bool _HasGears = true;

	/// <summary>
	/// Appended to the preference keys read in OnEnable, e.g. "speed2" for index 2.
	/// </summary>
	public int _VehicleIndex = -1;
	public int _Lives = 1;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		_Rigidbody = rigidbody;
		_Transform = transform;

		_Rigidbody.velocity = new Vector3(0.0f, 0.0f, _MinSpeed);

		_OriginalYMainBody = _MainBody.localRotation.eulerAngles.y;
		_OriginalYBody = _Body.localRotation.eulerAngles.y;

		_Gear = 1;

		_SoundController = GetComponent<SoundController>();

		_IsCollided = false;

		// Child rigidbodies stay kinematic until an AI crash releases them as debris.
		_Rigidbodies = GetComponentsInChildren<Rigidbody>();

		foreach(Rigidbody body in _Rigidbodies)
		{
			if(body != _Rigidbody)
			{
				body.isKinematic = true;
			}
		}
		
		// Score threshold: with the defaults, 15 * 1.2 / 40 = 0.45, so only a forward speed of 18
		// or more earns score.
		_ScorePercentage = _MinSpeed * 1.2f / _MaxSpeed;
	}

	void OnEnable()
	{
		// Each upgrade key present raises its modifier by 5%, e.g. 200 becomes 210; this runs on
		// every enable, so each enable applies the raise again.
		if(P31Prefs.hasKey("speed" + _VehicleIndex))
		{
			_AccelerationMod += _AccelerationMod * 0.05f;
		}

		if(P31Prefs.hasKey("brake" + _VehicleIndex))
		{
			_BrakeMod += _BrakeMod * 0.05f;
		}

		if(P31Prefs.hasKey("handling" + _VehicleIndex))
		{
			_SteerMod += _SteerMod * 0.05f;
		}
	}

	void Update()
	{
		if(Time.timeScale == 0.0f)
		{
			return;
		}

		int wheelIndex = 0;

		foreach(Transform wheel in _Wheels)
		{
			// The first wheel always spins about _WheelForward; later ones use _PropForward when
			// it is set. Spin rate scales with absolute forward speed.
			if(wheelIndex > 0 && _PropForward != Vector3.zero)
			{
				wheel.Rotate(_PropForward * Mathf.Abs(_Rigidbody.velocity.z) * Time.deltaTime * 100.0f);
			}
			else
			{
				wheel.Rotate(_WheelForward * Mathf.Abs(_Rigidbody.velocity.z) * Time.deltaTime * 100.0f);
			}

			wheelIndex ++;
		}

		if(_HasGears)
		{
			// Gear bands by speed fraction: below 0.3 is gear 1, then steps of 0.15 up to gear 6
			// at 0.9 and above, e.g. 0.5 gives gear 3; shift sound plays only on a change.
			if(_SpeedPercentage < 0.3f)
			{
				if(_Gear != 1)
				{
					_Gear = 1;

					_SoundController.PlayShiftSound();
				}
			}
			else if(_SpeedPercentage < 0.45f)
			{
				if(_Gear != 2)
				{
					_Gear = 2;

					_SoundController.PlayShiftSound();
				}
			}
			else if(_SpeedPercentage < 0.6f)
			{
				if(_Gear != 3)
				{
					_Gear = 3;

					_SoundController.PlayShiftSound();
				}
			}
			else if(_SpeedPercentage < 0.75f)
			{
				if(_Gear != 4)
				{
					_Gear = 4;

					_SoundController.PlayShiftSound();
				}
			}
			else if(_SpeedPercentage < 0.9f)
			{
				if(_Gear != 5)
				{
					_Gear = 5;

					_SoundController.PlayShiftSound();
				}
			}
			else
			{
				if(_Gear != 6)
				{
					_Gear = 6;

					_SoundController.PlayShiftSound();
				}
			}
		}
	}

	void FixedUpdate()
	{
		if(RoadController.Instance._IsGameOver)
		{
			return;
		}

		_AccelerationInput = 0.0f;
		_BrakeInput = 0.0f;
		_SteerInput = 0.0f;

		if(RoadController.Instance._TiltControls)
		{
			// Steer input is the raw sideways tilt minus the calibrated offset; any nonzero value
			// also gives a light 0.05 throttle.
			float xAcceDiff = Input.acceleration.x - RoadController.Instance._AccelerationOffsetX;

			if(xAcceDiff != 0)
			{
				_SteerInput = xAcceDiff;

				Vector3 e = _MainBody.localRotation.eulerAngles;
				// Body meshes ease 1% per step toward a yaw of 10 degrees per unit of steer and a
				// roll clamped to ±10 degrees.
				e.y = Mathf.LerpAngle(e.y, _OriginalYMainBody + 10 * _SteerInput, 0.01f);
				
				_MainBody.localRotation = Quaternion.Euler(e);

				e = _Body.localRotation.eulerAngles;
				e.z = Mathf.LerpAngle(e.z, Mathf.Clamp(_SteerInput * 10.0f, -10.0f, 10.0f), 0.01f);
				
				_Body.localRotation = Quaternion.Euler(e);

				_AccelerationInput = 0.05f;
			}
			else
			{
				Vector3 e = _MainBody.localRotation.eulerAngles;
				e.y = Mathf.LerpAngle(e.y, _OriginalYMainBody, 0.1f);
				
				_MainBody.localRotation = Quaternion.Euler(e);
				
				e = _Body.localRotation.eulerAngles;
				e.z = Mathf.LerpAngle(e.z, 0, 0.1f);
				
				_Body.localRotation = Quaternion.Euler(e);
			}
		}
		else
		{
			// Button steering uses a fixed ±0.01, so the yaw target is 500 * 0.01 = 5 degrees off
			// rest.
			if(RoadController.Instance._LeftRight < 0)
			{
				_SteerInput = -0.01f;

				_AccelerationInput = 0.05f;

				Vector3 e = _MainBody.localRotation.eulerAngles;
				e.y = Mathf.LerpAngle(e.y, _OriginalYMainBody + 500 * _SteerInput, 0.01f);
				
				_MainBody.localRotation = Quaternion.Euler(e);

				e = _Body.localRotation.eulerAngles;
				e.z = Mathf.LerpAngle(e.z, -10, 0.01f);
				
				_Body.localRotation = Quaternion.Euler(e);
			}
			else if(RoadController.Instance._LeftRight > 0)
			{
				_SteerInput = 0.01f;

				_AccelerationInput = 0.05f;

				Vector3 e = _MainBody.localRotation.eulerAngles;
				e.y = Mathf.LerpAngle(e.y, _OriginalYMainBody + 500 * _SteerInput, 0.01f);
				
				_MainBody.localRotation = Quaternion.Euler(e);

				e = _Body.localRotation.eulerAngles;
				e.z = Mathf.LerpAngle(e.z, 10, 0.01f);
				
				_Body.localRotation = Quaternion.Euler(e);
			}
			else
			{
				Vector3 e = _MainBody.localRotation.eulerAngles;
				e.y = Mathf.LerpAngle(e.y, _OriginalYMainBody, 0.1f);
				
				_MainBody.localRotation = Quaternion.Euler(e);
				
				e = _Body.localRotation.eulerAngles;
				e.z = Mathf.LerpAngle(e.z, 0, 0.1f);
				
				_Body.localRotation = Quaternion.Euler(e);
			}
		}

		// Full throttle overrides the light steering throttle. Pitch leans 2 degrees, flipped when
		// the body's rest yaw is not zero.
		if(RoadController.Instance._AcceBrake > 0)
		{
			_AccelerationInput = 1.0f;

			Vector3 e = _Body.localRotation.eulerAngles;
			if(_OriginalYBody == 0.0f)
			{
				e.x = Mathf.LerpAngle(e.x, -2, 0.05f);
			}
			else
			{
				e.x = Mathf.LerpAngle(e.x, 2, 0.05f);
			}
			
			_Body.localRotation = Quaternion.Euler(e);
		}
		else if(RoadController.Instance._AcceBrake < 0)
		{
			_BrakeInput = 1.0f;

			Vector3 e = _Body.localRotation.eulerAngles;
			if(_OriginalYBody == 0.0f)
			{
				e.x = Mathf.LerpAngle(e.x, 2, 0.05f);
			}
			else
			{
				e.x = Mathf.LerpAngle(e.x, -2, 0.05f);
			}
			
			_Body.localRotation = Quaternion.Euler(e);
		}
		else
		{
			Vector3 e = _Body.localRotation.eulerAngles;
			e.x = Mathf.LerpAngle(e.x, 0, 0.1f);
			
			_Body.localRotation = Quaternion.Euler(e);
		}

		_CurrentSpeed = _Rigidbody.velocity.z;

		// Below _MaxSpeed, throttle pushes forward with input times _AccelerationMod; otherwise
		// forward speed drifts 0.1% per step toward _MinSpeed and vertical speed toward zero.
		if(_AccelerationInput > 0 && _CurrentSpeed < _MaxSpeed)
		{
			_Rigidbody.AddForce(0, 0, _AccelerationInput * _AccelerationMod);
		}
		else
		{
			Vector3 velocity = _Rigidbody.velocity;

			velocity = Vector3.Lerp(velocity,
			                        new Vector3(velocity.x, 0, _MinSpeed),
			                        0.001f);
			
			_Rigidbody.velocity = velocity;
		}

		if(_BrakeInput > 0 && _CurrentSpeed > _MinSpeed)
		{
			_Rigidbody.AddForce(0, 0, -_BrakeInput * _BrakeMod);
		}

		if(_SteerInput != 0)
		{
			// When the steer value changes, e.g. left to right, sideways and vertical velocity are
			// zeroed at once, since a Lerp with t = 1 returns its target.
			if(_SteerInputOld != _SteerInput)
			{
				Vector3 velocity = _Rigidbody.velocity;
				
				velocity = Vector3.Lerp(velocity,
				                        new Vector3(0.0f, 0.0f, _Rigidbody.velocity.z),
				                        1.0f);
				
				_Rigidbody.velocity = velocity;
			}
			
			// Sideways acceleration grows with forward speed: steer 0.01 with _SteerMod 50 at
			// speed 20 gives 10.
			float forceX = _SteerInput * _SteerMod * _Rigidbody.velocity.z;

			_Rigidbody.AddForce(forceX, 0.0f, 0.0f, ForceMode.Acceleration);
		}
		else
		{
			// Without steering, sideways and vertical velocity lose 10% per step.
			Vector3 velocity = _Rigidbody.velocity;
			
			velocity = Vector3.Lerp(velocity,
			                        new Vector3(0.0f, 0.0f, _Rigidbody.velocity.z),
			                            0.1f);

			_Rigidbody.velocity = velocity;
		}

		_CurrentSpeed = _Rigidbody.velocity.z;

		// While the game runs, forward speed is raised back to _MinSpeed here if it fell below.
		if(_CurrentSpeed < _MinSpeed)
		{
			_Rigidbody.velocity = new Vector3(_Rigidbody.velocity.x, 0.0f, _MinSpeed);
		}

		_CurrentSpeed = _Rigidbody.velocity.z;
		
		_SteerInputOld = _SteerInput;

		// Feeds the gear choice in Update and GetScore, e.g. 20 / 40 = 0.5.
		_SpeedPercentage = _CurrentSpeed / _MaxSpeed;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Only objects tagged AI count. Wheel colliders turn on and the AI is notified on every
		// such hit; debris release, gravity, explosion pushes, game over and crash sound run only
		// on the first.
		if(collision.gameObject.tag == "AI")
		{
			Debug.Log("Player Collided with " + collision.gameObject.name);

			foreach(Transform wheel in _Wheels)
			{
				BoxCollider coll = wheel.GetComponent<BoxCollider>();

				if(coll)
				{
					coll.enabled = true;
				}
			}

			AIController aicontroller = collision.gameObject.GetComponent<AIController>();

			if(aicontroller)
			{
				aicontroller.SetCollided();
			}

			if(!_IsCollided)
			{
				if(_Shadow)
				{
					_Shadow.SetActive(false);
				}

				foreach(Rigidbody body in _Rigidbodies)
				{
					if(body != _Rigidbody)
					{
						body.isKinematic = false;

						body.velocity = new Vector3(0, 5.0f, 5.0f);
					}
				}

				_Rigidbody.useGravity = true;
				_Rigidbody.constraints = RigidbodyConstraints.None;

				_Rigidbody.AddExplosionForce(2.0f, collision.contacts[0].point, 1.0f);
				_Rigidbody.AddExplosionForce(4.0f, _Transform.position, 1.0f);

				RoadController.Instance.GameOver();

				_SoundController.PlayCrashSound();

				_IsCollided = true;
			}
		}
	}

	/// <summary>
	/// A landmine costs one life while more than one remains; the last life wrecks the car like an
	/// AI crash, but child rigidbodies stay kinematic. Nothing happens once wrecked.
	/// </summary>
	public void CollidedWithLandmine()
	{
		if(!_IsCollided)
		{
			if(_Lives > 1)
			{
				_Lives --;

				_SoundController.PlayExplosionSound(false);
			}
			else
			{
				if(_Shadow)
				{
					_Shadow.SetActive(false);
				}
				
				foreach(Transform wheel in _Wheels)
				{
					BoxCollider coll = wheel.GetComponent<BoxCollider>();
					
					if(coll)
					{
						coll.enabled = true;
					}
				}
				
				_Rigidbody.useGravity = true;
				_Rigidbody.constraints = RigidbodyConstraints.None;
				
				_Rigidbody.AddExplosionForce(10.0f, _Transform.position, 1.0f);
				
				RoadController.Instance.GameOver();
				
				_SoundController.PlayExplosionSound(true);
				
				_IsCollided = true;
			}
		}
	}

	public float GetScore()
	{
		// Returns the speed fraction only at or above the threshold set in Start, else zero; with
		// defaults, speed 16 gives 0.4 and scores 0.
		if(_SpeedPercentage >= _ScorePercentage)
		{
			return _SpeedPercentage;
		}

		return 0.0f;
	}
}
