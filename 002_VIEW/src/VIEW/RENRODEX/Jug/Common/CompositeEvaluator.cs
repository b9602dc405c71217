using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Keeps a global worked out from other globals: the key holds the variable's value, which is
    /// worked out again (and the key's listeners told) whenever one of the input keys changes.
    /// </summary>
    public class CompositeEvaluator
    {
        private object key;
        private Globals.CompositeVariable variable;

        public CompositeEvaluator(object key, Globals.CompositeVariable variable, List<object> inputKeys)
        {
            this.key = key;
            this.variable = variable;

            Globals.Instance.Set(key, variable, false);
            foreach (object input in inputKeys)
            {
                Globals.Instance.AddListener(input, new Globals.BlindOnChange(Evaluate), false);
            }
        }

        private void Evaluate()
        {
            Globals.Instance.Set(key, variable, false);
        }
    }
}
