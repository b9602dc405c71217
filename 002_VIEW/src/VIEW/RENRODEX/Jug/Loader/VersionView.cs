/*
 * Holds three NGUI labels for the version, date and commit text. Each setter writes its text, with
 * an empty string for null or empty input, then activates or deactivates that label's GameObject
 * according to the show flag. init checks the label references in order and logs an error for the
 * first missing one only, returning at that point.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class VersionView : View
    {
        public UILabel label_version;
        public UILabel label_commit;
        public UILabel label_date;

        public void init()
        {
            if (label_version == null)
            {
                Debug.LogError("Must provide a label reference to " + GetType());
                return;
            }

            if (label_date == null)
            {
                Debug.LogError("Must provide a label reference to " + GetType());
                return;
            }

            if (label_commit == null)
            {
                Debug.LogError("Must provide a label reference to " + GetType());
                return;
            }
        }

        public void SetVersion(string text, bool show)
        {
            // Null and empty input both end as empty text, so the label never keeps an earlier
            // value.
            if (!string.IsNullOrEmpty(text))
            {
                label_version.text = text;
            }
            else
            {
                label_version.text = string.Empty;
            }

            // Visibility is set independently of the text, so a label can be shown with empty text
            // or hidden while holding text.
            label_version.gameObject.SetActive(show);
        }

        public void SetDate(string text, bool show)
        {
            if (!string.IsNullOrEmpty(text))
            {
                label_date.text = text;
            }
            else
            {
                label_date.text = string.Empty;
            }

            label_date.gameObject.SetActive(show);
        }

        public void SetCommit(string text, bool show)
        {
            if (!string.IsNullOrEmpty(text))
            {
                label_commit.text = text;
            }
            else
            {
                label_commit.text = string.Empty;
            }

            label_commit.gameObject.SetActive(show);
        }
    }
}
