namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// A saved number or flag belonging to a value object. Its save key is the object's id behind
    /// the state prefix (the activity mode, e.g. "NORMAL" plus the activity id), so the same goal
    /// keeps separate progress in each mode. The value is read from and written to
    /// PersistenceModel.main each time.
    /// </summary>
    public class Scalar
    {
        public string id;

        public string statePrefix;

        public string GetPersistenceId()
        {
            return string.IsNullOrEmpty(statePrefix) ? id : statePrefix + "." + id;
        }

        public int value
        {
            get { return PersistenceModel.main.getInt(GetPersistenceId()); }
            set { PersistenceModel.main.setInt(GetPersistenceId(), value); }
        }

        public bool boolValue
        {
            get { return PersistenceModel.main.getBool(GetPersistenceId()); }
            set { PersistenceModel.main.setBool(GetPersistenceId(), value); }
        }
    }
}
