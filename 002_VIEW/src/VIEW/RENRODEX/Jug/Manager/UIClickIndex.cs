/*
 * When clicked, calls each of the two callbacks that is set, passing this object's index or string
 * id. Both fire if both are assigned, and neither fires if neither is.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class UIClickIndex : MonoBehaviour {
        public delegate void ClickIndexDelegate( int index );
        public delegate void ClickStringIdDelegate( string id );
        public int index = -1;
        public string stringId = string.Empty;

        public ClickIndexDelegate clickIndexCallback;
        public ClickStringIdDelegate clickStringIdCallback;

        void OnClick(){
            if( clickIndexCallback != null ) {
                clickIndexCallback( index );
            }
            if( clickStringIdCallback != null ) {
                clickStringIdCallback( stringId );
            }
        }
    }
}
