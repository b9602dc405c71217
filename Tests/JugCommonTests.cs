/*
 * Checks two jobs of the Map scene's context against a small launch sheet: buying a purchasable,
 * and downloading and unpacking an object pack from a local content host. xUnit builds a new
 * instance for each test, so the constructor reloads the scene, replaces the sheet and resets the
 * three counts before every test. Commands go through the context's dispatcher, and downloads
 * finish across frames, so the pack test pumps the engine with Frames.RunFor until its condition
 * holds.
 */
using System;
using System.IO;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs classes of the same collection one after another, so these scene-loading tests
    /// never overlap other classes marked Engine.
    /// </summary>
    [Collection("Engine")]
    public class JugCommonTests : IDisposable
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

        readonly JugContext context;
        readonly IObjectivesModel objectives;
        readonly IResourceModel resources;

        public JugCommonTests()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each test its own temporary
            // folder.
            Fixture.Fresh(Path.Combine(Path.GetTempPath(), "jug-common-tests-" + Guid.NewGuid().ToString("N")));
            // The module (a JugContext) these commands run in: the Map scene, as the player builds it.
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            EngineLoop.LoadScene("Map");
            context = (JugContext)((VIEW.RENRODEX.Jug.Map.MapRoot)UnityEngine.Object.FindObjectOfType(typeof(VIEW.RENRODEX.Jug.Map.MapRoot))).context;

            objectives = context.injectionBinder.GetInstance<IObjectivesModel>();
            resources = context.injectionBinder.GetInstance<IResourceModel>();
            // The counts are set after the sheet is read: 15 coins pay for one hat_pack (10) but
            // not for a second.
            objectives.OverrideJSON(Sheet);
            resources.getResourceByID("coins").currentCount = 15;
            resources.getResourceByID("hat").currentCount = 0;
            resources.getResourceByID("locked_key").currentCount = 0;
        }

        public void Dispose()
        {
            Fixture.End();
        }

        [Fact]
        public void PurchaseSpendsThePriceAndGrantsTheItemAndRefusesWhenThePriceCannotBePaid()
        {
            Assert.True(objectives.ready);
            PurchasableVO hat = resources.purchasables["hat_pack"];

            // Trace: hat_pack costs coins-10 and rewards hat+1, so 15 coins become 5 and the hat
            // goes from 0 to 1; the hat's sheet entry carries the inventory() tag.
            context.dispatcher.Dispatch("COMMAND_PURCHASE", hat);
            Assert.Equal(5, resources.getResourceValue("coins"));
            Assert.Equal(1, resources.getResourceValue("hat"));
            Assert.True(resources.getResourceByID("hat").isInventory);

            // With 5 coins the 10-coin price cannot be paid, so the second dispatch must leave
            // both counts unchanged.
            context.dispatcher.Dispatch("COMMAND_PURCHASE", hat);
            Assert.Equal(5, resources.getResourceValue("coins"));
            Assert.Equal(1, resources.getResourceValue("hat"));
        }

        /// <summary>
        /// An object pack (a bundle from the content host) is unpacked by its ArtCodeContract ids:
        /// each item's prefab under its id, as spawn_item finds it.
        /// </summary>
        [Fact]
        public void ObjectPackIsUnpackedByItsItemsIds()
        {
            // The host folder mirrors the layout a download reads: a platform folder with
            // version.json, a manifest listing no files, and the pack under objects.
            string host = Path.Combine(Application.temporaryCachePath, "host");
            Directory.CreateDirectory(Path.Combine(host, "standalone", "objects"));
            File.WriteAllText(Path.Combine(host, "standalone", "version.json"), "{}");
            File.WriteAllText(Path.Combine(host, "standalone", "manifest.json"), "{\"files\":{}}");
            File.WriteAllText(Path.Combine(host, "standalone", "objects", "fruit.unity3d"), "not a bundle");
            EnvModel env = context.injectionBinder.GetInstance<EnvModel>();
            // AbsoluteUri turns the folder path into a file URI, so downloads read from the local
            // disk.
            env.host = new Uri(host).AbsoluteUri;
            env.platform = "standalone";

            // A download that is no bundle stores no pack, so a later request loads the pack.
            IObjectPacksModel packs = context.injectionBinder.GetInstance<IObjectPacksModel>();
            int downloaded = 0;
            // Counting the finished-downloads event gives the failed unpack something to wait on.
            context.dispatcher.AddListener("OBJECT_PACKS_DOWNLOADED", () => downloaded++);
            context.dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new[] { "get_object_pack", "objects/fruit.unity3d" });
            Assert.True(Frames.RunFor(() => downloaded == 1));
            Assert.False(packs.packs.ContainsKey("fruit"));

            // The same path now holds a JSON description of one asset, fruit, whose child Apple
            // has an ArtCodeContract labelled item with id apple; the second request runs frames
            // until a pack named fruit is stored.
            File.WriteAllText(Path.Combine(host, "standalone", "objects", "fruit.unity3d"),
                "{\"assets\":[\"fruit\"],\"children\":{\"fruit\":{\"Apple\":[\"MeshRenderer\"," +
                "{\"type\":\"VIEW.RENRODEX.ACC.ArtCodeContract\",\"label\":\"item\",\"id\":\"apple\"}]}}}");
            context.dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new[] { "get_object_pack", "objects/fruit.unity3d" });
            Assert.True(Frames.RunFor(() => packs.packs.ContainsKey("fruit")));
            // Packs are indexed by pack name and then by contract id, and the stored object keeps
            // its child's name.
            GameObject apple = packs.packs["fruit"]["apple"];
            Assert.Equal("Apple", apple.name);
            Assert.Equal("item", apple.GetComponent<VIEW.RENRODEX.ACC.ArtCodeContract>().label);
        }
    }
}
