// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.EventSystems): the members src/
// calls, with nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
	}

	public class Selectable : MonoBehaviour
	{
		/// <summary>
		/// All four start white here, while Unity's default block greys the pressed and disabled
		/// colours.
		/// </summary>
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.white };
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() => listeners.ForEach(l => l());
		}
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
