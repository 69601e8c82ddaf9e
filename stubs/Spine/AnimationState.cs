// Stand-in for the Spine runtime: AnimationState, which plays an animation on each track, applies it to
// a skeleton and raises Start, Event and Complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public delegate void StartEndDelegate(AnimationState state, int trackIndex);
	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class AnimationState
	{
		class Track { public Animation animation; public bool loop; public float time, lastTime = -1; }

		readonly SkeletonData data;
		readonly List<Track> tracks = new List<Track>();
		public float TimeScale = 1;
		public event StartEndDelegate Start;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public AnimationState(SkeletonData data) { this.data = data; }

		// Plays the animation from its start on that track and raises Start at once.
		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = new Track { animation = animation, loop = loop };
			EngineHost.SafeCall(() => Start?.Invoke(this, trackIndex));
		}

		internal Animation GetAnimation(int trackIndex)
		{
			return trackIndex < tracks.Count && tracks[trackIndex] != null ? tracks[trackIndex].animation : null;
		}

		public void Update(float delta)
		{
			foreach (Track t in tracks) if (t != null) t.time += delta * TimeScale;
		}

		// Applies each track from its last applied time to its time, raises Event for each event key
		// passed, then Complete at the end of each loop (once, for an animation that does not loop: it
		// then holds its last pose). A handler that sets another animation ends this track's turn.
		public void Apply(Skeleton skeleton)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				Track t = tracks[i];
				if (t == null) continue;
				var fired = new List<Spine.Event>();
				t.animation.Apply(skeleton, t.lastTime, t.time, t.loop, fired);
				float last = t.lastTime, time = t.time, duration = t.animation.duration;
				t.lastTime = time;
				int track = i;
				foreach (Spine.Event e in fired)
				{
					if (tracks[i] != t) break;
					EngineHost.SafeCall(() => Event?.Invoke(this, track, e));
				}
				if (tracks[i] != t) continue;
				bool complete = t.loop
					? duration > 0 && (int)(time / duration) > (int)(Math.Max(last, 0) / duration)
					: last < duration && time >= duration;
				int loops = duration > 0 ? (int)(time / duration) : 1;
				if (complete) EngineHost.SafeCall(() => Complete?.Invoke(this, track, loops));
			}
		}

		// The name of the animation on track 0: the scripts compare it to know what is playing.
		public override string ToString()
		{
			Animation a = GetAnimation(0);
			return a == null ? "<none>" : a.name;
		}
	}
}
