using UnityEngine;

namespace VIEW.RENRODEX.Common
{
public static class UILabelX {
	/// <summary>
	/// Merges the local bounds of the start and stop characters only. Characters between them add
	/// nothing beyond what those two span. The precise argument is ignored; both lookups are
	/// precise.
	/// </summary>
	public static Bounds GetCharacterBoundsBetweenIndices (this UILabel label, int start, int stop, bool precise = true) {
		//guess it would be best to calculate bounds for the characters and merge them-
		Bounds subsectionBounds = label.GetCharacterBoundsAtIndex(start, true );
		Bounds temp = label.GetCharacterBoundsAtIndex(stop, true);
		subsectionBounds.Encapsulate (temp);
		return subsectionBounds;
	}

	/// <summary>
	/// World-space version of the method above. The precise argument is also ignored here.
	/// </summary>
	public static Bounds GetCharacterWorldBoundsBetweenIndices (this UILabel label, int start, int stop, bool precise = true ) {
		Bounds subsectionBounds = label.GetCharacterWorldPositionAtIndex(start, true);
		Bounds temp = label.GetCharacterWorldPositionAtIndex(stop, true);
		subsectionBounds.Encapsulate( temp );
		return subsectionBounds;
	}

	/// <summary>
	/// Moves min and max into world space separately. Under rotation or negative scale the result
	/// is not a true bounding box of the character.
	/// </summary>
	public static Bounds GetCharacterWorldPositionAtIndex (this UILabel label, int index, bool precise = true) {
		Bounds charaBounds = label.GetCharacterBoundsAtIndex(index, precise );
		Vector3 charMax = charaBounds.max;
		Vector3 charMin = charaBounds.min;
		
		charMax = label.transform.TransformPoint( charMax );
		charMin = label.transform.TransformPoint( charMin );
		
		charaBounds.max = charMax;
		charaBounds.min = charMin;
		
		return charaBounds;
	}

	/// <summary>
	/// Local-space bounds of one character from NGUI's printed positions. An empty Bounds is
	/// returned for empty text or an index that was not printed.
	/// </summary>
	public static Bounds GetCharacterBoundsAtIndex (this UILabel label, int index, bool precise = true) {
		//make vars
		BetterList<Vector3> verts = new BetterList<Vector3>();   //-verts
		BetterList<int> indices = new BetterList<int>(); //- chars
		Bounds returnBounds = new Bounds();
		string text = label.processedText;
		
		if (string.IsNullOrEmpty(text))
			return returnBounds;

		//update NGUI label
		label.UpdateNGUIText();
		//ask it to give us a set of indices for provided text
		
		if (precise)
			NGUIText.PrintExactCharacterPositions (text, verts, indices);
		else
			NGUIText.PrintApproximateCharacterPositions (text, verts, indices);
		
		// ApplyOffset shifts the vertices by the label's pivot, so the bounds match the label's
		// local space.
		if (verts.size > 0) {
			label.ApplyOffset (verts, 0);
			
			// if we have asked about a char thats not there, then: pants
			if (!indices.Contains (index))
				return returnBounds;
			
			// Two vertices are stored per character, its start and its end. A character at list
			// position 3 therefore uses verts[6] and verts[7].
			int charNum = indices.IndexOf (index ) * 2;
			Vector3 v = verts[charNum];   //-- start
			Vector3 v1 = verts[charNum + 1];

			returnBounds = new Bounds ((v1+v) * 0.5f, v1-v);
			
			verts.Clear ();  //-- verts
			indices.Clear ();//-- chars
		}
		
		//just in case the NGUI text methods have changed these vars
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;
		return returnBounds;
	}

	/// <summary>
	/// Bounds around every printed character vertex of the label in local space. It is empty when
	/// the label has no text.
	/// </summary>
	public static Bounds GetTextBounds (this UILabel label, bool precise = true) {
		//make vars
		BetterList<Vector3> verts = new BetterList<Vector3>();   //-verts
		BetterList<int> indices = new BetterList<int>(); //- chars
		Bounds returnBounds = new Bounds();
		string text = label.processedText;
		
		//provide nothing in nvalid circumstances
		if (string.IsNullOrEmpty (text))
			return returnBounds;
		
		//update the label as this ensures that vars are up to date with width/etc
		label.UpdateNGUIText();
		
		//ask for the data we are after...
		if (precise)
			NGUIText.PrintExactCharacterPositions (text, verts, indices);
		else
			NGUIText.PrintApproximateCharacterPositions (text, verts, indices);
		
		if (verts.size > 0) {
			//WHY so i can have ANY spacing in the label
			label.ApplyOffset (verts, 0);
			// Seeds from the first vertex rather than the origin, so a label away from the origin
			// does not stretch to include (0,0,0).
			returnBounds = new Bounds (verts[0], Vector3.zero);
			for (int i=1; i < verts.size; ++i)
				returnBounds.Encapsulate(verts[i]);
			
			verts.Clear();  //-- verts
			indices.Clear();//-- chars
		}
		
		//again, just in case
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;
		return returnBounds;
	}
}
}
