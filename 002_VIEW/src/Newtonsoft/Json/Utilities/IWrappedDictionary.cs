/*
 * Adds to IDictionary a read-only reference to the underlying wrapped dictionary object.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
	{
		object UnderlyingDictionary
		{
			get;
		}
	}
}
