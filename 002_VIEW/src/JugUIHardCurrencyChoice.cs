/*
 * Holds the inspector-assigned widgets of one hard currency offer, which the popup view fills in.
 */
using UnityEngine;

public class JugUIHardCurrencyChoice : MonoBehaviour
{
    public UIButton button;
    public UILabel count;
    public UILabel price;
    public UILabel description;
    public UITexture resourceIcon;
    public UITexture purchaseImage;
}
