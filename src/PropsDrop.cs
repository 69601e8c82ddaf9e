/*
 * A dropped pickup that bobs up and down. After four seconds it starts blinking, and it removes
 * itself when the blink finishes. When the player comes within 0.5 units horizontally it is
 * collected once: the blink stops and it becomes opaque. Depending on type, it then flies to the
 * energy bar to add energy, or rises two units to add gold or gems, and removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class PropsDrop : MonoBehaviour {
	public int type;
	public GameObject _effect;
	private bool isMove;
	Tweener tween;
	Tweener bobTween;

	// Use this for initialization
	void Start () {
		this.Invoke ("FadeColor", 4);
		if (this.gameObject != null) {
			bobTween = this.transform.DOMoveY (this.transform.position.y + 0.3f, 0.3f).SetLoops (-1, LoopType.Yoyo);
		}
	}

	void FadeColor(){
		if(this.gameObject != null){
			// Five yoyo loops of the fade give out, in, out, in, out, so the pickup ends
			// transparent just before it is removed.
			tween = this.GetComponent<tk2dSprite> ().DOFade (0, 0.3f).SetLoops (5, LoopType.Yoyo).OnComplete (new DG.Tweening.TweenCallback (DestroyThis));
		}
	}

	void DestroyThis(){
		Destroy (this.gameObject);
	}

	void Update () {
		if (this.gameObject != null) {
			if (Mathf.Abs (GameObject.FindWithTag ("Player").transform.position.x - transform.position.x) < 0.5f && !isMove) {
				if (tween != null) {
					// Killing the blink also cancels its removal callback, so the pickup now lasts
					// until its pickup move completes.
					tween.Kill (false);
				}
				this.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
				switch (type) {
				case 1:
					Vector3 posEnergy = GameObject.FindGameObjectWithTag ("EnergyBar").transform.position;
					bobTween.Kill (false);
					this.transform.DOMove (posEnergy, 1f).OnComplete (delegate() {
						InscreaseMana (3);
					});
					AudioController.Play ("PickUpMedal");
					break;
				case 2:
					this.transform.DOMove (new Vector3 (transform.position.x, transform.position.y + 2, 0), 0.7f).OnComplete (delegate() {
						// Gold adds _levelSelected plus 4, so 6 when it is 2. Gems add 1.
						InscreaseMoney (SaveVariable._levelSelected+4);
					});
					bobTween.Kill (false);
					AudioController.Play ("PickUpGold");
					break;
				case 3:
					this.transform.DOMove (new Vector3 (transform.position.x, transform.position.y + 2, 0), 0.7f).OnComplete (delegate() {
						InscreaseMoney (1);
					});
					bobTween.Kill (false);
					AudioController.Play ("PickUpGold");
					break;
				default:
					break;
				}
				// isMove makes collection happen only once, even while the player stays nearby.
				isMove = true;
			}
		}
	}

	void InscreaseMana(int value){
		UIController.IncreaseEnergy ();
		Destroy (this.gameObject);
	}

	void InscreaseMoney(int value){
		var effectCoin = (GameObject)Instantiate (_effect, transform.position, transform.rotation);
		Destroy (effectCoin, 0.4f);
		switch(type){
		case 2:
				SaveVariable._GoldInMap += value;
				break;
		case 3:
				SaveVariable._GemInMap += value;
				break;
		default:
				break;
		}
		
		Destroy (this.gameObject);
	}
}
