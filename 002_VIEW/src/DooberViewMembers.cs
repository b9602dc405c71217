/*
 * Holds inspector references to one label, one texture and two position tweens.
 */
using UnityEngine;

public class DooberViewMembers : MonoBehaviour {

    public UILabel lable;
    public UITexture texture;

    public TweenPosition tweenX;
    public TweenPosition tweenY;
}
