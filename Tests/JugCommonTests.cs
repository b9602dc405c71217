using System;
using System.IO;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using Xunit;

namespace Tests
{
    public class JugTestRoot : ContextView { }

    /// <summary>
    /// The base of every module's context, with the skill-level command bound as the manager
    /// module's context binds it.
    /// </summary>
    public class JugTestContext : JugContext
    {
        public JugTestContext(MonoBehaviour view) : base(view, ContextStartupFlags.MANUAL_LAUNCH) { }

        protected override void mapBindings()
        {
            base.mapBindings();
            commandBinder.Bind("COMMAND_CHANGE_SKILL_LEVEL").To<JugUIChangeSkillLevelCommand>();
        }
    }

    [Collection("Strange")]
    public class JugCommonTests
    {
        // A launch sheet: one free and one locked activity, two skill levels, coins, a hat and the
        // key that unlocks the locked activity, each sold for coins.
        const string Sheet = @"{
            ""activities"": [ { ""id"": ""free_adv"", ""name"": ""free"" }, { ""id"": ""locked_adv"", ""name"": ""locked"", ""unlock"": ""locked_key"" } ],
            ""objectives"": [ { ""id"": ""obj1"", ""@activities"": [ ""free_adv"", ""locked_adv"" ] } ],
            ""skill_level"": [ { ""id"": ""skl_begin"", ""objectives"": ""obj1"", ""root_adventure"": ""free_adv"" },
                               { ""id"": ""skl_mid"", ""objectives"": ""obj1"", ""root_adventure"": ""locked_adv"" } ],
            ""resources"": [ { ""id"": ""coins"", ""display_type"": ""normal"" },
                             { ""id"": ""hat"", ""display_type"": ""hidden"", ""tags"": ""inventory()"" },
                             { ""id"": ""locked_key"", ""display_type"": ""hidden"", ""tags"": ""purchasable(key_pack)"" } ],
            ""purchasables"": [ { ""id"": ""hat_pack"", ""cost"": ""coins-10"", ""reward"": ""hat+1"" },
                                { ""id"": ""key_pack"", ""cost"": ""coins-3"", ""reward"": ""locked_key+1"" } ]
        }";

        readonly JugTestContext context;
        readonly IObjectivesModel objectives;
        readonly IResourceModel resources;

        public JugCommonTests()
        {
            EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "jug-common-tests-" + Guid.NewGuid().ToString("N")));
            Context.firstContext = null;
            JugTestRoot root = new GameObject("jug").AddComponent<JugTestRoot>();
            // The module's UI root, which popups open under.
            new GameObject("ui").AddComponent<UIRoot>().transform.SetParent(root.transform);
            context = new JugTestContext(root);
            root.context = context;

            objectives = context.injectionBinder.GetInstance<IObjectivesModel>();
            resources = context.injectionBinder.GetInstance<IResourceModel>();
            objectives.OverrideJSON(Sheet);
            resources.getResourceByID("coins").currentCount = 15;
            resources.getResourceByID("hat").currentCount = 0;
            resources.getResourceByID("locked_key").currentCount = 0;
            Globals.Instance.Set("progress.QA.unlock_all", false);
        }

        [Fact]
        public void PurchaseSpendsThePriceAndGrantsTheItemAndRefusesWhenThePriceCannotBePaid()
        {
            Assert.True(objectives.ready);
            PurchasableVO hat = resources.purchasables["hat_pack"];

            context.dispatcher.Dispatch("COMMAND_PURCHASE", hat);
            Assert.Equal(5, resources.getResourceValue("coins"));
            Assert.Equal(1, resources.getResourceValue("hat"));
            Assert.True(resources.getResourceByID("hat").isInventory);

            context.dispatcher.Dispatch("COMMAND_PURCHASE", hat);
            Assert.Equal(5, resources.getResourceValue("coins"));
            Assert.Equal(1, resources.getResourceValue("hat"));
        }

        [Fact]
        public void ActivityIsAvailableOnlyOnceItsUnlockIsHeld()
        {
            Assert.Equal(true, objectives.activities["free_adv"].Available());
            ActivityVO locked = objectives.activities["locked_adv"];
            Assert.Equal(false, locked.Available());
            Assert.True(locked.IsPurchasableNow());

            context.dispatcher.Dispatch("COMMAND_PURCHASE", resources.purchasables["key_pack"]);

            Assert.Equal(12, resources.getResourceValue("coins"));
            Assert.Equal(true, locked.Available());
            Assert.True(locked.IsOwned());
        }

        [Fact]
        public void SkillLevelChangeReachesGameConfigModel()
        {
            IGameConfigModel config = context.injectionBinder.GetInstance<IGameConfigModel>();
            string changed = null;
            config.dispatcher.AddListener("SKILL_CHANGED", e => changed = ((SkillLevelVO)e.data).id);

            context.dispatcher.Dispatch("COMMAND_CHANGE_SKILL_LEVEL", objectives.skillLevels[1]);

            Assert.Equal("skl_mid", changed);
            Assert.Equal("skl_mid", config.skillLevel.id);
            Assert.Equal("skl_mid", Globals.Instance.Get<string>("prefs.skillLevel"));
            Assert.Equal("locked_adv", config.NextAdventure("free_adv"));
        }

        /// <summary>
        /// An object pack (a bundle from the content host) is unpacked by its ArtCodeContract ids:
        /// each item's prefab under its id, as spawn_item finds it.
        /// </summary>
        [Fact]
        public void ObjectPackIsUnpackedByItsItemsIds()
        {
            string host = Path.Combine(Application.temporaryCachePath, "host");
            Directory.CreateDirectory(Path.Combine(host, "standalone", "objects"));
            File.WriteAllText(Path.Combine(host, "standalone", "version.json"), "{}");
            File.WriteAllText(Path.Combine(host, "standalone", "manifest.json"), "{\"files\":{}}");
            File.WriteAllText(Path.Combine(host, "standalone", "objects", "fruit.unity3d"),
                "{\"assets\":[\"fruit\"],\"children\":{\"fruit\":{\"Apple\":[\"MeshRenderer\"," +
                "{\"type\":\"VIEW.RENRODEX.ACC.ArtCodeContract\",\"label\":\"item\",\"id\":\"apple\"}]}}}");
            EnvModel env = context.injectionBinder.GetInstance<EnvModel>();
            env.host = new Uri(host).AbsoluteUri;
            env.platform = "standalone";

            IObjectPacksModel packs = context.injectionBinder.GetInstance<IObjectPacksModel>();
            context.dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new[] { "get_object_pack", "objects/fruit.unity3d" });
            Assert.True(Frames.RunFor(() => packs.packs.ContainsKey("fruit")));
            GameObject apple = packs.packs["fruit"]["apple"];
            Assert.Equal("Apple", apple.name);
            Assert.Equal("item", apple.GetComponent<VIEW.RENRODEX.ACC.ArtCodeContract>().label);
        }
    }
}
