// The Spine skeleton data of the battle's characters: every animation the scripts play, with the events
// they wait for. The heroes' animations also move a bone and swap a slot's attachment through the
// project's rotate, scale and attachment timelines (src/Spine).
using System.Collections.Generic;
using Spine;

public static class Skeletons
{
	static Animation Anim(string name, float duration, List<Timeline> timelines, params (string name, float time)[] events)
	{
		if (events.Length > 0)
		{
			var keys = new EventTimeline(events.Length);
			for (int i = 0; i < events.Length; i++) keys.SetFrame(i, events[i].time, new Event(events[i].name));
			timelines.Add(keys);
		}
		return new Animation(name, timelines, duration);
	}

	// Keys are (time, value) pairs.
	static RotateTimeline Rotate(int bone, params float[] keys)
	{
		var t = new RotateTimeline(keys.Length / 2) { BoneIndex = bone };
		for (int i = 0; i < keys.Length; i += 2) t.SetFrame(i / 2, keys[i], keys[i + 1]);
		return t;
	}
	static ScaleTimeline Scale(int bone, params float[] keys)
	{
		var t = new ScaleTimeline(keys.Length / 2) { boneIndex = bone };
		for (int i = 0; i < keys.Length; i += 2) t.SetFrame(i / 2, keys[i], keys[i + 1], keys[i + 1]);
		return t;
	}
	static AttachmentTimeline Attach(int slot, params (float time, string name)[] keys)
	{
		var t = new AttachmentTimeline(keys.Length) { SlotIndex = slot };
		for (int i = 0; i < keys.Length; i++) t.setFrame(i, keys[i].time, keys[i].name);
		return t;
	}
	static List<Timeline> L(params Timeline[] t) { return new List<Timeline>(t); }

	// Bones 0 body, 1 weapon; slots 0 weapon (the hero's own weapon, gone while thrown), 1 glow (a skill's light).
	public static SkeletonData Hero(string weapon)
	{
		var d = new SkeletonData();
		d.bones.Add(new BoneData("body"));
		d.bones.Add(new BoneData("weapon") { x = 0.4f, y = 1 });
		d.slots.Add(new SlotData("weapon", weapon));
		d.slots.Add(new SlotData("glow"));
		d.AddAttachment(0, weapon);
		d.AddAttachment(1, "glow");
		d.animations.Add(Anim("dung im", 1.2f, L(Scale(0, 0, 1, 0.6f, 1.03f, 1.2f, 1))));
		d.animations.Add(Anim("run", 0.6f, L(Rotate(1, 0, 0, 0.3f, 20, 0.6f, 0))));
		d.animations.Add(Anim("lui", 0.6f, L(Rotate(1, 0, 0, 0.3f, -20, 0.6f, 0))));
		d.animations.Add(Anim("attack_1", 0.8f, L(Rotate(1, 0, 0, 0.3f, -100, 0.6f, 30, 0.8f, 0)), ("attack", 0.3f), ("attack final", 0.6f)));
		d.animations.Add(Anim("attack_2", 0.7f, L(Rotate(1, 0, 0, 0.35f, -60, 0.7f, 0), Attach(0, (0, weapon), (0.35f, null), (0.6f, weapon))), ("attack", 0.35f)));
		for (int i = 1; i <= 5; i++)
			d.animations.Add(Anim("skill_" + i, 1, L(Scale(0, 0, 1, 0.5f, 1.2f, 1, 1), Attach(1, (0, null), (0.5f, "glow"), (0.9f, null))), ("attack", 0.5f)));
		d.animations.Add(Anim("die", 1.2f, L(Rotate(0, 0, 0, 1.2f, 90))));
		d.animations.Add(Anim("lose", 1.2f, L(Rotate(0, 0, 0, 1.2f, 90))));
		d.animations.Add(Anim("win", 1, L(Scale(0, 0, 1, 0.5f, 1.1f, 1, 1), Rotate(1, 0, 0, 0.5f, 45, 1, 0))));
		return d;
	}

	// Enemies and soldiers: they walk, hit on the attack's "attack" event, die and cheer.
	public static SkeletonData Fighter()
	{
		var d = new SkeletonData();
		d.animations.Add(Anim("run", 0.8f, L()));
		d.animations.Add(Anim("attack", 1, L(), ("attack", 0.5f)));
		d.animations.Add(Anim("die", 0.8f, L()));
		d.animations.Add(Anim("win", 1, L()));
		return d;
	}

	public static SkeletonData Tank()
	{
		var d = new SkeletonData();
		d.animations.Add(Anim("run", 0.5f, L()));
		d.animations.Add(Anim("die", 0.6f, L()));
		return d;
	}

	// The dragon breathes fire from the "phun lua" event to the end of "tho ra lua".
	public static SkeletonData Dragon()
	{
		var d = new SkeletonData();
		d.animations.Add(Anim("run", 1, L()));
		d.animations.Add(Anim("tho ra lua", 2, L(), ("phun lua", 0.8f)));
		return d;
	}
}
