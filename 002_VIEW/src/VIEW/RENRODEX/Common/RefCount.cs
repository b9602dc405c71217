/*
 * Mutable counter box that several dictionary entries can share as one count.
 */
namespace VIEW.RENRODEX.Common
{
	internal class RefCount
	{
		public RefCount ()
		{
		}

		public int count;
	}
}
