using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Base of the sheet's playable items (activities): display keys and icons, and the resource
    /// that unlocks the item. The item is owned once the player holds at least one of that
    /// resource ("progress.resources.UNLOCK"); an item with no unlock resource is always owned.
    /// </summary>
    public class JugItemBaseVO : BaseVO
    {
        public List<string> errors { get; set; }

        /// <summary>
        /// String keys into "sheet.strings", not display text.
        /// </summary>
        public string name { get; set; }
        public string description { get; set; }

        public string iconURL { get; set; }
        public string bwIconURL { get; set; }

        /// <summary>
        /// Id of the resource that unlocks the item; empty when the item is free.
        /// </summary>
        public string unlock { get; set; }

        public bool IsOwned()
        {
            return string.IsNullOrEmpty(unlock) || Globals.Instance.Get<int>("progress.resources." + unlock) > 0;
        }

        /// <summary>
        /// True while the item has an unlock resource the player does not hold yet.
        /// </summary>
        public bool RequiresPurchase()
        {
            return !IsOwned();
        }

        /// <summary>
        /// The item can be bought now: it still needs its unlock resource and the resource model
        /// sells that resource.
        /// </summary>
        public bool IsPurchasableNow()
        {
            if (!RequiresPurchase())
            {
                return false;
            }

            if (ee == null || ee.getResourceModel() == null)
            {
                return true;
            }

            ResourceVO resource = ee.getResourceModel().getResourceByID(unlock);
            return resource != null && resource.purchasables != null && resource.purchasables.Count > 0;
        }
    }
}
