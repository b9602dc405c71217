/*
 * Draws tutorial text boxes beside highlighted widgets, each joined to its widget by an arrow when
 * one can be drawn. The base view calls CreateEffect once per widget to instantiate the box, then
 * ReconfigureEffect every frame. That call sets the text, places the box at an angle and distance
 * from the widget, and builds or removes the arrow. The arrow parts are stored in a TextElements
 * component on the box, so later frames reuse them instead of creating new ones.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using LanguageService = VIEW.RENRODEX.Common.LanguageService;

namespace VIEW.RENRODEX.Tutorial {

  public class TextView: TutorialEffectView {
    public GameObject textBoxPrefab;
    public GameObject arrowTipPrefab;
    public GameObject arrowShaftPrefab;

    /// <summary>
    /// Adds TextElements so that ConfigureArrow can find the arrow tip and shaft it created on
    /// earlier frames.
    /// </summary>
    protected override GameObject CreateEffect(UIWidget button, object config) {
      var pobj = NGUITools.AddChild(gameObject, textBoxPrefab);
      pobj.AddComponent<TextElements>();
      return pobj;
    }

    /// <summary>
    /// A config that is missing or is not a TextBoxVO falls back to a fixed placeholder box.
    /// </summary>
    protected override void ReconfigureEffect(UIWidget button, GameObject obj, object config) {
      var c = config as TextBoxVO;
      if (c == null) {
        c = GetDefaultConfig();
      }
      SetText(obj, c);
      SetPosition(button, obj, c);
      ConfigureArrow(button, obj, c);
    }

    private TextBoxVO GetDefaultConfig() {
      return new TextBoxVO {
        text = "Test text",
        angle = 2f,
        offset = 0.5f
      };
    }

    /// <summary>
    /// Mathf.Cos and Mathf.Sin take angle in radians; for example, angle 0 with offset 0.5 puts the
    /// box 0.5 world units to the right of the button.
    /// </summary>
    private void SetPosition(UIWidget button, GameObject textBox, TextBoxVO config) {
      // We don't need to handle letting text box free of the buttons since
      // the view is a panel and will move with buttons.
      Vector3 textBoxCenterOffset = new Vector3(Mathf.Cos(config.angle), Mathf.Sin(config.angle), 0f);
      textBox.transform.position = button.transform.position + textBoxCenterOffset * config.offset;
    }

    /// <summary>
    /// Every label in the box receives the same text through LanguageService.HandleText, together
    /// with a width multiplier read from Globals.
    /// </summary>
    private void SetText(GameObject textBox, TextBoxVO config) {
      // We need to handle any number of text boxes within the prefab
      var labels = textBox.GetComponentsInChildren<UILabel>();
      foreach (var label in labels) {
        label.text = LanguageService.Instance.HandleText(config.text, label, -1,
            Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
      }
    }

    /// <summary>
    /// The arrow runs between the edge of the button and the edge of the first UIWidget found in
    /// the box. When either edge cannot be found, any arrow left from an earlier frame is destroyed
    /// and its reference cleared, so it can be recreated later.
    /// </summary>
    private void ConfigureArrow(UIWidget button, GameObject arrow, TextBoxVO config) {
      var textBoxSprite = arrow.GetComponentInChildren<UIWidget>();
      var textBoxElements = arrow.GetComponentInChildren<TextElements>();

      if (textBoxSprite != null) {
        Vector3 start, end;
        if (UseArrow(button, textBoxSprite, out start, out end)) {
          CreateArrow(start, end, arrow, textBoxElements);
        } else {
          if (textBoxElements.arrowTip != null) {
            Object.Destroy(textBoxElements.arrowTip);
            textBoxElements.arrowTip = null;
          }
          if (textBoxElements.arrowShaft != null) {
            Object.Destroy(textBoxElements.arrowShaft);
            textBoxElements.arrowShaft = null;
          }
        }
      }
    }

    /// <summary>
    /// Both edge points lie on the segment between the two widget centres; if the centres coincide,
    /// or the segment misses an edge, no arrow is drawn.
    /// </summary>
    private bool UseArrow(UIWidget w1, UIWidget w2, out Vector3 start, out Vector3 end) {
      var v1 = w1.worldCenter;
      var v2 = w2.worldCenter;

      bool found1 = GetIntersection(w1, v1, v2, out start);
      bool found2 = GetIntersection(w2, v1, v2, out end);

      if (found1 && found2) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// The tip sits at the button-side edge point, and its local up axis is turned toward the text
    /// box.
    /// </summary>
    private void CreateArrow(Vector3 start, Vector3 end, GameObject parent, TextElements textElements) {
      var direction = end - start;
      var arrowRot = Quaternion.LookRotation(Vector3.forward, direction);
      if (textElements.arrowTip == null) {
        textElements.arrowTip = NGUITools.AddChild(parent, arrowTipPrefab);
      }
      textElements.arrowTip.transform.position = start;

      var arrowTipSprite = textElements.arrowTip.GetComponentInChildren<UISprite>();
      var shaftStart = start;
      // For a left-pivoted tip, the up vector is turned a quarter turn, so that the sprite's local
      // x axis points along the arrow toward the box.
      if (arrowTipSprite != null && arrowTipSprite.pivot == UIWidget.Pivot.Left) {
        arrowRot = Quaternion.LookRotation(Vector3.forward, new Vector3(-direction.y, direction.x, 0f));
      }

      textElements.arrowTip.transform.rotation = arrowRot;

      if (arrowTipSprite != null) {
        var corners = arrowTipSprite.worldCorners;
        // For a left-pivoted tip, the shaft starts at the midpoint of corners 2 and 3 of the
        // rotated sprite rather than at the tip point.
        if (arrowTipSprite.pivot == UIWidget.Pivot.Left) {
          shaftStart = (corners[2] + corners[3]) / 2f;
        }
      }

      CreateShaft(shaftStart, end, parent, textElements);
    }

    /// <summary>
    /// The shaft is centred between its two ends and rotated the same way as an unpivoted tip.
    /// </summary>
    private void CreateShaft(Vector3 start, Vector3 end, GameObject parent, TextElements textElements) {
      var direction = end - start;
      var arrowRot = Quaternion.LookRotation(Vector3.forward, direction);
      if (textElements.arrowShaft == null) {
        textElements.arrowShaft = NGUITools.AddChild(parent, arrowShaftPrefab);
      }
      textElements.arrowShaft.transform.position = (start + end) / 2f;
      textElements.arrowShaft.transform.rotation = arrowRot;

      var arrowShaftSprite = textElements.arrowShaft.GetComponentInChildren<UISprite>();
      if (arrowShaftSprite != null) {
        // The sprite height is the segment length divided by the world y scale, so the shaft spans
        // the gap in world units. The +1 before the int cast rounds up; for example, length 99.5
        // at scale 1 gives 100. Without a sprite, the y scale stretches the object instead.
        arrowShaftSprite.height = (int) (direction.magnitude / textElements.arrowShaft.transform.lossyScale.y + 1);
      } else {
        textElements.arrowShaft.transform.localScale = new Vector3(1f, direction.magnitude, 1f);
      }
    }
  }
}
