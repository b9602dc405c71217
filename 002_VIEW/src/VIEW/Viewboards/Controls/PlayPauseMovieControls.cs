/*
 * A click toggles play and pause on the streaming movie, and OnClick always returns true.
 */
using VIEW.Viewboards.Decoders;

namespace VIEW.Viewboards.Controls {

  public class PlayPauseMovieControls : IControls {
    MovieStreaming decoder;

    public PlayPauseMovieControls(MovieStreaming _decoder) {
      decoder = _decoder;
    }

    public bool OnClick() {
      decoder.TogglePlaying();
      return true;
    }
  }
}
