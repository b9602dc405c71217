/*
 * Timeline of MomentVO entries added by id, subject id, time and category. It is queried by time
 * window or by nearest time, optionally per id within a maximum delta, and walked through a
 * SequenceCrawler.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Rhythm{
	public interface ISequenceModel{
		void Add(string id, string subjectId, double time, MomentVO.Category category);
		MomentVO Get(double targetTime, double window);
		MomentVO GetNearest(double targetTime, string id, double maxDeltaTime);
		MomentVO Nearest(double targetTime);

		SequenceCrawler GetIterator();

		void Clear();
	}
}
