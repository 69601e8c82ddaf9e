// Stand-in for the Spine runtime's engine component: SkeletonAnimation keeps a skeleton and an animation
// state made from its SkeletonDataAsset and advances them every frame; SkeletonDataAsset holds the data.
using Spine;
using UnityEngine;

public class SkeletonDataAsset
{
	public SkeletonData skeletonData;
}

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string _animationName;
	public bool loop;
	public float timeScale = 1;
	public bool calculateNormals;
	Skeleton _skeleton;
	Spine.AnimationState _state;

	// Made from the asset on first use, so other behaviours of the object may subscribe in their Awake.
	public Skeleton skeleton { get { if (_skeleton == null) Reset(); return _skeleton; } }
	public Spine.AnimationState state { get { if (_state == null) Reset(); return _state; } }

	public string AnimationName
	{
		get { Spine.Animation a = state == null ? null : state.GetAnimation(0); return a == null ? null : a.name; }
		set { _animationName = value; if (state != null) state.SetAnimation(0, value, loop); }
	}

	// A new skeleton and state from the asset (handlers of the old state are dropped), playing
	// _animationName when it is set.
	public void Reset()
	{
		_skeleton = null;
		_state = null;
		if (skeletonDataAsset == null || skeletonDataAsset.skeletonData == null) return;
		_skeleton = new Skeleton(skeletonDataAsset.skeletonData);
		_state = new Spine.AnimationState(skeletonDataAsset.skeletonData);
		if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
	}

	void Update()
	{
		if (state == null) return;
		state.Update(Time.deltaTime * timeScale);
		state.Apply(skeleton);
	}
}
