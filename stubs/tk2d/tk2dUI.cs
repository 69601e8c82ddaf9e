// Stand-in for the 2D Toolkit UI: clickable items that send messages, scroll areas, buttons, and the
// sprite animator with its clips.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnClickMethodName = "";

	// A click (the host's touch): the down message, then the click message, to the target with this item.
	public void SimulateClick()
	{
		foreach (string method in new[] { SendMessageOnDownMethodName, SendMessageOnClickMethodName })
			if (!string.IsNullOrEmpty(method) && sendMessageTarget != null) sendMessageTarget.SendMessage(method, this);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;

	// The content scrolls down: how far below the container its lowest child sits.
	public float MeasureContentLength()
	{
		float length = 0;
		if (contentContainer == null) return length;
		foreach (Transform child in contentContainer.transform)
			length = System.Math.Max(length, contentContainer.transform.position.y - child.position.y);
		return length;
	}
}

public class tk2dButton : MonoBehaviour
{
	public string buttonDownSprite, buttonUpSprite;
}

// frameCount frames at fps; the animator raises its event when frame eventFrame is reached (-1: none).
public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30;
	public int frameCount = 1, eventFrame = -1;
}

// Plays its clip once from the start, and raises AnimationEventTriggered at the clip's event frame.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip DefaultClip;
	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	float _time = -1;
	bool _fired;

	void Start() { if (DefaultClip != null) _time = 0; }

	void Update()
	{
		if (_time < 0) return;
		_time += Time.deltaTime;
		if (!_fired && DefaultClip.eventFrame >= 0 && _time >= DefaultClip.eventFrame / DefaultClip.fps)
		{
			_fired = true;
			EngineHost.SafeCall(() => AnimationEventTriggered?.Invoke(this, DefaultClip, DefaultClip.eventFrame));
		}
		if (_time >= DefaultClip.frameCount / DefaultClip.fps) _time = -1;
	}
}
