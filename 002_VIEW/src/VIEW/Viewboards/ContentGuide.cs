using System.Collections.Generic;
using UnityEngine;

namespace VIEW.Viewboards {

  /// <summary>
  /// Global cache of decoders by content name.
  /// </summary>
  public class ContentGuide {
    private static ContentGuide instance = new ContentGuide();
    private Dictionary<string, IDecoder> content;

    private ContentGuide() {
      content = new Dictionary<string, IDecoder>();
    }

    public static ContentGuide Instance { get { return instance; } }

    public void AddContent(string name, IDecoder decoder) {
      if (content.ContainsKey(name)) {
        // Duplicate key name
        Error("Content " + name + " already exists.");
      } else {
        content.Add(name, decoder);
      }
    }

    // Really, all we care about is the decoder, since that contains the material.
    // But for more complicated things, you can have it return the decoder.
    public IDecoder GetContent(string name) {
      if (!content.ContainsKey(name)) {
        // No key
        Error("Content " + name + " cound not be found.");
        return null;
      }

      return content[name];
    }

    public void RemoveContent(string name) {
      if (!content.ContainsKey(name)) {
        // No key
        Error("Content " + name + " cound not be removed, it does not exist.");
      } else {
        // Only the name entry is removed; the decoder itself is not unbound or destroyed.
        content.Remove(name);
      }
    }

    public bool Contains(string name) {
      return content.ContainsKey(name);
    }

    public void Error(string message) {
      Debug.LogError(message);
    }
  }
}
