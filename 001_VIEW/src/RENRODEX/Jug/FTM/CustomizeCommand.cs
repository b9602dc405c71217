/*
 * Marks the runtime as enterprise. When a partner is set in preferences, it loads that partner's
 * logo, loading-screen image and label text into globals. Each asset is read from a per-partner
 * folder under the persistent data path when that file exists. Otherwise it is fetched from the
 * partner host and then written to that folder. The three loads run one after another in a
 * coroutine, and the command is held with Retain until the last one has been handled.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	using System.Collections;
	using UnityEngine;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Model;
	using VIEW.RENRODEX.Jug.Common;
	using strange.extensions.command.impl;

	public class CustomizeCommand : ShellCommand
	{
		private DownloadService downloadService;

		private string logoUrl;
		private string logoLocal;
		private string stringUrl;
		private string stringLocal;
		private string loadingUrl;
		private string loadingLocal;

		[Inject]
		public ILoadingService loadingService { get; set; }

		public CustomizeCommand()
		{
		}

		public override void ShellExec(string[] args)
		{
			Globals.Instance.Set("runtime.is_enterprise", "true");
			string whitelabel = Globals.Instance.Get<string>("prefs.verification.partner");
			
			// With no partner set there is nothing to fetch. The enterprise flag above is still
			// set, and the command ends at once without Retain.
			if (whitelabel.Length == 0)
			{
				return;
			}

			this.Retain();

			// Local paths mirror the remote ones. For partner p, the logo comes from partnerHost +
			// p + "/logo.png" and is cached at persistentDataPath + "/partners/" + p +
			// "/logo.png".
			string prefix = Application.persistentDataPath + "/partners/";
			this.logoUrl = EnvModel.instance.partnerHost + whitelabel + "/logo.png";
			this.logoLocal = prefix + whitelabel + "/logo.png";

			this.loadingUrl = EnvModel.instance.partnerHost + whitelabel + "/loading.jpg";
			this.loadingLocal = prefix + whitelabel + "/loading.jpg";

			this.stringUrl = EnvModel.instance.partnerHost + whitelabel + "/label.txt";
			this.stringLocal = prefix + whitelabel + "/label.txt";


			UnityCallbacks.Instance.StartCoroutine(GetStuffs());
		}


		private IEnumerator GetStuffs()
		{
			WWW www;
			Storage storage = Storage.Instance;

			// A cached file is loaded through Storage as a WWW, so the same error and byte
			// handling below serves both the cached file and the download.
			if (storage.FileExists(this.logoLocal))
			{
				www = storage.LoadWWW(this.logoLocal);
			}
			else
			{
				www = new WWW(this.logoUrl);
			}
			// Yielding the WWW resumes the coroutine once the load has completed.
			yield return www;
			try
			{
				if (www.error != null)
				{
					throw new System.Exception(www.error);
				}
				Texture2D img = null;
				// The 0x0 size is only a placeholder. LoadImage resizes the texture to the decoded
				// image and returns false for bytes it cannot decode.
				img = new Texture2D(0, 0, TextureFormat.ARGB32, false);
				if (!img.LoadImage(www.bytes))
				{
					throw new System.Exception("Not an image: " + www.url);
				}
				Globals.Instance.Set("runtime.partner.logo", img);

				// Only a fresh download is written to disk. A file that already existed locally is
				// not written again.
				if (!storage.FileExists(this.logoLocal) && www.error == null)
				{
					storage.Store(this.logoLocal, www.bytes);
				}
			}
			catch
			{
				Debug.LogError("Could not download logo");
			}

			if (storage.FileExists(this.loadingLocal))
			{
				www = storage.LoadWWW(this.loadingLocal);
			}
			else
			{
				www = new WWW(this.loadingUrl);
			}

			yield return www;
			try
			{
				if (www.error != null)
				{
					throw new System.Exception(www.error);
				}
				Texture2D img = null;
				img = new Texture2D(0, 0, TextureFormat.ARGB32, false);
				if (!img.LoadImage(www.bytes))
				{
					throw new System.Exception("Not an image: " + www.url);
				}
				// The loading image becomes both the current and the default background of the
				// loading service, and it is also published in globals.
				this.loadingService.background = img;
				this.loadingService.defaultBackground = img;
				Globals.Instance.Set("runtime.partner.loading", img);
				if (!storage.FileExists(this.loadingLocal) && www.error == null)
				{
					storage.Store(this.loadingLocal, www.bytes);
				}
			}
			catch
			{
				Debug.LogError("Could not download loading screen");
			}

			if (storage.FileExists(this.stringLocal))
			{
				www = storage.LoadWWW(this.stringLocal);
			}
			else
			{
				www = new WWW(this.stringUrl);
			}

			yield return www;

			try
			{
				// Each file's failure is caught alone so the next one is still tried.
				if (www.error != null)
				{
					throw new System.Exception(www.error);
				}
				// The label is stored in globals as plain text, with no parsing.
				Globals.Instance.Set("runtime.partner.label", www.text);

				if (!storage.FileExists(this.stringLocal) && www.error == null)
				{
					storage.Store(this.stringLocal, www.bytes);
				}
			}
			catch
			{
				Debug.LogError("Could not download logo");
			}

			// Release runs after all three loads whatever their outcome, because each failure is
			// caught and logged.
			this.Release();
		}
	}
}
