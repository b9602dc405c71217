/*
 * Forward cursor over a moment list held by reference; moment is null for an empty list or once
 * Advance passes the last entry, and it stays null.
 */
using System;
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class SequenceCrawler
    {
        int i = 0;

        List<MomentVO> list;

        public SequenceCrawler(List<MomentVO> _list)
        {
            list = _list;
            if(list.Count > 0)
            {
                moment = list[0];
            }
        }

        public MomentVO moment{ get; private set; }

        public void Advance()
        {
            i++;
            if (i < list.Count)
            {
                moment = list [i];
            }
            else
            {
                moment = null;
            }            
        }
    }
}
