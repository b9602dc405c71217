/*
 * A key/value configuration entry read from JSON, which can also be built in code. ID creates and
 * stores an entry, and every Value call sets the value and stores the entry again so the model's
 * configs list stays current.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv{
    public class ConfigDataVO : BaseVO, ITestConfigDataVO {

        [JsonProperty(PropertyName = "value")]
        public string value { get; set; }



        public ConfigDataVO() {}


        public override string ToString(){
            return "[ConfigData id=" + id + ", value = " + value + "]";
        }
        
        public static ITestConfigDataVO ID(string id) {
            return (new ConfigDataVO())._ID(id);
        }

        ITestConfigDataVO _ID(string id) {
            this.id = id;
            return store(this);
        }

        public ITestConfigDataVO Value(string val) {
            value = val;
            return store(this);
        }

        /// <summary>
        /// The bool and int overloads store the text of the value; for example true is stored as
        /// "True".
        /// </summary>
        public ITestConfigDataVO Value(bool val) {
            return Value(val.ToString());
        }

        public ITestConfigDataVO Value(int val) {
            return Value(val.ToString());
        }
    }
}
