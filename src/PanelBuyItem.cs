/*
 * Holds the two price labels that InforStore fills: the single price and the four-times pack
 * price.
 */
using UnityEngine;

public class PanelBuyItem : MonoBehaviour {
    public TMPro.TextMeshPro _price1;
    public TMPro.TextMeshPro _price2;
}
