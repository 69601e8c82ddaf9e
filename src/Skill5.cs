/*
 * While enabled, it listens to its sprite animator's events. Any event fired in the Skill5Apear
 * clip calls PlayerController.Skill5Armor.
 */
using UnityEngine;

public class Skill5 : MonoBehaviour {
	tk2dSpriteAnimator animator;
	public GameObject armorOb;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable()
	{
		animator = GetComponent<tk2dSpriteAnimator>();
		// The handler is removed in OnDisable, so re-enabling the object does not add it twice.
		animator.AnimationEventTriggered += TriggerEnter;
	}
	void OnDisable()
	{
		animator.AnimationEventTriggered -= TriggerEnter;
	}

	void TriggerEnter(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip clip, int index)
	{
		if (clip.name == "Skill5Apear") {
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().Skill5Armor();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
