/*
 * Every frame, resizes this object's box collider to twice the screen width and height, with zero
 * depth, so it keeps covering the screen as the window size changes.
 */
using UnityEngine;

public class FullScreenCollider : MonoBehaviour
{
    private BoxCollider boxCollider;

    private void Start()
    {
        this.boxCollider = this.GetComponent<Collider>() as BoxCollider;

        if (this.boxCollider == null)
        {
            Debug.LogError("This component is meant to be used with a box collider.");
        }
    }

    private void Update()
    {
        this.boxCollider.size = new Vector3(Screen.width * 2, Screen.height * 2, 0f);
    }
}
