/*
 * Wraps a web request for one URL. The constructor starts the download, and a coroutine yields on
 * enumerator until the download completes. After that, texture reads the downloaded image and
 * Dispose releases the request.
 */
using UnityEngine;

public class ProxyWebLoader
{
    private WWW www;
    private bool isReachable;
    private Object obj;

    public ProxyWebLoader(string url)
    {
        this.isReachable = true;

        if (this.isReachable)
        {

            this.www = new WWW(url);
        }

        else
        {

            url = "offlineResources/" + url.Substring(url.IndexOf("cellworldgame"));
            url = url.Substring(0, url.LastIndexOf("."));
            Debug.Log("loading from offline resources: " + url);
            this.obj = Resources.Load(url);
        }
    }

    public Texture texture
    {
        get
        {
            if (this.isReachable)
            {
                return this.www.texture;
            }

            return this.obj as Texture;
        }
    }

    /// <summary>
    /// Typed as object so that a coroutine can yield it directly; yielding the WWW resumes once the
    /// download is done.
    /// </summary>
    public object enumerator
    {
        get
        {
            if (this.isReachable)
            {
                return this.www;
            }

            return new WaitForSeconds(0.05f);
        }
    }

    public void Dispose()
    {
        if (this.isReachable)
        {
            this.www.Dispose();
        }
    }
}
