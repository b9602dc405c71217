/*
 * Collects the six face textures of a skybox, stored by face. Ready is true only when all six are
 * set.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class SkyboxVO
	{
		public enum Face
		{
			POSZ = 0, //Front
			NEGZ = 1, //Back
			POSX = 2, //Right
			NEGX = 3, //Left
			POSY = 4, //Top
			NEGY = 5 //Bottom
		}

		private Texture2D[] faces = new Texture2D[6];

		public SkyboxVO() { }

		public bool Ready
		{
			get
			{
				foreach (Texture2D face in faces)
				{
					if (face == null)
					{
						return false;
					}
				}
				return true;
			}
			private set { } //Dummy setter for code conventions
		}

		/// <summary>
		/// The enum value is the array index; values outside 0 to 5 throw.
		/// </summary>
		public void SetFace(Face face, Texture2D image)
		{
			faces[(int)face] = image;
		}

		public Texture2D GetFace(Face face)
		{
			return faces[(int)face];
		}
	}
}
