/*
 * Reads the build version, date and commit strings from text resources once injection is done, and
 * exposes the version either plain or, once flagged out of date, with a red color prefix. Calling
 * VersionOutOfDate sets that flag and dispatches a change event so listeners can re-read
 * ColoredVersion.
 */
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;


namespace VIEW.RENRODEX.Common
{
    public class VersionEvents
    {
        public const string COLOR_CHANGED = "COLOR_CHANGED";
    }

    
	public class VersionService : IVersionService
	{
        [Inject]
        public IEventDispatcher dispatcher { get; set; }
		public string Version { get; set; }
		public string Date { get; set; }
        public string Commit { get; set; }
        public string DataVersion { get; set; }
        bool outOfDate = false;

        public string ColoredVersion
        {
            get
            {
                if (outOfDate)
                {
                    // The flag is never cleared in this class, so once set the version stays red.
                    return "[FF0000]" + Version;
                }
                else
                {
                    return Version;
                }
            }
        }

        [PostConstruct]
        public void PostConstruct()
        {
			// Each value becomes "missing" if its resource cannot be loaded.
			Version = GetFileContents("Version/g_version");
			Date = GetFileContents("Version/g_date");
            Commit = GetFileContents("Version/g_commit");
        }

		string GetFileContents(string filename)
		{
			var ta = Resources.Load(filename) as TextAsset;
			if (ta != null)
			{
				var version = ta.text;
				// Trim drops surrounding whitespace, such as a trailing newline in the text file.
				return version.Trim();
			}
			Debug.LogError("Could not find resource: " + filename);
			return "missing";
		}
        public void VersionOutOfDate()
        {
            outOfDate = true;
            // The flag is set before dispatching, so listeners that read ColoredVersion already
            // get the red version.
            dispatcher.Dispatch(VersionEvents.COLOR_CHANGED);
        }
    }

	
}
