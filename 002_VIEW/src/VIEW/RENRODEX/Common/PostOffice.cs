using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Holds script lines for a module that may not be running yet ("map:map_advance true a1"
    /// typed in a shell posts "map_advance true a1" to "map"). The module calls Process when it
    /// can act on them, and they run in the order posted.
    /// </summary>
    public class PostOffice
    {
        private static PostOffice instance;

        public static PostOffice Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PostOffice();
                }
                return instance;
            }
        }

        private readonly Dictionary<string, List<string>> boxes = new Dictionary<string, List<string>>();

        public void Post(string address, string message)
        {
            List<string> box;
            if (!boxes.TryGetValue(address, out box))
            {
                box = new List<string>();
                boxes[address] = box;
            }
            box.Add(message);
        }

        /// <summary>
        /// Runs everything posted to the address, one line after the other in a new shell, and
        /// empties the box.
        /// </summary>
        public void Process(string address)
        {
            List<string> box;
            if (!boxes.TryGetValue(address, out box) || box.Count == 0)
            {
                return;
            }
            boxes.Remove(address);
            new Shell().Queue(box);
        }
    }
}
