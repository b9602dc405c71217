using System.Collections.Generic;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Points a Globals key at a source. When the source names a key that holds a value (say
    /// "sheet.strings.challenge_1.text"), the target takes that value and follows its later
    /// changes; otherwise the source is the literal value itself. A new redirect of the same target
    /// replaces the old one.
    /// </summary>
    public class Redirect
    {
        private static readonly Dictionary<string, Redirect> active = new Dictionary<string, Redirect>();

        private readonly string source;
        private readonly string target;

        public Redirect(string value, string key)
        {
            source = value;
            target = key;

            Redirect previous;
            if (active.TryGetValue(target, out previous))
            {
                previous.Stop();
                active.Remove(target);
            }

            if (source != null && Globals.Instance.Has(source))
            {
                active[target] = this;
                Globals.Instance.AddListener(source, OnSourceChanged, true);
            }
            else
            {
                Globals.Instance.Set(target, source);
            }
        }

        private void OnSourceChanged(object value)
        {
            Globals.Instance.Set(target, value);
        }

        private void Stop()
        {
            Globals.Instance.RemoveListener(source, (Globals.OnChange)OnSourceChanged);
        }
    }
}
