/*
 * Builds decoders and caches them in ContentGuide by name, so asking again for an existing name
 * returns the cached decoder even if the url or movie differs. GetDefaultDecoderWeb chooses the
 * decoder kind from the url's file extension.
 */
using UnityEngine;
using VIEW.Viewboards.Decoders;
using System.IO;

namespace VIEW.Viewboards {

  public class ContentFactory {
    private static ContentFactory instance = new ContentFactory();

    private ContentFactory() { }

    public static ContentFactory Instance { get { return instance; } }

    public IDecoder GetDefaultDecoderWeb(string name, string url) {
      // Path.GetExtension keeps the leading dot, and the switch is case-sensitive, so "a.PNG"
      // reaches the unsupported branch and returns null.
      var extension = Path.GetExtension(url);
      switch (extension) {
      case ".png":
      case ".jpg":
      case ".bmp":
        return ImageWeb(name, url);
      case ".ogv":
      case ".ogg":
        // Both Ogg extensions go to the streaming movie decoder.
        return MovieStreaming(name, url);
      default:
        break;
      }

      Debug.LogError("Unsupported file type: " + extension);

      return null;
    }

    public IDecoder Movie(string name, MovieTexture movie) {
      if (ContentGuide.Instance.Contains(name)) {
        return ContentGuide.Instance.GetContent(name);
      }

      var content = new Decoders.Movie(movie);
      ContentGuide.Instance.AddContent(name, content);
      return content;
    }

    public IDecoder MovieStreaming(string name, string url) {
      if (ContentGuide.Instance.Contains(name)) {
        return ContentGuide.Instance.GetContent(name);
      }

      var content = new Decoders.MovieStreaming(url);
      ContentGuide.Instance.AddContent(name, content);
      return content;
    }

    public IDecoder ImageWeb(string name, string url) {
      if (ContentGuide.Instance.Contains(name)) {
        return ContentGuide.Instance.GetContent(name);
      }

      var content = new Decoders.ImageWeb(url);
      ContentGuide.Instance.AddContent(name, content);
      return content;
    }
  }
}
