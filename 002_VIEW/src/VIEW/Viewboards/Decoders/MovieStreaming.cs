/*
 * Decoder that streams a movie from a url and starts the download on its first Bind. bound records
 * whether the decoder should play, and ready marks a finished load, so whichever of binding or
 * loading happens last starts playback. playing records that this decoder started the movie, which
 * lets done tell a movie that ended from one that never began.
 */
using System.Collections;
using UnityEngine;
using VIEW.Viewboards.Controls;

namespace VIEW.Viewboards.Decoders {

  public class MovieStreaming : IDecoder {
    public Material material { get; private set; }
    private MovieTexture movie;
    private GameObject coroutiner;
    private bool ready;
    private bool bound;
    private bool playing;
    private string url;
    private bool init;

    public MovieStreaming(string _url) {
      url = _url;
      material = DecoderUtils.CreateMaterial();
      DecoderUtils.SetupLoadingShader(material);
      material.name = "Streaming Movie";
      controls = new PlayPauseMovieControls(this);
    }

    public AudioClip audio { get { return null; } }

    /// <summary>
    /// Reading done stops a movie that was started and is no longer playing, and it keeps returning
    /// true on later reads until Play runs again.
    /// </summary>
    public bool done { get { var result = playing && !movie.isPlaying; if (result) movie.Stop(); return result; } }

    public float time { get; private set; }

    public IControls controls { get; private set; }

    private void Initialize() {
      init = true;
      coroutiner = new GameObject();
      var update = coroutiner.AddComponent<Preserve>();
      update.StartCoroutine(StreamMovie(url));
    }

    public void Bind() {
      if (!init) {
        Initialize();
      }

      if (ready) {
        Play();
      }

      bound = true;
    }

    public void Unbind() {
      if (ready) {
        Pause();
      }

      bound = false;
    }

    private IEnumerator StreamMovie(string url) {
      WWW movieDownload = new WWW(url);

      movie = movieDownload.movie;
      // Waits one frame at a time until the movie can start or the download ends, whichever comes
      // first.
      while (!movie.isReadyToPlay && !movieDownload.isDone) {
        yield return null;
      }

      if (string.IsNullOrEmpty(movieDownload.error)) {
        ready = true;
        StartMovie();
      }
      else {
        DecoderUtils.SetupErrorShader(material);
        Debug.LogError(movieDownload.error);
      }

      Object.Destroy(coroutiner);
    }

    private void StartMovie() {
      // In linear color space, the gamma variant of the unlit texture setup is used.
      if (QualitySettings.activeColorSpace != ColorSpace.Linear) {
        DecoderUtils.SetupUnlitTexture(material);
      }
      else {
        DecoderUtils.SetupUnlitGammaTexture(material);
      }
      material.name = "Streaming Movie Unlit";
      material.mainTexture = movie;
      time = Time.time;

      if (bound) {
        Play();
      }
    }

    private void Play() {
      movie.Play();
      SingleAudioSources.Instance.Add(movie.audioClip);
      playing = true;
    }

    private void Pause() {
      movie.Pause();
      SingleAudioSources.Instance.Remove(movie.audioClip);
      playing = false;
    }

    public void TogglePlaying() {
      // Toggling does nothing until the movie has loaded, and only while the decoder is bound.
      if (ready && bound) {
        if (movie.isPlaying) {
          Pause();
        } else {
          Play();
        }
      }
    }
  }
}
