using System;
using System.IO;
using strange.extensions.context.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Loader;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The manifest job, from the program's start: the Loader's manifest comes from env.host (the
    /// content folder, relative to where the player runs: here a folder of the test's), and a
    /// relative download is resolved through it by the DownloadService.
    /// </summary>
    [Collection("Engine")]
    public class ManifestTests : PlayerRun
    {
        private readonly string player = Directory.GetCurrentDirectory();
        private readonly string host;

        public ManifestTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "run"));
            Directory.SetCurrentDirectory(Path.Combine(root, "run"));
            host = Path.Combine(root, "run", "Assets", "StreamingAssets", "content");
        }

        public override void Dispose()
        {
            Directory.SetCurrentDirectory(player);
            base.Dispose();
        }

        /// <summary>The Loader's context, once its scene is loaded.</summary>
        private static MVCSContext Loader()
        {
            Assert.True(RunFor(() => UnityEngine.Object.FindObjectOfType(typeof(LoaderRoot)) != null));
            return (MVCSContext)((LoaderRoot)UnityEngine.Object.FindObjectOfType(typeof(LoaderRoot))).context;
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
            WriteHost(host);
            MVCSContext context = Loader();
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
        /// A newer player on the host suggests an update; a newer major version forces it.
        /// </summary>
        [Fact]
        public void NewerMajorPlayerVersionForcesTheUpdate()
        {
            WriteHost(host);
            File.WriteAllText(Path.Combine(host, "standalone", "version.json"), "{\"manifest\":\"42\",\"player\":\"9.0.0\"}");
            IManifestService manifest = Loader().injectionBinder.GetInstance<IManifestService>();
            Assert.True(RunFor(() => manifest.Ready));
            Assert.True(manifest.SuggestUpdate);
            Assert.True(manifest.ForceUpdate);
        }

        /// <summary>
        /// On resume the game retries a manifest that failed to download (ResumeCommand).
        /// </summary>
        [Fact]
        public void FailedManifestIsReportedAndRetried()
        {
            IManifestService manifest = Loader().injectionBinder.GetInstance<IManifestService>();
            Assert.True(RunFor(() => manifest.ConnectionFailure));
            Assert.False(manifest.Ready);

            WriteHost(host);
            manifest.Retry();
            Assert.True(RunFor(() => manifest.Ready));
            Assert.False(manifest.ConnectionFailure);
        }
    }
}
