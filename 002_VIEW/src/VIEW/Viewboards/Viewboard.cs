using UnityEngine;

namespace VIEW.Viewboards
{
    /// <summary>
    /// Screen in the scene that shows either its own materials and clip or the current channel's
    /// decoder output.
    /// </summary>
    public class Viewboard : MonoBehaviour 
    {
        // string ID of the viewboard in the scene, used to cross reference the channel from metadata sources
        private string id;

        // reference to the current channel
        private Channel currentChannel;

        private Material[] original;
        private AudioClip originalAudio;

        /// <summary>
        /// Must run before any SetChannel call, because it captures the materials and clip restored
        /// whenever no channel or decoder is set.
        /// </summary>
        public void init()
        {
            if (GetComponent<Renderer>() != null)
            {
                original = GetComponent<Renderer>().materials;
            }

            if (GetComponent<AudioSource>() != null)
            {
                originalAudio = GetComponent<AudioSource>().clip;
            }
        }

        /// <summary>
        /// A name the guide does not contain is treated as null, which restores the original look.
        /// </summary>
        public void SetChannel(string channel)
        {
            // get the desired channel from the guide and set it to the active channel
            Channel chnl = null;
            if (ChannelGuide.Instance.Contains(channel))
            {
                chnl = ChannelGuide.Instance.GetChannel(channel);
            }
            SetChannel(chnl);
        }

        /// <summary>
        /// The old channel is left before the new one is joined, so a board only reacts to one
        /// channel; null returns it to its original materials and clip.
        /// </summary>
        public void SetChannel(Channel channel)
        {
            // need to remove the viewboard as a listener on the current channel
            if (currentChannel != null)
            {
                currentChannel.RemoveLisenter(ChannelChanged);
            }

            currentChannel = channel;

            // need to add viewboard as listener to the new channel
            if (currentChannel != null)
            {
                currentChannel.AddLisenter(ChannelChanged);
            }
            
            // we need to update the viewboard with the new channels decoder
            if (currentChannel != null)
            {
                ChannelChanged(currentChannel);
            } else 
            {
                ChannelChanged(currentChannel);
            }
        }

        /// <summary>
        /// Every material slot gets the decoder's single material, the count following original: 3
        /// original slots yield 3 references to decoder.material.
        /// </summary>
        public void ChannelChanged(Channel channel)
        {
            // update the default material and audio clip on the viewboard with the decoders output

            // making sure that the channel param is our current channel (really used if you make a call ChannelChanged(null) after the relevant channel has been set)
            if (currentChannel != channel)
                Debug.LogError("Viewboard received callback from channel which is not current.");
            
            if (currentChannel == null)
            {
                SetMaterials(original);
                SetAudioClip(originalAudio, 0.0f);
            }
            else 
            {
                IDecoder decoder = currentChannel.decoder;
                if (decoder != null)
                {
                    // make sure that the # of materials come from the decoder
                    Material[] materials = new Material[original != null ? original.Length : 0];
                    for (int i=0; i<materials.Length; i++)
                    {
                        materials[i] = decoder.material;
                    }
                    SetMaterials(materials);
                    SetAudioClip(decoder.audio, decoder.time);
                }
                else
                {
                    SetMaterials(original);
                    SetAudioClip(originalAudio, 0.0f);
                }
            }
        }

        private void SetMaterials(Material[] materials)
        {
            // update the materials that need to be shared between renderers ONLY if needed
            if (GetComponent<Renderer>() != null)
            {
                // sharedMaterials assigns without per-renderer copies, so the decoder's material
                // object itself is shown.
                GetComponent<Renderer>().sharedMaterials = materials;
            }
        }

        /// <summary>
        /// Does nothing without an AudioSource; a null clip clears the source without calling Play.
        /// </summary>
        private void SetAudioClip(AudioClip clip, float time)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().clip = clip;
                if (clip != null)
                {
                    GetComponent<AudioSource>().Play();
                    GetComponent<AudioSource>().time = time;
                }
            }
        }
    }
}
