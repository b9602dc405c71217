/*
 * Parses a plain-text rule list in which each line sets how many objects with a given label a
 * level may contain, and then checks real object counts against those limits. Parse reads the text
 * line by line, strips comments and blank lines, and hands each line to ParseLine, which validates
 * it and stores a Constraint under the lower-cased label. Check later compares a label-to-objects
 * dictionary with the stored constraints and reports every violation. Both steps log through
 * UnityEngine.Debug only when the parser was built with a log.
 */
using System.Collections.Generic;
using System.IO;

// Format:
//
// # comment
// <label> <amount>
//
// A rule is the game designer defining a constriant for a level.
// It has a label and amount.
// The amount specifies how often a rule is expected to appear in the level.
// A constraint is: { label, min, max }
// A valid label is one composed of letters and numbers. There are no spaces allowed.
// A valid rule amount can be either single value, open-ended, or a range. There are no spaces allowed.
// [singleValue] = <number>
// [openEnded]   = <number> +
// [range]       = <number> - <number>
// A number is composed of numerical digits [0-9].

namespace VIEW.RENRODEX.ACC
{
	public class RulesParser
	{
		/// <summary>
		/// One parsed rule, where min and max are inclusive bounds; line and lineNum hold the
		/// comment-stripped text and its 1-based position for error messages.
		/// </summary>
		struct Constraint {
			public string label;
			public int min;
			public int max;

			public string line;
			public int lineNum;
		}

		static string[] commentSequences = { "//", "#" };
		static char[] delimeters = { ' ', '\t'};
		/// <summary>
		/// Used both to detect which amount form a line uses and as the separators when the amount
		/// is split into numbers.
		/// </summary>
		static string[] amountIndicators = { "-", "+" };
		static string validLabelRegEx = @"^[a-zA-Z0-9]*$";
		static string validNumberRegEx = @"^[0-9]*$";
		static string format = "Correct Format:\n" +
            "<label> <amount>";
		static string examples = "Examples:\n" +
			"PlayerStart 1\n" +
			"ViewBoard 0+\n" +
			"Conversable 1-9";

		/// <summary>
		/// Keyed by the lower-cased label, so "Door" and "door" count as the same rule.
		/// </summary>
		private Dictionary<string, Constraint> constraints;
		/// <summary>
		/// Keeps each label with its original casing, in the order it was accepted.
		/// </summary>
		private List<string> labelOptions;
		private ILog log;

		public RulesParser() {
			Init();
		}

		/// <summary>
		/// Errors are written to the Unity console only when _log is non-null, even though the
		/// messages do not go through _log itself.
		/// </summary>
		public RulesParser(ILog _log) {
			log = _log;
			Init();
		}

		void Init() {
			constraints = new Dictionary<string, Constraint>();
			labelOptions = new List<string>();
		}

		public void Clear() {
			constraints.Clear();
			labelOptions.Clear();
		}

		public List<string> Labels() {
			// Returns a copy, so callers cannot change the parser's list.
			return new List<string>(labelOptions);
		}

		// line number is 1 based.
		public void Parse(string fileContents)
		{
			System.IO.StringReader sr = new System.IO.StringReader(fileContents);

			string line = null;
			int lineNum = 0;
			string error;
			while ((line = sr.ReadLine()) != null)
			{
				++lineNum;

				// strip comments
				string uncommentedText = RemoveComments(line);

				// trim whitespace
				string trimmed = uncommentedText.Trim();
				if (trimmed.Length == 0) {
					continue;
				}

				// parse the valid line
				string ignore = ParseLine(trimmed, lineNum);
				// Parsing stops at the first bad line. Rules accepted from earlier lines stay in
				// constraints.
				if ((error = ignore) != null) {
					if(log != null) {
	                    UnityEngine.Debug.LogError("Rules Parsing Error on line " + lineNum + ": " + line +
							"\n" + error +
							"\n" + format +
							"\n" + examples);
					}
					return;
				}
			}

		}

		/// <summary>
		/// Returns false if any rule is broken, but keeps looping so that every violation gets
		/// logged. A rule label missing from viewObjects is checked as a count of 0, so
		/// "PlayerStart 1" fails when no key for it exists.
		/// </summary>
		public bool Check(Dictionary<string, List<ArtCodeContract>> viewObjects) {
			bool gotConstraint = true;
			HashSet<string> confirmed = new HashSet<string>();
			foreach (KeyValuePair<string, Constraint> rule in constraints) {
				string humanType = rule.Key;
				Constraint constraint = rule.Value;
				List<ArtCodeContract> list;
				if(!viewObjects.ContainsKey(humanType)) {
					list = new List<ArtCodeContract>();
				} else {
					list = viewObjects[humanType];
				}
				if(!Check(constraint, list)) {
					gotConstraint = false;
					if(log != null) {
						UnityEngine.Debug.LogError("Violated rule \"" + constraint.line + "\" on line " + constraint.lineNum + ". Found " + list.Count + " of " + humanType);
					}
				}

				confirmed.Add(rule.Key);
			}

			// Any non-empty group whose key matches no rule also fails the check. Empty groups are
			// ignored.
			foreach (KeyValuePair<string, List<ArtCodeContract>> objectList in viewObjects) {
				string humanType = objectList.Key;
				List<ArtCodeContract> list = objectList.Value;

				if(confirmed.Contains(humanType)) {
					continue;
				}

				if (list.Count > 0) {
					gotConstraint = false;
					if(log != null) {
						UnityEngine.Debug.LogError("Unknown VIEWObject \"" + humanType+ "\" Found " + list.Count);
					}
				}
			}

			return gotConstraint;
		}

		/// <summary>
		/// Both bounds are inclusive: with min 1 and max 9, counts 1 through 9 pass.
		/// </summary>
		private bool Check(Constraint constraint, List<ArtCodeContract> list) {
			if(list.Count < constraint.min) {
				return false;
			}

			if(list.Count > constraint.max) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Cuts the line at the earliest comment marker of either kind, so "Door 1 # a // b"
		/// becomes "Door 1 ".
		/// </summary>
		private string RemoveComments(string line) {
			int smallestIndex = line.Length;
			for(int i=0; i < commentSequences.Length; i++) {
				int index = line.IndexOf(commentSequences[i]);
				if((index >= 0) && (index < smallestIndex)) {
					smallestIndex = index;
				}
			}

			if(smallestIndex < line.Length) {
				line = line.Substring(0, smallestIndex);
			}

			return line;
		}


		// for verifying that the data is correct.
		// return NULL if everything is ok.
		// return a string if there is a problem.
		private string ParseLine(string line, int lineNum) {
			// find the separator between "label" and "amount"
			int firstDelimeter = line.IndexOfAny(delimeters);
			// The line is already trimmed, so a missing space or tab means there is no amount at
			// all.
			if (firstDelimeter < 0) {
                return "You must have both a label and an amount indicator.";
			}

			// parse the label.
			string label = line.Substring(0, firstDelimeter);
			System.Text.RegularExpressions.Regex labelRegEx = new System.Text.RegularExpressions.Regex(validLabelRegEx);
			if (!labelRegEx.IsMatch(label)) {
				return "Label can only contain alphanumeric characters. This didn't work: " + label;
			}

			// parse the amount
			string amount = line.Substring(firstDelimeter).Trim();
			for (int i = 0; i < amountIndicators.Length; ++i) {
				// A differing first and last index means the indicator appears more than once, as
				// in "1-2-3".
				if (amount.LastIndexOf(amountIndicators[i]) != amount.IndexOf(amountIndicators[i])) {
                    return "Incorrectly formatted amount. Too many '" + amountIndicators[i] + "' characters: " + amount;
                }

                if (amount.IndexOf(amountIndicators[i]) == 0) {
                    return "Incorrectly formatted amount. Must start with a number. This didn't work: " + amount;
                }
            }

			int foundCharacter = -1;
            // Rejects amounts that mix both forms, such as "1-5+".
            for (int i = 0; i < amountIndicators.Length; ++i) {
                if (amount.Contains(amountIndicators[i])) {
					if (foundCharacter >= 0) {
                        return "Incorrectly formatted amount. Cannot contain '" + amountIndicators[foundCharacter] + "' and '" + amountIndicators[i] + "': " + amount;
                    }
					foundCharacter = i;
				}
			}

			// Dropping empty entries makes "0+" split into ["0"], while "1-" also yields just
			// ["1"] and so fails the range check below.
			string[] subsection = amount.Split(amountIndicators, System.StringSplitOptions.RemoveEmptyEntries);
			char indicator = ' ';
			if (foundCharacter >= 0) {
				indicator = amountIndicators[foundCharacter][0];
				if((indicator == '+') && (subsection.Length != 1)) {
	                return "Incorectly formatted amount. This didn't work: " + amount;
				}

				if((indicator == '-') && subsection.Length != 2) {
	                return "Incorectly formatted amount. This didn't work: " + amount;
				}
			}

			// A space inside the amount survives the split, so "1 - 5" gives "1 ", which fails
			// this digits-only check.
			string minStr = subsection[0];
			System.Text.RegularExpressions.Regex numberRegEx = new System.Text.RegularExpressions.Regex(validNumberRegEx);
			if (!numberRegEx.IsMatch(minStr)) {
                return "The amount must be a positive integer. This didn't work: " + minStr;
			}

			string maxStr = minStr;
			if(subsection.Length ==2) {
				maxStr = subsection[1];
        		numberRegEx = new System.Text.RegularExpressions.Regex(validNumberRegEx);
				if (!numberRegEx.IsMatch(maxStr)) {
	                return "The max value must be a positive integer. This didn't work: " + maxStr;
				}
			}

			if (subsection.Length > 2) {
                return "Invalid amount, too many parts. This didn't work: " + amount;
			}

			int min = int.Parse(minStr);
			int max = int.Parse(maxStr);

			// An open-ended amount has no upper bound, so "0+" becomes min 0 and max int.MaxValue.
			if (indicator == '+') {
				max = int.MaxValue;
			}

			// A reversed range such as "9-1" is rejected, while "5" gives min and max both equal
			// to 5.
			if(max < min) {
                return "Max must be greater than min: " + amount;
			}

			// add the rule.
			Constraint newRule = new Constraint();
			newRule.min = min;
			newRule.max = max;
			newRule.label = label.ToLower();
			newRule.line = line;
			newRule.lineNum = lineNum;
        	// The duplicate check runs last, so a repeated label is reported only when the line is
        	// otherwise valid.
        	if (constraints.ContainsKey(newRule.label)) {
				return "Multiple definitions of: " + label + " (It is NOT case sensitive)";
			}

			constraints.Add(newRule.label, newRule);
			labelOptions.Add(label);

			// return null to indiciate NO error.
			return null;
		}
	}
}
