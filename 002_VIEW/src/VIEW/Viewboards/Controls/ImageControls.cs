/*
 * Image controls take no action: OnClick does nothing and returns false.
 */
using VIEW.Viewboards.Decoders;

namespace VIEW.Viewboards.Controls {

  public class ImageControls : IControls {
    public ImageControls(ImageWeb _decoder) {

    }

    public bool OnClick() {
      return false;
    }
  }
}
