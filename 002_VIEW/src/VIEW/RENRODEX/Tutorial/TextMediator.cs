/*
 * Connects the text-box tutorial view to the tutorial service: on each "LABEL" dispatch it pushes
 * every LABEL highlight to the view and prunes the rest.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using LanguageService = VIEW.RENRODEX.Common.LanguageService;

namespace VIEW.RENRODEX.Tutorial {

  public class TextMediator: TutorialEffectMediator {
    [Inject]
    public TextView view { get; set; }

    public override void OnRegister() {
      RegisterRoutines(view);
      view.init();
      tutorialService.dispatcher.AddListener("LABEL", OnText);
    }

    public override void OnRemove() {
      UnRegisterRoutines(view);
      tutorialService.dispatcher.RemoveListener("LABEL", OnText);
    }

    /// <summary>
    /// Keys are the highlighted widgets, and collecting them lets RemoveExcludedButtons drop boxes
    /// for widgets that are no longer highlighted.
    /// </summary>
    private void OnText() {
      var textHighlights = tutorialService.highlights[HighlightStyle.LABEL];
      var buttons = new HashSet<UIWidget>();
      foreach (var pair in textHighlights) {
        view.SetButton(pair.Key, pair.Value as TextBoxVO);
        buttons.Add(pair.Key);
      }
      view.RemoveExcludedButtons(buttons);
    }
  }
}
