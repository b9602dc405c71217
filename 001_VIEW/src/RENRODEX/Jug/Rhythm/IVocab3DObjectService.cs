/*
 * Supplies GameObjects for vocab ids and subject ids, optionally sized by a Vector3, along with
 * wrong, correct and skip indicators of a given size.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm{
	public interface IVocab3DObjectService
	{
		GameObject GetObject(string id);
		GameObject GetObject(string id, Vector3 size);
		GameObject GetSubjectObject(string id);
		GameObject GetSubjectObject(string id, Vector3 size);

		GameObject GetWrongIndicator(Vector3 size);
		GameObject GetCorrectIndicator(Vector3 size);
		GameObject GetSkipIndicator(Vector3 size);
	}
}
