/*
 * Awake copies the assigned text asset into the static localAvatars field for program-wide reads.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdventureTestLocalAvatars : MonoBehaviour 
	{
		public static TextAsset localAvatars;
		public TextAsset avatarTextFile;
		
		void Awake()
		{
			localAvatars = avatarTextFile;
		}
	}
}
