using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The manifest job: the manifest comes from env.host (a file:// folder here), and a relative
    /// download is resolved through it by the DownloadService, as the game's services are bound
    /// by RENRODEXContext.
    /// </summary>
    [Collection("Engine")]
    public class ManifestTests : IDisposable
    {
        private readonly string root;

        public ManifestTests()
        {
            root = Path.Combine(Path.GetTempPath(), "manifest-tests-" + Guid.NewGuid().ToString("N"));
            EngineLoop.Reset(Path.Combine(root, "data"));
            Context.firstContext = null;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Context.firstContext = null;
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The game's base context; the analytics SDKs are not under test, so every analytics
        /// name gets the tree's own no-op service.
        /// </summary>
        private class LoaderTestContext : RENRODEXContext
        {
            public LoaderTestContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                foreach (AnalyticsServiceType type in Enum.GetValues(typeof(AnalyticsServiceType)))
                {
                    injectionBinder.Bind<IAnalyticsService>().To<UnityAnalyticsService>().ToName(type).ToSingleton().CrossContext();
                }
                base.mapBindings();
            }
        }


        /// <summary>
        /// The Loader scene's context view, with the UI root that popups hang under, and the
        /// environment pointed at the given folder.
        /// </summary>
        private static LoaderTestContext StartLoader(string host)
        {
            GameObject loader = new GameObject("Loader");
            ContextView view = loader.AddComponent<ContextView>();
            new GameObject("UI Root").AddComponent<UIRoot>().transform.parent = loader.transform;
            LoaderTestContext context = new LoaderTestContext(view);
            context.injectionBinder.GetInstance<IVCTModel>().root = view;
            EnvModel env = context.injectionBinder.GetInstance<EnvModel>();
            env.host = new Uri(host).AbsoluteUri;
            env.platform = "standalone";
            return context;
        }

        private static void WriteHost(string host)
        {
            Directory.CreateDirectory(Path.Combine(host, "standalone"));
            Directory.CreateDirectory(Path.Combine(host, "files"));
            File.WriteAllText(Path.Combine(host, "standalone", "version.json"), "{\"manifest\":\"42\",\"file\":\"manifest.json\"}");
            File.WriteAllText(Path.Combine(host, "standalone", "manifest.json"),
                "{\"folder\":\"files\",\"files\":{\"/standalone/config/strings\":\"c0ffee\"}}");
            // Only the checksummed copy exists, so a download succeeds only through the manifest.
            File.WriteAllText(Path.Combine(host, "files", "c0ffee"), "{\"page\":[]}");
        }

        [Fact]
        public void RelativeDownloadIsResolvedThroughTheManifestFromEnvHost()
        {
            string host = Path.Combine(root, "host");
            WriteHost(host);

            LoaderTestContext context = StartLoader(host);
            IManifestService manifest = context.injectionBinder.GetInstance<IManifestService>();
            Assert.True(RunFor(() => manifest.Ready));
            Assert.False(manifest.ConnectionFailure);
            Assert.Equal("/files/c0ffee", manifest.Get("/standalone/config/strings"));

            IDownloadService downloads = context.injectionBinder.GetInstance<IDownloadService>();
            DownloadVO result = null;
            downloads.RequestRelativePath("config/strings", vo => result = vo);
            Assert.True(RunFor(() => result != null));
            Assert.Equal("config/strings", result.url);
            Assert.Equal("{\"page\":[]}", result.www.text);

            // The second time it is read back from the cache (a file:/// URL), the host's copy gone.
            File.Delete(Path.Combine(host, "files", "c0ffee"));
            result = null;
            downloads.RequestRelativePath("config/strings", vo => result = vo);
            Assert.True(RunFor(() => result != null));
            Assert.Equal("{\"page\":[]}", result.www.text);
        }

        /// <summary>
        /// On resume the game retries a manifest that failed to download (ResumeCommand).
        /// </summary>
        [Fact]
        public void FailedManifestIsReportedAndRetried()
        {
            string host = Path.Combine(root, "host");
            IManifestService manifest = StartLoader(host).injectionBinder.GetInstance<IManifestService>();
            Assert.True(RunFor(() => manifest.ConnectionFailure));
            Assert.False(manifest.Ready);

            WriteHost(host);
            manifest.Retry();
            Assert.True(RunFor(() => manifest.Ready));
            Assert.False(manifest.ConnectionFailure);
        }
    }
}
