/*
 * Public-field data classes for manifest entries and version records; they hold values and carry
 * no behavior.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
	public class ManifestEntryJSON
	{
		public string file;
		public string folder;
		public Dictionary<string, string> files;
	}

	public class ManifestVersionJSON
	{
		public string manifest;
		public string player;
		public string file;
	}
}
