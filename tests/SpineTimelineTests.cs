// The project's Spine timelines (src/Spine) applied by an Animation to a skeleton: rotate, scale and
// attachment keys before the first key, between the keys and past the last key.
using System.Collections.Generic;
using Spine;
using Xunit;

public class SpineTimelineTests
{
	[Fact]
	public void RotateScaleAndAttachmentKeysPoseTheBoneAndSlot()
	{
		var data = new SkeletonData();
		data.bones.Add(new BoneData("arm") { rotation = 10, scaleX = 2, scaleY = 1 });
		data.slots.Add(new SlotData("hand", "fist"));
		foreach (string name in new[] { "fist", "open", "sword" }) data.AddAttachment(0, name);
		var rotate = new RotateTimeline(2);
		rotate.SetFrame(0, 0.5f, 0);
		rotate.SetFrame(1, 1.5f, 90);
		var scale = new ScaleTimeline(2);
		scale.SetFrame(0, 0.5f, 1, 1);
		scale.SetFrame(1, 1.5f, 1.5f, 3);
		var attach = new AttachmentTimeline(2);
		attach.setFrame(0, 0.5f, "open");
		attach.setFrame(1, 1.5f, "sword");
		var swing = new Spine.Animation("swing", new List<Timeline> { rotate, scale, attach }, 2);
		var skeleton = new Skeleton(data);
		Bone arm = skeleton.bones[0];
		float last = -1;

		void Pose(float time, float rotation, float scaleX, float scaleY, string attachment)
		{
			swing.Apply(skeleton, last, time, false, null);
			last = time;
			Assert.Equal(rotation, arm.rotation, 3);
			Assert.Equal(scaleX, arm.scaleX, 3);
			Assert.Equal(scaleY, arm.scaleY, 3);
			Assert.Equal(attachment, skeleton.slots[0].Attachment.Name);
		}

		Pose(0.25f, 10, 2, 1, "fist");                                        // before the keys: setup pose
		Pose(1f, 10 + 90 * 0.5f, 2 * (1 + 0.5f * 0.5f), 1 * (1 + 2 * 0.5f), "open"); // halfway between them
		Pose(3f, 10 + 90, 2 * 1.5f, 1 * 3, "sword");                           // past the last key
	}
}
