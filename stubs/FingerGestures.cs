// Stand-in for FingerGestures (the touch screen is a device, not rebuilt): the two gestures the scripts hear, raised by the host.
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }
	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
	public static event SwipeEventHandler OnFingerSwipe;
	public static event FingerTapEventHandler OnFingerTap;

	public static void Swipe(SwipeDirection direction)
	{
		if (OnFingerSwipe != null) OnFingerSwipe(0, new Vector2(), direction, 1);
	}

	public static void Tap()
	{
		if (OnFingerTap != null) OnFingerTap(0, new Vector2(), 1);
	}
}
