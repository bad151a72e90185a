/*
 * Exposes the most recently awoken instance through the static Instance field; Awake is its only
 * behaviour.
 */
using UnityEngine;
using Prime31;

public class FacebookController : MonoBehaviour
{
	public static FacebookController Instance;
	private string _userId;
	private bool _canUserUseFacebookComposer;
	private bool _hasPublishPermission;
	private bool _hasPublishActions;
	private bool _IsTryingToShare;
	private string _Score=string.Empty;

	private void Awake()
	{
		Instance = this;
	}
}
