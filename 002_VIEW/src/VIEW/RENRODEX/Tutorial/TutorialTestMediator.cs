/*
 * Test harness for the tutorial service: a press from the view highlights the pressed widget in
 * the MODAL, PARTICLES, ARROW and LABEL styles, and a REMOVE from the view clears that widget's
 * highlight.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Tutorial {
  public class TutorialTestMediator : EventMediator {
    [Inject]
    public TutorialTestView view { get; set; }

    [Inject]
    public ITutorialService tutorialService { get; set; }

    public override void OnRegister() {
      view.init();
      view.dispatcher.AddListener(TutorialTestView.PRESSED,OnPress);
      view.dispatcher.AddListener(TutorialTestView.REMOVE,OnRemoveHighlight);
    }

    public override void OnRemove() {
      view.dispatcher.RemoveListener(TutorialTestView.PRESSED,OnPress);
      view.dispatcher.RemoveListener(TutorialTestView.REMOVE,OnRemoveHighlight);
    }

    private void OnPress(IEvent evt) {
      // Every call passes a null config, so for LABEL the text view falls back to its default
      // "Test text" box.
      tutorialService.AddHighlight(HighlightStyle.MODAL, evt.data as UIWidget, null);
      tutorialService.AddHighlight(HighlightStyle.PARTICLES, evt.data as UIWidget, null);
      tutorialService.AddHighlight(HighlightStyle.ARROW, evt.data as UIWidget, null);
      tutorialService.AddHighlight(HighlightStyle.LABEL, evt.data as UIWidget, null);
    }

    private void OnRemoveHighlight(IEvent evt) {
      tutorialService.RemoveHighlight(evt.data as UIWidget);
    }
  }
}
