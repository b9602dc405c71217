/*
 * Adds to IList a read-only reference to the underlying wrapped collection object.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedCollection : IList, ICollection, IEnumerable
	{
		object UnderlyingCollection
		{
			get;
		}
	}
}
