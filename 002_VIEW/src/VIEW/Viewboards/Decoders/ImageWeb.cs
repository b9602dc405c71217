/*
 * Decoder that downloads an image from a url on its first Bind and shows it through its material.
 * The material uses the loading shader until the download ends, then the unlit texture or the
 * error shader. The download runs as a coroutine on a temporary GameObject that is destroyed when
 * it finishes. done becomes true only through Advance.
 */
using System.Collections;
using UnityEngine;
using VIEW.Viewboards.Controls;

namespace VIEW.Viewboards.Decoders {
  public class ImageWeb: IDecoder {
    private Texture2D image;
    private GameObject coroutiner;
    private string url;
    private bool init;

    public ImageWeb(string _url) {
      url = _url;
      material = DecoderUtils.CreateMaterial();
      DecoderUtils.SetupLoadingShader(material);
      material.name = "Streaming Image";
      controls = new ImageControls(this);
    }

    public Material material { get; private set; }

    public AudioClip audio { get { return null; } }

    public bool done { get; private set; }

    public float time { get; private set; }

    public IControls controls { get; private set; }

    private void Initialize() {
      init = true;
      coroutiner = new GameObject();
      // A new GameObject hosts the coroutine because this class is not a MonoBehaviour; the
      // Preserve component starts it.
      var update = coroutiner.AddComponent<Preserve>();
      update.StartCoroutine(StreamImage(url));
    }

    public void Bind() {
      if (!init) {
        Initialize();
      }
    }

    public void Unbind() {
    }

    private IEnumerator StreamImage(string url) {
      WWW www = new WWW(url);
      yield return www;

      if (string.IsNullOrEmpty(www.error)) {
        LoadImage(www);
      }
      else {
        DecoderUtils.SetupErrorShader(material);
        Debug.LogError(www.error);
      }

      Object.Destroy(coroutiner);
    }

    private void LoadImage(WWW www) {
      if (QualitySettings.activeColorSpace != ColorSpace.Linear) {
        image = www.textureNonReadable;
      } else {
        // In linear color space the image is loaded into a new texture of the same size and
        // format, with no mipmaps and the linear flag off.
        var toConvert = www.texture;
        var convert = new Texture2D(toConvert.width, toConvert.height, toConvert.format, false, false);
        www.LoadImageIntoTexture(convert);
        image = convert;
      }

      DecoderUtils.SetupUnlitTexture(material);
      material.mainTexture = image;
    }

    public void Advance() {
      done = true;
    }
  }
}
