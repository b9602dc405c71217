/*
 * Adds to IList a read-only reference to the underlying wrapped list object.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList
		{
			get;
		}
	}
}
