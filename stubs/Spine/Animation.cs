// Stand-in for the Spine runtime: the timeline contract, linear curve timelines, translate and event
// timelines, and Animation, which applies its timelines at a time.
using System.Collections.Generic;

namespace Spine
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}

	public abstract class CurveTimeline : Timeline
	{
		public CurveTimeline(int frameCount) { }

		// Keys are linear: nothing here sets a curve, so the percent between two keys stays as it is.
		public float GetCurvePercent(int frameIndex, float percent) { return percent; }

		public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}

	// Frames are [time, x, y] per key; the values are offsets from the bone's setup position.
	public class TranslateTimeline : CurveTimeline
	{
		public int boneIndex;
		public float[] frames;

		public TranslateTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * 3]; }

		public void SetFrame(int frameIndex, float time, float x, float y)
		{
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = x;
			frames[frameIndex + 2] = y;
		}

		public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
		{
			if (time < frames[0]) return;
			Bone bone = skeleton.bones[boneIndex];
			float x, y;
			if (time >= frames[frames.Length - 3])
			{
				x = frames[frames.Length - 2];
				y = frames[frames.Length - 1];
			}
			else
			{
				int next = Animation.binarySearch(frames, time, 3), prev = next - 3;
				float percent = GetCurvePercent(next / 3 - 1, (time - frames[prev]) / (frames[next] - frames[prev]));
				x = frames[prev + 1] + (frames[next + 1] - frames[prev + 1]) * percent;
				y = frames[prev + 2] + (frames[next + 2] - frames[prev + 2]) * percent;
			}
			bone.x += (bone.data.x + x - bone.x) * alpha;
			bone.y += (bone.data.y + y - bone.y) * alpha;
		}
	}

	// Adds each key's event to firedEvents when the time passes over it (lastTime excluded, time included).
	public class EventTimeline : Timeline
	{
		public float[] frames;
		public Event[] events;

		public EventTimeline(int frameCount) { frames = new float[frameCount]; events = new Event[frameCount]; }

		public void SetFrame(int frameIndex, float time, Event e) { frames[frameIndex] = time; events[frameIndex] = e; }

		public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
		{
			if (firedEvents == null) return;
			if (lastTime > time)
			{ // The time wrapped round a loop: the keys after lastTime fire first.
				Apply(skeleton, lastTime, float.MaxValue, firedEvents, alpha);
				lastTime = -1;
			}
			for (int i = 0; i < frames.Length; i++)
				if (frames[i] > lastTime && frames[i] <= time) firedEvents.Add(events[i]);
		}
	}

	public class Animation
	{
		public string name;
		public float duration;
		public List<Timeline> timelines;

		public Animation(string name, List<Timeline> timelines, float duration)
		{
			this.name = name; this.timelines = timelines; this.duration = duration;
		}

		// A looping animation applies its timelines at the time within the current loop.
		public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, List<Event> events)
		{
			if (loop && duration > 0)
			{
				time %= duration;
				if (lastTime > 0) lastTime %= duration;
			}
			foreach (Timeline t in timelines) t.Apply(skeleton, lastTime, time, events, 1);
		}

		// Keys are step values apart (the key's time first): the index of the first key whose time is
		// above target, or values.Length when there is none.
		public static int binarySearch(float[] values, float target, int step)
		{
			int low = 0, high = values.Length / step;
			while (low < high)
			{
				int mid = (low + high) / 2;
				if (values[mid * step] > target) high = mid; else low = mid + 1;
			}
			return low * step;
		}

		public static int binarySearch(float[] values, float target) { return binarySearch(values, target, 1); }
	}
}
