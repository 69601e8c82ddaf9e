/*
 * Holds one stat row's icon and current and next value texts.
 */
using UnityEngine;
using TMPro;

public class ItemUpgrade : MonoBehaviour {
	public tk2dSprite _icon;
	public TextMeshPro valueCurrent;
	public TextMeshPro valueNext;
}
