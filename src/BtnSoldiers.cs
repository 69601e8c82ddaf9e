/*
 * Drives a soldier button's availability and cooldown mask. Update polls each frame: when energy
 * reaches the cost shown in _value, the mask is cleared, any cooldown tween is killed and a click
 * effect spawns once on the switch to active; below the cost the mask covers the button. With
 * isCheckFight set, a true SpawnController.arrCnum entry for _type keeps the button covered
 * regardless of energy, and CoutDown only clears isActive instead of starting a cooldown.
 */
using UnityEngine;
using DG.Tweening;

public class BtnSoldiers : MonoBehaviour
{
    public int _type;
    public int _cd;
    public tk2dSprite _icon;
    public tk2dTextMesh _value;
    public tk2dClippedSprite _mask;
    public bool isActive;
    public bool isCheckFight;
    public bool isCoudown;
    public GameObject _clickEffect;
    private Tweener _tween;
    public void CoutDown()
    {
        if (!isCheckFight)
        {
            isCoudown = true;
            _mask.ClipRect = new Rect(0, 0, 1, 1);

            // The tween runs 0 to -1 over _cd seconds, uncovering the mask; Update leaves it alone
            // while isActive stays true and energy suffices.
            _tween = DOTween.To(UpdateValue, 0, -1, _cd).OnComplete(CompleteCountDown);
        }
        else
        {
            isActive = false;
        }

    }

    private void CompleteCountDown()
    {
        isCoudown = false;
        IstanceEffectClick();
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
        if (isCheckFight)
        {
            if (SpawnController.arrCnum[_type])
            {
                _mask.ClipRect = new Rect(0, 0, 1, 1);
            }
            else
            {
                // The cost is parsed from the displayed text every frame, so _value must hold an
                // integer or int.Parse throws.
                if (UIController.curentEnergy >= int.Parse(_value.text))
                {
                    // isActive makes the reset and effect happen once per switch from unaffordable
                    // to affordable, not every frame.
                    if (!isActive)
                    {
                        _mask.ClipRect = new Rect(0, -1, 1, 1);
                        if (_tween != null)
                            _tween.Kill(false);
                        isCoudown = false;

                        IstanceEffectClick();
                    }
                    isActive = true;
                }
                else
                {
                    _mask.ClipRect = new Rect(0, 0, 1, 1);
                    if (_tween != null)
                    {
                        _tween.Kill(false);
                        isCoudown = false;
                    }
                    isActive = false;
                }
            }
        }

        else
        {
            if (UIController.curentEnergy >= int.Parse(_value.text))
            {
                if (!isActive)
                {
                    // No tween exists until CoutDown first runs, e.g. at round start.
                    _mask.ClipRect = new Rect(0, -1, 1, 1);
                    if (_tween != null)
                        _tween.Kill(false);
                    isCoudown = false;

                    IstanceEffectClick();
                }
                isActive = true;
            }
            else
            {
                _mask.ClipRect = new Rect(0, 0, 1, 1);
                if (_tween != null)
                {
                    // Kill(false) stops the tween without firing OnComplete, so no effect spawns
                    // when energy runs short mid-cooldown.
                    _tween.Kill(false);
                     isCoudown = false;
                }
                isActive = false;
            }

        }
    }
}
