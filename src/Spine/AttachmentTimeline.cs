/*
 * Keys an attachment change for one slot, with one time and one attachment name per key held in
 * parallel arrays. Apply picks the last key at or before the current time and sets the slot's
 * attachment from it. The attachment is looked up through the skeleton, or cleared when the key's
 * name is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AttachmentTimeline : Timeline
    {
        internal int slotIndex;
        internal float[] frames;
        private String[] attachmentNames;

        public AttachmentTimeline(int frameCount)
            : base()
        {
            frames = new float[frameCount];
            attachmentNames = new String[frameCount];
        }
        public int SlotIndex
        {
            set { slotIndex = value; }
            get { return slotIndex; }
        }

        public float[] Frames
        {
            set { frames = value; }
            get { return frames; }
        }

        public String[] AttachmentNames
        {
            set { attachmentNames = value; }
            get { return attachmentNames; }
        }

        public int FrameCount
        {
            get { return frames.Length; }
        }

        public void setFrame(int frameIndex, float time, String attachmentName)
        {
            frames[frameIndex] = time;
            attachmentNames[frameIndex] = attachmentName;
        }

        public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
            {
                // When playback has wrapped, the end of the previous loop is applied with time
                // int.MaxValue. The last key is then used only if it lies at or after lastTime.
                if (lastTime > time) Apply(skeleton, lastTime, int.MaxValue, null, 0);
                return;
            }
            else if (lastTime > time)
                lastTime = -1;

            // From the last key onward the last key is used; otherwise the key before the index
            // Animation.binarySearch returns is used. After a wrap, lastTime is -1, so the check
            // below never skips.
            int frameIndex = time >= frames[frames.Length - 1] ? frames.Length - 1 : Animation.binarySearch(frames, time) - 1;
            // A key earlier than lastTime was already applied by a previous call, so nothing is
            // set again.
            if (frames[frameIndex] < lastTime) return;

            String attachmentName = attachmentNames[frameIndex];
            skeleton.slots[slotIndex].Attachment =
                attachmentName == null ? null : skeleton.GetAttachment(slotIndex, attachmentName);
        }
    }
}
