/*
 * Tracks how many of each powerup the player holds, the start times and lengths of the all-correct
 * and immortality effects, and whether powerups are enabled. Stock changes and the immortality and
 * enable setters each dispatch a PowerupEvent, with the powerup or new value as payload. The
 * dispatcher must be injected before any of these are used.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class PowerupModel : IPowerupModel
    {
        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        private Dictionary<Powerup, int> stock = new Dictionary<Powerup, int>();

        public PowerupModel()
        {
            // This writes the backing field, not the property, because the property dispatches and
            // the dispatcher is not injected yet in the constructor. NegativeInfinity lies before
            // any clock time.
            _immortalTime = double.NegativeInfinity;
            allCorrectTime = double.NegativeInfinity;
            allCorrectLength = 10;
            immortalLength = 10;
        }

        public void Set(Powerup powerup, int count)
        {
            if (!stock.ContainsKey(powerup))
            {
                stock.Add(powerup, count);
            }
            stock[powerup] = count;

            dispatcher.Dispatch(PowerupEvent.POWERUP_COUNT_CHANGED, powerup);
        }

        public int Count(Powerup powerup)
        {
            if (!stock.ContainsKey(powerup))
                return 0;
            return stock[powerup];
        }

        public void Use(Powerup powerup)
        {
            if (!stock.ContainsKey(powerup))
            {
                stock.Add(powerup, 0);
            }

            // A powerup never seen is added at 0, and the count is floored at 0. Using an empty
            // powerup therefore still dispatches POWERUP_COUNT_CHANGED, with the count left at 0.
            int count = stock[powerup] - 1;
            if (count < 0)
                count = 0;

            stock[powerup] = count;

            dispatcher.Dispatch(PowerupEvent.POWERUP_COUNT_CHANGED, powerup);
        }

        #region IPowerupModel Members

        public double allCorrectTime { get; set; }

        private double _immortalTime;
        public double immortalTime
        {
            get { return _immortalTime; }
            set
            {
                _immortalTime = value;
                dispatcher.Dispatch(PowerupEvent.IMMORTAL_TIME_CHANGED, _immortalTime);
            }
        }

        private bool _enablePowerups;
        public bool enablePowerups
        {
            get { return _enablePowerups; }
            set
            {
                _enablePowerups = value;
                dispatcher.Dispatch(PowerupEvent.POWERUP_ENABLED_CHANGED, _enablePowerups);
            }
        }

        public int allCorrectLength { get; set; }

        public float immortalLength { get; set; }

        #endregion
    }
}
