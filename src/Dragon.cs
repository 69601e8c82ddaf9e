using UnityEngine;
using Spine;

public class Dragon : MonoBehaviour {
	/* Variable */
	public SkeletonAnimation animController;
	public GameObject _effect;

	// Handlers are added on enable and removed on disable, so a re-enabled dragon still reacts.
	void OnEnable () {
		/* ANIMATION */
		animController.state.Complete += CompleteSkill;
		animController.state.Event += ActiveSkillSpine;
	}

	void OnDisable () {
		animController.state.Complete -= CompleteSkill;
		animController.state.Event -= ActiveSkillSpine;
	}

	private void ActiveSkillSpine(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		// The fire effect turns on only for the named event inside the named animation, and turns
		// off when that animation ends.
		if (state.ToString() == "tho ra lua" && e.ToString() == "phun lua") {
			_effect.SetActive(true);
		}
	}

	void CompleteSkill  (Spine.AnimationState state, int trackIndex, int count) {
		if (state.ToString () == "tho ra lua") {
			animController.state.SetAnimation(0, "run", true);
			_effect.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
