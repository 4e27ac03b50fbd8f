using UnityEngine;

public static class TouchExtend {

	/// <summary>
	/// The touch's movement over this frame: deltaPosition covers touch.deltaTime, so it is scaled
	/// by Time.deltaTime / touch.deltaTime. A touch with no time yet keeps its deltaPosition.
	/// </summary>
	public static Vector2 FixedTouchDelta(Touch touch)
	{
		if(touch.deltaTime <= 0)
			return touch.deltaPosition;
		return touch.deltaPosition * (Time.deltaTime / touch.deltaTime);
	}
}
