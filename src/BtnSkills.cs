/*
 * Shows a skill button's cooldown: CoutDown sets isCoudown, shows both masks and tweens the
 * clipped mask away over _cd seconds. On completion the flag clears, the second mask hides and a
 * click effect spawns as the button's child.
 */
using UnityEngine;
using DG.Tweening;

public class BtnSkills : MonoBehaviour
{
    public int _type;
    public int _cd;
    public tk2dSprite _icon;
    public tk2dClippedSprite _mask;
    public GameObject _mask2;
    public bool isCoudown;
    public GameObject _clickEffect;
    private Tweener _tween;
    void Start()
    {
        // A y offset of -1 moves the unit-height clip region fully off the sprite, so the mask
        // starts hidden.
        _mask.ClipRect = new Rect(0, -1, 1, 1);
    }

    public void CoutDown()
    {
        isCoudown = true;
        _mask.ClipRect = new Rect(0, 0, 1, 1);
        // Tweens the clip offset from 0 to -1; with _cd 10, after 5 seconds it is -0.5 and half
        // the mask remains.
        _tween = DOTween.To(UpdateValue, 0, -1, _cd).OnComplete(CompleteCountDown);
        _mask2.SetActive(true);
    }

    private void CompleteCountDown()
    {
        isCoudown = false;
        IstanceEffectClick();
        _mask2.SetActive(false);
    }

    private void UpdateValue(float value)
    {
        _mask.ClipRect = new Rect(0, value, 1, 1);
    }

    void IstanceEffectClick()
    {
        GameObject effect = (GameObject)Instantiate(_clickEffect, this.transform.position, this.transform.rotation);
        effect.transform.parent = this.transform;
    }

    void Update()
    {

    }
}
