using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common.Progress
{
    /// <summary>
    /// QA switches kept across restarts: "progress.QA.unlock_all" makes every activity available.
    /// Progress is a namespace here (it also holds Progress.Tutorials), so the keys are persisted
    /// by name when the object is made rather than derived from fields.
    /// </summary>
    public class QA
    {
        public const string UNLOCK_ALL = "progress.QA.unlock_all";

        public QA()
        {
            PersistenceShim.Instance.Persist(UNLOCK_ALL, false, false);
        }
    }
}
