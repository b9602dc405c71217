using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    public interface IPopupFactoryService
    {
        /**
         * Registers a prefab to the given string name.
         */
        void RegisterPrefab(string name, GameObject prefab);

        /// <summary>
        /// Unlike RegisterPrefab, this takes only a name and no prefab.
        /// </summary>
        void RegisterResource(string name);

        GameObject createAndAddPopup(string popupName, object parameters = null, bool reportScreen=true);
    }
}
