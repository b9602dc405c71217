/*
 * Global registry of channels by name. Creating a name that already exists logs an error and
 * returns the existing channel. Destroying or looking up a missing name logs an error, and the
 * lookup returns null. UpdateChannels lets each channel advance when its decoder reports done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.Viewboards {

  public class ChannelGuide {
    private static ChannelGuide instance = new ChannelGuide();
    private Dictionary<string, Channel> listing;

    private ChannelGuide() {
      listing = new Dictionary<string, Channel>();
    }

    public static ChannelGuide Instance { get { return instance; } }

    public Channel CreateChannel(string channel) {
      // Names are exact, case-sensitive dictionary keys.
      if (listing.ContainsKey(channel)) {
        Error("Channel " + channel + " cannot be created: already exists");
        // Return the existing one as a fallback situation.
        return listing[channel];
      }

      Channel chan = new Channel(channel);
      listing.Add(channel, chan);
      return chan;
    }

    public void DestroyChannel(string channel) {
      if (!listing.ContainsKey(channel)) {
        Error("Channel " + channel + " cannot be destroyed: does not exist");
      } else {
        Channel chan = listing[channel];
        // Ensure it is removed before destroying it, in case there's any callbacks.
        listing.Remove(channel);
        chan.Destroy();
      }
    }

    public Channel GetChannel(string channel) {
      if (listing.ContainsKey(channel)) {
        return listing[channel];
      }

      Error("Channel " + channel + " cannot be found in guide: does not exist");
      return null;
    }

    public bool Contains(string channel) {
      return listing.ContainsKey(channel);
    }

    public void Error(string message) {
      Debug.LogError(message);
    }

    /// <summary>
    /// Each channel moves to its next decoder only when the current one reports done, and that move
    /// notifies the channel's listeners during this loop.
    /// </summary>
    public void UpdateChannels() {
      foreach (var listingPair in listing) {
        listingPair.Value.AutoAdvance();
      }
    }
  }
}
