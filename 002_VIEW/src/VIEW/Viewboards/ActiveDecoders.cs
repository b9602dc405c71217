/*
 * Reference-counts decoders across channels: a decoder is bound when its first channel arrives and
 * unbound when its last channel leaves. The two dictionaries mirror each other, mapping channel to
 * decoder and decoder to its channels.
 */
using System.Collections.Generic;

namespace VIEW.Viewboards {
  public class ActiveDecoders {
    private Dictionary<Channel, IDecoder> activeDecoders;
    private Dictionary<IDecoder, HashSet<Channel>> activeChannels;

    private static ActiveDecoders instance = new ActiveDecoders();
    private ActiveDecoders() {
      activeDecoders = new Dictionary<Channel, IDecoder>();
      activeChannels = new Dictionary<IDecoder, HashSet<Channel>>();
    }
    public static ActiveDecoders Instance { get { return instance; }}

    public void Bind(Channel channel, IDecoder decoder) {
      // Dictionary.Add throws on a channel that is already present, so Channel's bound flag keeps
      // this from being called twice for one channel.
      activeDecoders.Add(channel, decoder);
      HashSet<Channel> channels;
      if (!activeChannels.ContainsKey(decoder)) {
        channels = new HashSet<Channel>();
        activeChannels.Add(decoder, channels);
        decoder.Bind();
      } else {
        channels = activeChannels[decoder];
      }
      channels.Add(channel);
    }

    public void Unbind(Channel channel, IDecoder decoder) {
      activeDecoders.Remove(channel);
      var channels = activeChannels[decoder];
      channels.Remove(channel);
      if (channels.Count == 0) {
        activeChannels.Remove(decoder);
        decoder.Unbind();
      }
    }
  }
}
