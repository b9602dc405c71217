/*
 * Holds string keys for environment settings, each prefixed "env.", such as cache use, platform,
 * product catalog, subscription and store login.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common {
    public class Env {
        public const string UseCache = "env.UseCache";
        public const string play_coming_soon = "env.play_coming_soon";
        public const string platform = "env.platform";
        public const string UseProductCatalog = "env.use_product_catalog";
        public const string UsePseudoSubscription = "env.use_pseudo_subscription";
        public const string UseStoreLogin = "env.use_store_login";
    }
}
