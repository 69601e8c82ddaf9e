// Stand-in for EasyTouch: the touch and swipe events the scripts subscribe to, raised by the host.
using System;
using UnityEngine;

public class Gesture
{
	public int fingerIndex, touchCount = 1;
	public Vector2 position, swipeVector;
	public GameObject pickedObject;
}

public static class EasyTouch
{
	public static event Action<Gesture> On_TouchDown, On_TouchUp, On_Swipe;

	public static void RaiseTouchDown(Gesture g) { EngineHost.SafeCall(() => On_TouchDown?.Invoke(g)); }
	public static void RaiseTouchUp(Gesture g) { EngineHost.SafeCall(() => On_TouchUp?.Invoke(g)); }
	public static void RaiseSwipe(Gesture g) { EngineHost.SafeCall(() => On_Swipe?.Invoke(g)); }
}
