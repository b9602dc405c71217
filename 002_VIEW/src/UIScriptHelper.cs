/*
 * Groups inspector-assigned arrays of transforms, rigidbodies, widgets, objects and in and out
 * tweens.
 */
using UnityEngine;

public class UIScriptHelper : MonoBehaviour
{
	public Transform[] transforms;
	public Rigidbody[] rigidbodies;
	public UIWidget[] widgets;
	public GameObject[] gameObjects;
	
	public UITweener[] tweenIns;
	public UITweener[] tweenOuts;
}
