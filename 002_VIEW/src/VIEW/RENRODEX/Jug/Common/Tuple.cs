/*
 * Minimal immutable tuple types whose items are fixed at construction. The internal constructors
 * mean only this assembly can create them, as ActionExpression does for each parsed statement.
 */
using System;

namespace VIEW.RENRODEX.Jug.Common
{
    public class Tuple<T1>
    {
        public T1 Item1 { get; private set; }
        internal Tuple(T1 first)
        {
            Item1 = first;
        }
    }

    public class Tuple<T1, T2, T3, T4, T5>
    {
        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
        public T3 Item3 { get; private set; }
        public T4 Item4 { get; private set; }
        public T5 Item5 { get; private set; }

        internal Tuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth)
        {
            Item1 = first;
            Item2 = second;
            Item3 = third;
            Item4 = fourth;
            Item5 = fifth;
        }
    }
}
