/*
 * Keeps idle GameObjects in one stack per string key so they can be reused. Push files an object
 * under its key, and Pop or the indexer takes back the most recently pushed one. A key is removed
 * as soon as its stack empties, so Contains means at least one object is waiting. Clear destroys
 * every pooled object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ObjectPool
    {
        private Dictionary<string, Stack<GameObject>> pool;

        public ObjectPool()
        {
            pool = new Dictionary<string, Stack<GameObject>>();
        }

        public GameObject this[string id]
        {
            // Reading the indexer pops, so each read removes an object from the pool. It gives
            // null when the key holds none.
            get { return Pop(id); }
            private set { }
        }

        public void Clear()
        {
            foreach (KeyValuePair<string, Stack<GameObject>> kvp in pool)
            {
                while (kvp.Value.Count > 0)
                {
                    Object.Destroy(kvp.Value.Pop());
                }
            }
            pool.Clear();
        }

        public bool Contains(string id)
        {
            return pool.ContainsKey(id);
        }

        public GameObject Pop(string id)
        {
            GameObject obj = null;

            if (pool.ContainsKey(id))
            {
                var stack = pool[id];
                // This cannot hit an empty stack, because empty stacks are removed just below.
                obj = stack.Pop();

                if (stack.Count == 0)
                {
                    pool.Remove(id);
                }
            }

            return obj;
        }

        public void Push(string id, GameObject obj)
        {
            if (!pool.ContainsKey(id))
            {
                var stack = new Stack<GameObject>();
                pool.Add(id, stack);
            }

            var s = pool[id];
            // The same object pushed twice is stored twice.
            s.Push(obj);
        }
    }
}
