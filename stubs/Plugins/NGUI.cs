// Stand-in for the NGUI plug-in (a Unity UI library not on any registry): the widgets, UICamera
// and tweens that src/ calls, written from those calls. Nothing is drawn; tweens play over frames.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public Font trueTypeFont;
}

public class UISprite : UIWidget
{
	float fill = 1;
	public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
}

public class UIInput : MonoBehaviour
{
	string text = string.Empty;
	public UILabel label;
	public Color activeTextColor = Color.white, caretColor = Color.white, selectionColor = Color.white;

	/// <summary>The label shows the typed value.</summary>
	public string value
	{
		get => text;
		set
		{
			text = value;
			if (label)
				label.text = value;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public Color textColor = Color.white, backgroundColor = Color.white, highlightColor = Color.white;
	public Font trueTypeFont;
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white, hover = Color.white, pressed = Color.white;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

/// <summary>Each frame the first UICamera casts a ray from every UICamera's camera through the
/// pointer (the first touch, else the mouse); the nearest collider hit is hoveredObject.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;

	protected void Update()
	{
		UICamera[] all = FindObjectsOfType<UICamera>();
		if (all[0] != this)
			return;
		Vector3 pointer = Input.touchCount > 0 ? Input.GetTouch(0).position : Input.mousePosition;
		hoveredObject = null;
		foreach (Camera cam in all.Select(u => u.camera).Where(c => c && c.enabled))
		{
			Ray ray = cam.ScreenPointToRay(pointer);
			if (Physics.Raycast(ray.origin, ray.direction, out RaycastHit hit, cam.farClipPlane))
			{
				hoveredObject = hit.collider.gameObject;
				lastHit = hit;
				return;
			}
		}
	}
}

/// <summary>An enabled tween plays towards its end and then disables itself; PlayForward and
/// PlayReverse play towards `to` or `from` from where it stands; delay holds its first run.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1, delay;
	float factor, direction = 1, waited;

	public void PlayForward() => Play(1);
	public void PlayReverse() => Play(-1);
	public void Toggle() => Play(factor > 0 ? -direction : 1);

	void Play(float towards)
	{
		direction = towards;
		enabled = true;
	}

	protected void Update()
	{
		if (waited < delay)
		{
			waited += Time.deltaTime;
			return;
		}
		factor = Mathf.Clamp(duration > 0 ? factor + direction * Time.deltaTime / duration : direction, 0, 1);
		Sample(factor);
		if (factor == (direction > 0 ? 1 : 0))
			enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}

/// <summary>Fades the widgets on its object and below.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void Sample(float f)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			w.alpha = Mathf.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
}
