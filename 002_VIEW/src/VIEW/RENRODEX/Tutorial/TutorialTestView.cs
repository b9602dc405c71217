/*
 * Keyboard test view: each frame, Space dispatches PRESSED and Escape dispatches REMOVE, each
 * carrying the assigned label widget.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Tutorial {

  public class TutorialTestView : View {
    public static readonly string PRESSED = "PRESSED";
    public static readonly string REMOVE = "REMOVE";

    public UILabel label;

    [Inject]
    public IEventDispatcher dispatcher { get;set; }

    public void init() {

    }

    void Update() {
      if (Input.GetKeyDown(KeyCode.Space)) {
        // The label is the widget that the mediator highlights or clears.
        dispatcher.Dispatch(PRESSED, label);
      }

      if (Input.GetKeyDown(KeyCode.Escape)) {
        dispatcher.Dispatch(REMOVE, label);
      }
    }
  }
}
