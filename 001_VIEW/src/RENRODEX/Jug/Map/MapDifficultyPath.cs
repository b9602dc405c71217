/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapDifficultyPath : MonoBehaviour
	{

	}
}
