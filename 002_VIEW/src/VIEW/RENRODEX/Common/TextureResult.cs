/*
 * Immutable pair of the requested url and its texture, which is null on failure.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class TextureResult
	{
		public TextureResult (string _url, Texture _texture)
		{
			url = _url;
			texture = _texture;
		}

		public string url {get; private set;}
		public Texture texture {get; private set;}
	}
}
