/*
 * Marks its GameObject to survive scene loads as soon as it wakes.
 */
using UnityEngine;

public class Preserve : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
}
