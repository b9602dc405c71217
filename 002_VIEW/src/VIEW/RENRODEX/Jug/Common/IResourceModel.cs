/*
 * Extends IBaseModel with resource and progression lists, purchasable and hard-price maps, lookups
 * by id, creation, changes by delta, value reads, and a RecharginResource energy member.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IResourceModel : IBaseModel
    {
        List<ResourceVO> resources { get; set; }
        List<ProgressionVO> progressions { get; set; }
        Dictionary<string, PurchasableVO> purchasables { get; }
        Dictionary<string, HardPriceVO> hardPrices { get; }
        ResourceVO hard { get; set; }
        ProgressionVO getProgressionByID(string id);
        ResourceVO getResourceByID(string id);
        bool createResource(ResourceVO vo);
        /// <summary>
        /// modifyResource returns a bool and takes a signed int delta, with testOnly defaulting to
        /// false.
        /// </summary>
        bool modifyResource(string resourceID, int delta, bool testOnly = false);
        int getResourceValue(string resourceID);
        RecharginResource Energy { get; set; }
    }
}
