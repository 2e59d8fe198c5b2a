// Stand-in for NGUI's interaction scripts (outside UI library, not rebuilt): buttons, toggles, grid, progress bar, scroll view and centring, driven by the OnPress/OnClick messages NGUI's camera sends.
using System.Collections.Generic;
using UnityEngine;

/// Sends functionName to target (its own object when none) with the button's object as argument, on the chosen message.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
		OnPressStay,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	bool mPressed = false;

	void OnPress(bool isPressed)
	{
		mPressed = isPressed;
		if (!enabled)
		{
			return;
		}
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
		{
			Send();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	/// While pressed, an OnPressStay button sends every frame.
	void Update()
	{
		if (mPressed && trigger == Trigger.OnPressStay)
		{
			Send();
		}
	}

	void OnDisable()
	{
		mPressed = false;
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in receiver.GetComponentsInChildren<Transform>())
			{
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// Swaps the target sprite between its normal, hover, pressed and disabled names.
public class UIImageButton : MonoBehaviour
{
	UISprite mTarget;

	// The button's sprite: in a loaded scene it is set before any Awake, so it is found (or, for a
	// placeholder without one, made) on first use.
	public UISprite target
	{
		get
		{
			if (mTarget == null)
			{
				mTarget = SpriteOf(gameObject);
			}
			return mTarget;
		}
		set { mTarget = value; }
	}
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			UpdateImage();
		}
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void UpdateImage()
	{
		SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			SetSprite(isOver ? hoverSprite : normalSprite);
		}
	}

	void OnPress(bool pressed)
	{
		if (isEnabled)
		{
			SetSprite(pressed ? pressedSprite : normalSprite);
		}
	}

	/// The sprite on go, else the first one below it (inactive ones too); one is added when there is none.
	internal static UISprite SpriteOf(GameObject go)
	{
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
		return sprites.Length > 0 ? sprites[0] : go.AddComponent<UISprite>();
	}

	void SetSprite(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			target.spriteName = name;
		}
	}
}

/// A check box or tab: a click flips value; within a group (non-zero) turning one on turns the others off.
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value)
			{
				Set(value);
			}
		}
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other != null && other.group == group)
				{
					other.Set(false);
				}
			}
		}
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}

/// Lays its (active) children out in cells, row by row or column by column.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	void Start()
	{
		Reposition();
	}

	/// The active children, sorted by name when sorted is set.
	List<Transform> GetChildList()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		return children;
	}

	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, cellHeight * -y, z)
				: new Vector3(cellWidth * y, cellHeight * -x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// A value from 0 to 1 shown by the fill of its foreground sprite.
public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;

	float mValue = 1f;
	UIWidget mFG;

	/// The foreground widget: the first sprite on this object or below (one is added when there is none).
	public UIWidget foregroundWidget
	{
		get
		{
			if (mFG == null)
			{
				mFG = UIImageButton.SpriteOf(gameObject);
			}
			return mFG;
		}
	}

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			UISprite sprite = foregroundWidget as UISprite;
			if (sprite != null)
			{
				sprite.fillAmount = mValue;
			}
		}
	}
}

/// A dragged list: holds the drag state and the drag delegates that NGUI calls while the player drags.
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragStart();
	public delegate void OnDragFinished();
	public delegate void OnPressEvent();

	public OnDragStart onDragStart;
	public OnDragFinished onDragFinished;
	public OnPressEvent onPress;

	/// A drag is under way.
	public bool mDragStarted = false;
	/// Set by the game when the hole list opens from the lobby.
	public bool ResetDragSpring = false;

	/// Nothing is clipped here, so the content is always within bounds: nothing moves.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}

/// Centres its list on a child; the game listens to the left/right/both-ends spring delegates, which NGUI calls when a drag passes an end.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnSpringEvent();

	public OnSpringEvent onLeftSpringEvent;
	public OnSpringEvent onRightSpringEvent;
	public OnSpringEvent onAllSpringEvent;

	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	public void CenterOn(Transform target)
	{
		CenterOn(target, false);
	}

	public void CenterOn(Transform target, bool instant)
	{
		mCenteredObject = target != null ? target.gameObject : null;
	}
}
