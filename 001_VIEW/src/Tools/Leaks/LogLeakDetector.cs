/*
 * Endless coroutine that writes 100 random-number log messages every frame until it is stopped.
 */
using System.Collections;
using UnityEngine;

namespace VIEW.Tools.Leaks
{
	public class LogLeakDetector
	{
		private static int logsPerFrame = 100;

		public static IEnumerator DetectLeaks()
		{
			while (true)
			{
				for (int ii = 0; ii < logsPerFrame; ++ii)
				{
					// Over 100 iterations this gives 34 info, 33 warning and 33 error messages per
					// frame.
					switch (ii % 3)
					{
						case 0:
							Debug.Log(Random.value.ToString());
							break;
						case 1:
							Debug.LogWarning(Random.value.ToString());
							break;
						case 2:
							Debug.LogError(Random.value.ToString());
							break;
					}
				}

				yield return 0;
			}
		}
	}
}
