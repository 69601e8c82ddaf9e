// Stand-in for the Spine runtime: skeleton data (bones, slots, attachments, animations, built by the host),
// the posed skeleton, its bones and slots, and animation events.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class BoneData
	{
		public string name;
		public float x, y, rotation, scaleX = 1, scaleY = 1;
		public BoneData(string name) { this.name = name; }
	}

	public class SlotData
	{
		public string name, attachmentName;
		public SlotData(string name, string attachmentName = null) { this.name = name; this.attachmentName = attachmentName; }
	}

	public class Attachment
	{
		public string Name;
		public Attachment(string name) { Name = name; }
		public override string ToString() { return Name; }
	}

	public class Event
	{
		public string name;
		public Event(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class SkeletonData
	{
		public List<BoneData> bones = new List<BoneData>();
		public List<SlotData> slots = new List<SlotData>();
		public List<Animation> animations = new List<Animation>();
		internal readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

		public void AddAttachment(int slotIndex, string name) { attachments[(slotIndex, name)] = new Attachment(name); }
		public Animation FindAnimation(string name) { return animations.Find(a => a.name == name); }
	}

	public class Bone
	{
		public BoneData data;
		public float x, y, rotation, scaleX, scaleY;
		public Bone(BoneData data)
		{
			this.data = data;
			x = data.x; y = data.y; rotation = data.rotation; scaleX = data.scaleX; scaleY = data.scaleY;
		}
	}

	public class Slot
	{
		public SlotData data;
		public Attachment Attachment;
		public Slot(SlotData data) { this.data = data; }
	}

	// A skeleton in its setup pose; animations move its bones and swap its slots' attachments.
	public class Skeleton
	{
		public SkeletonData data;
		public List<Bone> bones = new List<Bone>();
		public List<Slot> slots = new List<Slot>();
		public bool FlipX;
		public float r = 1, g = 1, b = 1;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
			foreach (BoneData bd in data.bones) bones.Add(new Bone(bd));
			foreach (SlotData sd in data.slots)
				slots.Add(new Slot(sd) { Attachment = sd.attachmentName == null ? null : GetAttachment(slots.Count, sd.attachmentName) });
		}

		public Attachment GetAttachment(int slotIndex, string attachmentName)
		{
			Attachment a;
			// When the attachment is not found, this stub throws. Spine's Skeleton.GetAttachment
			// returns null instead, and it searches the skins, which this stub does not have.
			if (!data.attachments.TryGetValue((slotIndex, attachmentName), out a))
				throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot " + slotIndex);
			return a;
		}
	}
}
