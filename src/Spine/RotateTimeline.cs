/*
 * Animates one bone's rotation from keys stored as time, angle pairs in one flat array. Apply
 * finds the pair around the current time and eases between them using the inherited curve for that
 * interval. The result is taken relative to the bone's setup rotation, and the bone's current
 * rotation is moved toward it by alpha. Angle differences are wrapped into -180..180 so the bone
 * turns the short way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class RotateTimeline : CurveTimeline
    {
        /// <summary>
        /// Offsets from a key's time slot: -2 reaches the previous key's time, +1 reaches this
        /// key's angle.
        /// </summary>
        protected const int PREV_FRAME_TIME = -2;
        protected const int FRAME_VALUE = 1;

        internal int boneIndex = 0;
        internal float[] frames;

        public RotateTimeline (int frameCount)
            : base(frameCount)
        {
            // Each key takes two floats.
            frames = new float[frameCount << 1];
        }

        public int BoneIndex
        {
            set { boneIndex = value; }
            get { return boneIndex; }
        }

        public float[] Frames
        {
            set { frames = value; }
            get { return frames; }
        }

        /// <summary>
        /// Sets the time and value of the specified keyframe
        /// </summary>
        public void SetFrame (int frameIndex, float time, float angle)
        {
            frameIndex <<= 1;
            frames[frameIndex] = time;
            frames[frameIndex + FRAME_VALUE] = angle;
        }

        public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0]) return; // Time is before first frame.

            Bone bone = skeleton.bones[boneIndex];

            if (time >= frames[frames.Length - 2])
            { // Time is after last frame.
                // Example: setup 0, last key 350, bone at 10 gives 340, wrapped to -20, so the
                // bone turns back 20 degrees times alpha.
                float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
                while (amount > 180)
                    amount -= 360;
                while (amount < -180)
                    amount += 360;
                bone.rotation += amount * alpha;
                return;
            }

            // Interpolate between the previous frame and the current frame.
            int frame = Animation.binarySearch(frames, time, 2);
            float prevRotation = frames[frame - 1];
            float frameTime = frames[frame];
            // frame is the next key's time slot. With the previous key at 1, the next at 2 and
            // time 1.25: 1 - (-0.75)/(-1) = 0.25.
            float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
            // The clamped fraction is reshaped by the curve of interval (frame>>1)-1, the index of
            // the previous key.
            percent = GetCurvePercent((frame >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

            // Wrapping the key-to-key change first makes 350 to 10 interpolate through 0, not
            // backwards through 180.
            float amount2 = frames[frame + FRAME_VALUE] - prevRotation;
            while (amount2 > 180)
                amount2 -= 360;
            while (amount2 < -180)
                amount2 += 360;
            // This is the target rotation minus the current rotation, wrapped again before alpha
            // scales it.
            amount2 = bone.data.rotation + (prevRotation + amount2 * percent) - bone.rotation;
            while (amount2 > 180)
                amount2 -= 360;
            while (amount2 < -180)
                amount2 += 360;
            bone.rotation += amount2 * alpha;
        }
    }
}
