/*
 * Decoder for a given MovieTexture, which loops. Bind plays the movie and adds its audio clip to
 * SingleAudioSources, and Unbind pauses it and removes the clip. done is true whenever the movie
 * is not playing.
 */
using UnityEngine;
using VIEW.Viewboards.Controls;

namespace VIEW.Viewboards.Decoders {

  public class Movie : IDecoder {
    public Material material { get; private set; }
    private MovieTexture movie;

    public Movie(MovieTexture _movie) {
      movie = _movie;
      material = DecoderUtils.CreateMaterial();
      DecoderUtils.SetupUnlitTexture(material);
      material.name = "Movie";
      material.mainTexture = movie;
      // time records the moment this decoder was constructed.
      time = Time.time;
      movie.loop = true;
    }

    public AudioClip audio { get { return null; } }

    public bool done { get { return !movie.isPlaying; } }

    public float time { get; private set; }

    public IControls controls { get; private set; }

    public void Bind() {
      movie.Play();
      SingleAudioSources.Instance.Add(movie.audioClip);
    }

    public void Unbind() {
      movie.Pause();
      SingleAudioSources.Instance.Remove(movie.audioClip);
    }
  }
}
