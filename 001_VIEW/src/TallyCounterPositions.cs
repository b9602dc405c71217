/*
 * Slides this object's local y to one of the values in the positions array, easing toward it frame
 * by frame in a coroutine. Index 0 is sent to index 10 when at least 11 positions exist, and after
 * arriving there the object snaps to positions[0].
 */
using System.Collections;
using UnityEngine;

public class TallyCounterPositions : MonoBehaviour
{
	public int[] positions;
	private int curIndex;
	public float speed = 1f;

	public void SetToPosition(int index)
	{
		// Cancels any earlier slide so two coroutines never move the transform at once.
		StopAllCoroutines();
		if (positions.Length > index)
		{
			if (index == 0 && positions.Length >= 11)
			{
				index = 10;
			}
			Vector3 toPos = new Vector3(base.transform.localPosition.x, positions[index], base.transform.localPosition.z);
			curIndex = index;
			if (base.gameObject.activeInHierarchy)
			{
				StartCoroutine(LerpToPos(toPos));
			}
		}
		else
		{
			Debug.LogError("Counter set to nonexistent index");
		}
	}

	private IEnumerator LerpToPos(Vector3 toPos)
	{
		// Each frame covers speed * deltaTime of the remaining gap, so motion slows near the
		// target and stops within 0.1 units.
		while (Mathf.Abs(toPos.y - base.transform.localPosition.y) > 0.1f)
		{
			base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, toPos, speed * Time.deltaTime);
			yield return null;
		}
		if (curIndex == 10)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, positions[0], base.transform.localPosition.z);
			curIndex = 0;
		}
	}
}
