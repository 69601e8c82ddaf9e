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

	public static void RaiseTouchDown(Gesture g) { Raise(On_TouchDown, g); }
	public static void RaiseTouchUp(Gesture g) { Raise(On_TouchUp, g); }
	public static void RaiseSwipe(Gesture g) { Raise(On_Swipe, g); }

	// Each handler is called on its own, so one that throws does not keep the event from the others.
	static void Raise(Action<Gesture> handlers, Gesture g)
	{
		if (handlers == null) return;
		foreach (Action<Gesture> h in handlers.GetInvocationList()) EngineHost.SafeCall(() => h(g));
	}
}
