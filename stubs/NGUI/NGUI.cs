// Stand-in for the NGUI user-interface package: the widgets, tweens and HUD texts that the game's
// scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

// A tween factor that moves from one end to the other over its duration, on real time.
public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float tweenFactor;
	private float _Direction;

	void Update()
	{
		tweenFactor = Mathf.Clamp(tweenFactor + _Direction * Time.unscaledDeltaTime / duration, 0, 1);
	}

	public void Play()
	{
		PlayForward();
	}

	public void PlayForward()
	{
		_Direction = 1;
	}

	public void PlayReverse()
	{
		_Direction = -1;
	}

	public void ResetToBeginning()
	{
		tweenFactor = 0;
	}
}

public class TweenPosition : UITweener
{
}

public class TweenAlpha : UITweener
{
}

public static class NGUITools
{
	// A copy of the prefab under the parent, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject g = (GameObject)Object.Instantiate(prefab);
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		g.layer = parent.layer;
		return g;
	}
}

// Keeps the entries it shows.
public class HUDText : MonoBehaviour
{
	public List<string> _Entries = new List<string>();

	public void Add(object value, Color color, float stayDuration)
	{
		_Entries.Add(value.ToString());
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}
}
