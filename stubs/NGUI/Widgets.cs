// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UIAtlas, UISpriteAnimation, UIPanel, UISlider, UIScrollBar, UIInput, UIWrapContent, UICamera): they keep their values.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	float fAlpha = 1f;

	public virtual float alpha
	{
		get { return fAlpha; }
		set { fAlpha = value; }
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

[Serializable]
public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

/// <summary>
/// Shows the atlas sprites whose names start with namePrefix in turn on the UISprite beside it.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	List<string> listFrames;
	int iFrame;
	float fTime;

	void Update()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null || sprite.atlas == null || framesPerSecond <= 0) return;
		if (listFrames == null)
		{
			listFrames = new List<string>();
			foreach (UISpriteData data in sprite.atlas.spriteList)
			{
				if (data != null && data.name != null && data.name.StartsWith(namePrefix ?? "")) listFrames.Add(data.name);
			}
			listFrames.Sort(StringComparer.Ordinal);
		}
		if (listFrames.Count == 0) return;
		fTime += Time.deltaTime;
		float fRate = 1f / framesPerSecond;
		while (fTime >= fRate)
		{
			fTime -= fRate;
			if (iFrame + 1 >= listFrames.Count && !loop)
			{
				enabled = false;
				return;
			}
			iFrame = (iFrame + 1) % listFrames.Count;
			sprite.spriteName = listFrames[iFrame];
		}
	}
}

public class UIPanel : UIRect
{
	public int depth;
}

public class UIProgressBar : MonoBehaviour
{
	float fValue = 1f;

	public float value
	{
		get { return fValue; }
		set { fValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string strValue = "";

	public string value
	{
		get { return strValue; }
		set
		{
			strValue = value ?? "";
			if (label != null) label.text = strValue;
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int minIndex;
	public int maxIndex;
}

/// <summary>
/// Put on a UI camera. currentCamera is the camera of the UICamera enabled last that is still enabled.
/// </summary>
public class UICamera : MonoBehaviour
{
	static List<UICamera> listCameras = new List<UICamera>();

	public static Camera currentCamera
	{
		get
		{
			for (int i = listCameras.Count - 1; i >= 0; i--)
			{
				if (listCameras[i] != null) return listCameras[i].GetComponent<Camera>();
			}
			return null;
		}
	}

	void OnEnable()
	{
		listCameras.Remove(this);
		listCameras.Add(this);
	}

	void OnDisable()
	{
		listCameras.Remove(this);
	}
}
