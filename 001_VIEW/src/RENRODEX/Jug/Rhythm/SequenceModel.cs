using System;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// The round's moments, kept sorted by time. Lookups take a time in seconds into the song.
	/// </summary>
	public class SequenceModel : ISequenceModel
	{
		private readonly List<MomentVO> moments = new List<MomentVO>();

		/// <summary>
		/// Inserts in time order; a moment at the same time as others goes after them.
		/// </summary>
		public void Add(string id, string subjectId, double time, MomentVO.Category category)
		{
			int index = moments.Count;
			while (index > 0 && moments[index - 1].time > time)
			{
				index--;
			}
			moments.Insert(index, new MomentVO(id, subjectId, time, category));
		}

		/// <summary>
		/// The moment nearest to targetTime within half the window on either side (window is the full
		/// width, like the hit window), or null.
		/// </summary>
		public MomentVO Get(double targetTime, double window)
		{
			MomentVO nearest = Nearest(targetTime);
			if (nearest != null && Math.Abs(nearest.time - targetTime) <= window / 2)
			{
				return nearest;
			}
			return null;
		}

		/// <summary>
		/// The moment showing id nearest to targetTime, at most maxDeltaTime away, or null.
		/// </summary>
		public MomentVO GetNearest(double targetTime, string id, double maxDeltaTime)
		{
			MomentVO best = null;
			double bestDelta = double.MaxValue;
			foreach (MomentVO m in moments)
			{
				double delta = Math.Abs(m.time - targetTime);
				if (m.id == id && delta <= maxDeltaTime && delta < bestDelta)
				{
					best = m;
					bestDelta = delta;
				}
			}
			return best;
		}

		/// <summary>
		/// The moment nearest to targetTime (the earlier one on a tie), or null when there are none.
		/// </summary>
		public MomentVO Nearest(double targetTime)
		{
			MomentVO best = null;
			double bestDelta = double.MaxValue;
			foreach (MomentVO m in moments)
			{
				double delta = Math.Abs(m.time - targetTime);
				if (delta < bestDelta)
				{
					best = m;
					bestDelta = delta;
				}
				else if (m.time > targetTime)
				{
					break;
				}
			}
			return best;
		}

		public SequenceCrawler GetIterator()
		{
			return new SequenceCrawler(moments);
		}

		public void Clear()
		{
			moments.Clear();
		}
	}
}
