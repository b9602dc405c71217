/*
 * Keeps an adventure actor's data and saves and restores its per-adventure state. ActorVO holds
 * data read from JSON plus the GameObjects bound to it at runtime. Its SaveState clears the old
 * record and then writes through a cached ActorSaveState. ActorSaveState stores each value in
 * PersistenceModel.main under keys built from the adventure id and the actor id. Position and
 * rotation go in one comma-separated string of seven floats. ActorVO's builder methods each set
 * one value and return an ITestActorVO, so they can be chained.
 */
using Newtonsoft.Json;
using System.Globalization;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ActorSaveState
    {
        /// <summary>
        /// Base key is advId and actor id joined by an underscore, e.g. "a1" and "bob" give
        /// "a1_bob". Every persisted value of this actor uses it, alone or with a suffix such as
        /// "_follow".
        /// </summary>
        private string id;
        /// <summary>
        /// Set by restoreState. They keep the caller's values unless a stored record replaces them.
        /// </summary>
        public Vector3 pos;
        public Quaternion quat;
        public bool hasData;

        public ActorSaveState(string advId, string actorid)
        {
            this.id = advId + "_" + actorid;
        }

        public string followTarget
        {
            get
            {
                return VIEW.RENRODEX.Common.PersistenceModel.main.getString(this.id + "_follow");
            }
            set
            {
                VIEW.RENRODEX.Common.PersistenceModel.main.setString(this.id + "_follow", value);
            }
        }

        public bool hasModifiedPosition
        {
            get
            {
                return VIEW.RENRODEX.Common.PersistenceModel.main.getBool(this.id + "_pos");
            }
            set
            {
                VIEW.RENRODEX.Common.PersistenceModel.main.setBool(this.id + "_pos", value);
                // Clearing the flag also blanks the stored position string under the base key.
                if (!value)
                {
                    VIEW.RENRODEX.Common.PersistenceModel.main.setString(id, string.Empty);
                }
            }
        }

        public bool hasFollowTarget
        {
            get
            {
                return VIEW.RENRODEX.Common.PersistenceModel.main.getBool(this.id + "_has_follow");
            }
            set
            {
                VIEW.RENRODEX.Common.PersistenceModel.main.setBool(this.id + "_has_follow", value);
            }
        }

        public void saveState(Vector3 pos, Quaternion quat)
        {
            this.hasModifiedPosition = true;
            // Invariant culture keeps a dot as the decimal separator. In a locale that writes 1.5
            // as "1,5", the comma would clash with the field delimiter.
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Fields go in the order position x,y,z, then rotation x,y,z,w. Position (1,2,3) with
            // the identity rotation becomes "1,2,3,0,0,0,1".
            VIEW.RENRODEX.Common.PersistenceModel.main.setString(this.id, string.Join(",", new string[] { pos.x.ToString(ci), pos.y.ToString(ci), pos.z.ToString(ci), quat.x.ToString(ci), quat.y.ToString(ci), quat.z.ToString(ci), quat.w.ToString(ci) })); ;
        }

        public void restoreState(Vector3 p, Quaternion q)
        {
            // Start from the caller's values so they remain when no record exists for the base
            // key.
            this.pos = p;
            this.quat = q;

            if (!VIEW.RENRODEX.Common.PersistenceModel.main.hasValue(this.id))
            {
                return;
            }
            string valueString = VIEW.RENRODEX.Common.PersistenceModel.main.getString(this.id);
            string[] values = valueString.Split(",".ToCharArray());
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Values are read back in saveState's order: indexes 0 to 2 are position and 3 to 6
            // are rotation.
            pos.x = float.Parse(values[0], ci);
            pos.y = float.Parse(values[1], ci);
            pos.z = float.Parse(values[2], ci);
            quat.x = float.Parse(values[3], ci);
            quat.y = float.Parse(values[4], ci);
            quat.z = float.Parse(values[5], ci);
            quat.w = float.Parse(values[6], ci);
        }

        public void Clear()
        {
            this.hasModifiedPosition = false;
            VIEW.RENRODEX.Common.PersistenceModel.main.setString(id, string.Empty);
            VIEW.RENRODEX.Common.PersistenceModel.main.setString(this.id + "_follow", string.Empty);
            VIEW.RENRODEX.Common.PersistenceModel.main.setBool(this.id + "_has_follow", false);
        }
    }

    public class ActorEvents
    {
        public static string GENDER_CHANGED = "GENDER_CHANGED";
        public static string FOLLOW_CHANGED = "FOLLOW_CHANGED";
        public static string NAV_CHANGED = "NAV_CHANGED";
        public static string MOVE_CHANGED = "MOVE_CHANGED";
        public static string ENGAGED_CHANGED = "ENGAGED_CHANGED";
    }

    public class ActorVO : BaseVO, ITestActorVO
    {
        public string position { get; set; }
        public string currentPosition { get; set; }
        public string name { get; set; }
        public string gender { get; set; }
        public ActorVO leader { get; set; }
        public bool follow { get; set; }
        public bool navigate { get; set; }

        public bool moveTo { get; set; }

        public Vector3 moveTarget { get; set; }
        public bool engaged { get; set; }
        public bool teleportDuringEngage { get; set; }

        public float runDistance { get; set; }

        public float maxSpeed { get; set; }
        public bool save3DPosition { get; set; }

        public bool isMale
        {
            get
            {
                string g = gender.ToLower();
                return g == "m" || g == "male";
            }
        }
        [JsonProperty(PropertyName = "appearance")]
        public string appearance { get; set; }
        [JsonProperty(PropertyName = "appearance_alternative")]
        public string appearanceAlternative { get; set; }

        public GameObject gameObject { get; set; }
        public GameObject maleObject { get; set; }
        public GameObject femaleObject { get; set; }

        ActorSaveState _state;

        /// <summary>
        /// Created on the first call and then cached, so the advId of that first call fixes the
        /// keys for every later call on this instance.
        /// </summary>
        public ActorSaveState state(string advId)
        {
            if (this._state == null)
            {
                this._state = new ActorSaveState(advId, this.id);
            }
            return this._state;
        }

        /// <summary>
        /// currentPosition starts equal to the configured position. SaveState compares the two to
        /// decide whether to store the 3D position.
        /// </summary>
        public override void ResolveData()
        {
            currentPosition = position;
        }
        public override string ToString()
        {
            return "[Actor id=" + id + "]";
        }

        public void SaveState(string advId)
        {
            // Wiping first means no position or follow data from an earlier save survives when
            // this save writes less.
            ClearState(advId);
            var state = this.state(advId);
            if (save3DPosition || position!=currentPosition)
            {
                // The stored rotation keeps the object's facing and puts its up as close as
                // possible to the direction opposite gravity.
                state.saveState(gameObject.transform.position, Quaternion.LookRotation(gameObject.transform.forward,-Physics.gravity));
            }
            // The leader's id is stored only when the actor is following and has a leader.
            if (this.follow && this.leader != null)
            {
                state.followTarget = this.leader.id;
                state.hasFollowTarget = true;
            }
        }

        public void ClearState(string advId)
        {
            var state = this.state(advId);
            state.Clear();
        }

        public static ITestActorVO ID(string id)
        {
            return new ActorVO()._ID(id);
        }

        /// <summary>
        /// Each builder sets one value and returns store&lt;ActorVO&gt; of this object, allowing
        /// chains such as ActorVO.ID(x).Name(y).
        /// </summary>
        ITestActorVO _ID(string id)
        {
            this.id = id;
            return this.store<ActorVO>(this);
        }

        public ITestActorVO Position(string val)
        {
            this.position = val;
            return this.store<ActorVO>(this);
        }


        public ITestActorVO Name(string val)
        {
            this.name = val;
            return this.store<ActorVO>(this);
        }


        public ITestActorVO Gender(string val)
        {
            this.gender = val;
            return this.store<ActorVO>(this);
        }

        public ITestActorVO Appearance(string val)
        {
            this.appearance = val;
            return this.store<ActorVO>(this);
        }

        public ITestActorVO AppearanceAlternative(string val)
        {
            this.appearanceAlternative = val;
            return this.store<ActorVO>(this);
        }
    }
}
