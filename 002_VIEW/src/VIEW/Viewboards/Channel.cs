/*
 * A slot that shows one decoder at a time from an ordered list and steps through it with Next,
 * Prev or AutoAdvance. The current decoder is registered with ActiveDecoders only while the
 * channel has listeners. Each decoder change rebinds and notifies the listeners, and Destroy
 * notifies them with null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// A Channel provides a guaranteed connection for the callback assigned to it.
namespace VIEW.Viewboards {
  public class Channel {
    public delegate void OnDecoderChange(Channel channel);
    /// <summary>
    /// Starting from an empty delegate lets callbacks be invoked without a null check, even when
    /// there are no listeners.
    /// </summary>
    private OnDecoderChange callbacks = delegate(Channel channel) { return; };
    private IDecoder current;

    private int listeners;
    private bool bound;

    private List<IDecoder> content;
    private int index;

    public Channel(string _name) {
      content = new List<IDecoder>();
      loop = true;
    }

    public IDecoder decoder {
      get {
        return current;
      }
      set {
        // Unbind runs before the replacement so ActiveDecoders releases the old decoder; Bind then
        // registers the new one if anyone is listening.
        Unbind();
        current = value;
        Bind();
        callbacks(this);
      }
    }

    public bool loop { get; set; }

    public void AddLisenter(OnDecoderChange callback) {
      callbacks += callback;
      ++listeners;
      Bind();
    }

    public void RemoveLisenter(OnDecoderChange callback) {
      callbacks -= callback;
      --listeners;
      if (listeners == 0) {
        Unbind();
      }
    }

    public void Destroy() {
      callbacks(null);
    }

    private void Bind() {
      if (!bound && current != null && listeners != 0) {
        ActiveDecoders.Instance.Bind(this, current);
        bound = true;
      }
    }

    private void Unbind() {
      if (bound && current != null) {
        ActiveDecoders.Instance.Unbind(this, current);
        bound = false;
      }
    }

    public void Add(IDecoder _decoder) {
      // The first decoder added becomes current at once; any later ones only join the list.
      if (content.Count == 0) {
        decoder = _decoder;
      }
      content.Add(_decoder);
    }

    public void Next() {
      // With three items, Next from index 2 wraps to 0 when loop is on; when loop is off it stays
      // at 2 and the decoder is left unchanged.
      ++index;
      if (index >= content.Count) {
        if (loop) {
          index = 0;
          decoder = content[index];
        } else {
          index = content.Count - 1;
        }
      } else {
        decoder = content[index];
      }
    }

    public void Prev() {
      index--;
      if (index < 0) {
        index = content.Count - 1;
      }
      decoder = content[index];
    }

    public void AutoAdvance() {
      if (decoder != null && decoder.done) {
        Next();
      }
    }
  }
}
