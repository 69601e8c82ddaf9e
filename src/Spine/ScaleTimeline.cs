/*
 * Reuses TranslateTimeline's bone index and time, x, y key triples, but applies them as scale.
 * Keyed values are multipliers of the bone's setup scale. The current scale moves toward them by
 * alpha. Before the first key the bone is left alone; after the last key the last values hold.
 */
using System.Collections.Generic;

namespace Spine
{
	public class ScaleTimeline : TranslateTimeline
	{
		public ScaleTimeline (int frameCount)
            : base(frameCount)
		{
		}

        public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0]) return; // Time is before first frame.

            Bone bone = skeleton.bones[boneIndex];

            if (time >= frames[frames.Length - 3])
            { // Time is after last frame.
                bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
                bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
                return;
            }

            // Interpolate between the previous frame and the current frame.
            int frame = Animation.binarySearch(frames, time, 3);
            float prevX = frames[frame - 2];
            float prevY = frames[frame - 1];
            float frameTime = frames[frame];
            // Example: the previous key at time 0 has x 1, the next at time 2 has x 3; time 0.5
            // gives percent 0.25. Interval frame/3-1 is reshaped by its curve.
            float percent = 1 - (time - frameTime) / (frames[frame - 3] - frameTime);
            percent = GetCurvePercent(frame / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

            // With that percent, x is 1 + 2*0.25 = 1.5 times setup scaleX, blended by alpha.
            bone.scaleX += (bone.data.scaleX * (prevX + (frames[frame + 1] - prevX) * percent) - bone.scaleX) * alpha;
            bone.scaleY += (bone.data.scaleY * (prevY + (frames[frame + 2] - prevY) * percent) - bone.scaleY) * alpha;
        }
	}
}
