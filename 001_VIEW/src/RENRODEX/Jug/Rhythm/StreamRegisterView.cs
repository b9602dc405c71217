/*
 * Holds an id and the start, target and end transforms that StreamRegisterMediator reads to
 * register a stream.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class StreamRegisterView : View
    {
        public Transform start;
        public Transform target;
        public Transform end;
        public string id;

        public void init()
        {
            // do nothing
        }
    }
}
