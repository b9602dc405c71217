/*
 * Keeps one effect object per highlighted widget and refreshes them every frame. SetButton records
 * a widget's config. Update then creates the effect the first time it sees the widget, parents it
 * under a panel one depth above the widget's panel, shows or hides it with the widget, and
 * reconfigures it. RemoveExcludedButtons destroys the effects of dropped widgets. Destroyed
 * widgets and failed updates are only reported through REMOVE. GetIntersection gives subclasses
 * the point where a segment crosses a widget's rectangle.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Tutorial {

  public abstract class TutorialEffectView: View {

    public static string REMOVE = "REMOVE";

    protected abstract GameObject CreateEffect(UIWidget button, object config);
    protected abstract void ReconfigureEffect(UIWidget button, GameObject obj, object config);

    /// <summary>
    /// effects maps each widget to its created object, configs holds what the view should show, and
    /// panels holds one generated UIPanel per depth; configs can list widgets whose effect does not
    /// exist yet.
    /// </summary>
    private Dictionary<UIWidget, GameObject> effects = new Dictionary<UIWidget, GameObject>();
    private Dictionary<UIWidget, object> configs = new Dictionary<UIWidget, object>();
    private Dictionary<int, GameObject> panels = new Dictionary<int, GameObject>();

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Destroys every child object under this view, including effects and panels still in the
    /// hierarchy.
    /// </summary>
    public void init() {
      foreach (Transform child in transform) {
        Destroy(child.gameObject);
      }
    }

    void Update() {
      if (configs.Count > 0) {
        List<UIWidget> toRemove = new List<UIWidget>();
        // Widgets to drop are only collected here and dispatched after the loop, because the
        // dictionary must not change while it is enumerated; a destroyed Unity widget compares
        // equal to null.
        foreach (var pair in configs) {
          // Has button been destroyed?
          if (pair.Key == null) {
            // Remove
            toRemove.Add(pair.Key);
          } else {
            try {
              // Doesn't exist yet, make it.
              if (!effects.ContainsKey(pair.Key)) {
                // A new effect is placed under its depth panel and configured before it is
                // recorded in effects, so later frames take the reconfigure branch.
                var obj = CreateEffect(pair.Key, pair.Value);
                SetPanelDepth(pair.Key, obj);
                ReconfigureEffect(pair.Key, obj, pair.Value);
                RegisterObject(pair.Key, obj);
              }
              // It already exists
              else {
                var obj = effects[pair.Key];
                if (pair.Key.gameObject.activeInHierarchy) {
                  // It's in an active panel, which means it should be visible (if it's not already)
                  if (!obj.activeSelf) {
                    obj.SetActive(true);
                  }
                  SetPanelDepth(pair.Key, obj);
                  ReconfigureEffect(pair.Key, obj, pair.Value);
                } else {
                  // It's not in an active panel, which means it should be hidden.
                  obj.SetActive(false);
                }
              }
            } catch {
              // An exception from any subclass step sends that widget to REMOVE instead of halting
              // the updates of the other widgets.
              Debug.LogError("TUTORIAL: Failed to update a highlighted object. Disabling highlight out of precaution. THIS IS A REAL ERROR, the tutorial system is failing for some reason, FIX IT. However, it is fully recoverable :-)");
              toRemove.Add(pair.Key);
            }
          }
        }
        foreach (var remove in toRemove) {
          dispatcher.Dispatch(REMOVE, remove);
        }
      }
    }

    /// <summary>
    /// Every widget that has a config but is not in buttons loses both its effect and its config;
    /// an empty set clears them all.
    /// </summary>
    public void RemoveExcludedButtons(HashSet<UIWidget> buttons) {
      List<UIWidget> toRemove = new List<UIWidget>();
      foreach (var configPair in configs) {
        if (!buttons.Contains(configPair.Key)) {
          toRemove.Add(configPair.Key);
        }
      }

      foreach (var remove in toRemove) {
        // Find if effected exists, if it does, destroy it.
        if (effects.ContainsKey(remove)) {
          // Detaching the effect first takes it out of its panel's childCount immediately, because
          // Destroy only takes effect at the end of the frame; the empty-panel check below depends
          // on this.
          effects[remove].transform.SetParent(null);
          Destroy(effects[remove]);
          effects.Remove(remove);
        }

        // Find if config exists, destroy it.
        if (configs.ContainsKey(remove)) {
          configs.Remove(remove);
        }
      }

      // Now we need to remove any empty panels in the hierarchy so that we don't
      // re-use it later with objects that are no longer there.
      var panelsToRemove = new List<int>();
      foreach (var panel in panels) {
        if (panel.Value.transform.childCount == 0) {
          panelsToRemove.Add(panel.Key);
        }
      }
      foreach (int depth in panelsToRemove) {
        var obj = panels[depth];
        panels.Remove(depth);
        Destroy(obj);
      }
    }

    /// <summary>
    /// Only the config is stored here; Update creates or refreshes the effect on the next frame.
    /// </summary>
    public void SetButton(UIWidget button, object config) {
      // May be overwriting.
      if (!configs.ContainsKey(button)) {
        configs.Add(button, config);
      } else {
        configs[button] = config;
      }
    }

    protected void RegisterObject(UIWidget button, GameObject obj) {
      effects.Add(button, obj);
    }

    /// <summary>
    /// Effects share one generated UIPanel per depth, one above the button's panel, and a button
    /// with no panel uses depth 0. For example, a button in a depth-3 panel goes under "Panel at
    /// 4".
    /// </summary>
    private void SetPanelDepth(UIWidget button, GameObject obj) {
      int depth = 0;
      if (button.panel != null) {
        depth = button.panel.depth + 1;
      }

      if (!panels.ContainsKey(depth)) {
        var panelObj = new GameObject();
        panelObj.name = "Panel at " + depth;
        panelObj.layer = this.gameObject.layer;
        panelObj.transform.parent = this.gameObject.transform;
        panelObj.transform.localPosition = Vector3.zero;
        panelObj.transform.localRotation = Quaternion.identity;
        panelObj.transform.localScale = Vector3.one;
        var panel = panelObj.AddComponent<UIPanel>();
        panel.depth = depth;

        panels.Add(depth, panelObj);
      }

      if (obj.transform.parent != panels[depth].transform) {
        obj.transform.parent = panels[depth].transform;
      }
    }

    /// <summary>
    /// Tests each rectangle edge, from corner i to the next corner and wrapping from the last
    /// corner to the first, and returns the first point where the start–end segment crosses it.
    /// </summary>
    protected bool GetIntersection(UIWidget w, Vector3 start, Vector3 end, out Vector3 edge) {
      var corners = w.worldCorners;
      edge = Vector3.zero;
      for (int i=0;i<corners.Length;++i) {
        int next = (i+1) % corners.Length;
        int test = i;
        if (EdgePoint(start, end, corners[next], corners[test], out edge)) {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Solves p + t·s = q + u·r with the 2D cross product, where s runs from center to endPoint and
    /// r runs along the edge; t and u both in [0,1] means the segments meet. Example: center (0,0),
    /// end (2,0) and edge (1,-1) to (1,1) give u = t = 0.5 and point (1,0).
    /// </summary>
    private bool EdgePoint(Vector3 center, Vector3 endPoint, Vector3 corner1, Vector3 corner2, out Vector3 point) {
      // Based on line/line intersection
      point = Vector3.zero;

      var p = center;
      var q = corner1;
      var r = corner2 - corner1;
      var s = endPoint - center;
      float CxS = Cross(r, s);

      // No intersection
      if (CxS == 0f) {
        return false;
      }

      var PminQ = p - q;

      float u = Cross(PminQ, s) / CxS;
      float t = Cross(PminQ, r) / CxS;

      point = q + u * r;
      if (u < 0f || u > 1f || t < 0f || t > 1f) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the z component of the 3D cross product; the z values of the inputs are ignored.
    /// </summary>
    private float Cross(Vector3 v, Vector3 w) {
      return v.x * w.y - v.y * w.x;
    }

  }
}
