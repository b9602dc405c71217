/*
 * Base mediator for tutorial effect views: it relays a view's REMOVE event, whose data is the
 * widget, to the tutorial service so that widget's highlight is dropped. Subclasses call
 * RegisterRoutines and UnRegisterRoutines as a pair.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Tutorial {

  public class TutorialEffectMediator : EventMediator {
    [Inject]
    public ITutorialService tutorialService { get; set; }

    protected void RegisterRoutines(TutorialEffectView view) {
      view.dispatcher.AddListener(TutorialEffectView.REMOVE, OnRemoveHighlight);
    }

    protected void UnRegisterRoutines(TutorialEffectView view) {
      view.dispatcher.RemoveListener(TutorialEffectView.REMOVE, OnRemoveHighlight);
    }

    private void OnRemoveHighlight(IEvent evt) {
      UIWidget target = evt.data as UIWidget;
      tutorialService.RemoveHighlight(target);
    }
  }
}
