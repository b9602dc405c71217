/*
 * Menu view with a text input and a close button on the background: submitting the input
 * dispatches SUBMIT_PASS with the typed text, and clicking the background hides the menu.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

public class SecrectQaMenuView : VIEW.RENRODEX.Common.BaseMenuView {

    public static readonly string SUBMIT_PASS = "SUBMIT_PASS";

    public UIInput input;
    public UIButton backgroundClose;

    public override void init() {
        EventDelegate.Add(input.onSubmit, OnPasswordSubmit);
        EventDelegate.Add(backgroundClose.onClick, OnBackgroundClose);
        base.init();
    }

    private void OnPasswordSubmit() {
        dispatcher.Dispatch(SUBMIT_PASS, input.value);
        // Cleared only after dispatch, so listeners receive the typed text before the field
        // empties.
        input.value = string.Empty;    
    }

    private void OnBackgroundClose() {
        Hide();
    }
}
