/*
 * Drives a loading screen that fades out when loading is done. init links the fade tween's finish
 * to OnFinished and logs any unassigned widget. Each frame, Update copies the loading service's
 * progress into the bar. While the long-load timer runs, Update also dispatches LONG_LOAD and sets
 * a global flag each time the threshold is passed. PopIn shows the screen and resets the tween,
 * bar and flag. FadeOut clears the service and starts the tween, whose finish hides the screen and
 * dispatches FINISHED.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.pool.impl;
using strange.extensions.implicitBind.api;
using VIEW.RENRODEX.Jug.Loader;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Loader
{
  public class LoadingView : View
  {
    /// <summary>
    /// Event names sent through the injected dispatcher: FINISHED after the fade completes,
    /// LONG_LOAD when the timer passes LongLoadThreshold.
    /// </summary>
    internal const string FINISHED = "FINISHED";
    internal const string LONG_LOAD = "LONG_LOAD";

    [Inject]
    public VIEW.RENRODEX.Common.EnvModel env { get; set; }

    [Inject]
    public VIEW.RENRODEX.Common.ILoadingService loadingService { get; set; }

    [Inject]
    public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

    public TweenAlpha fadeout;
    public UIProgressBar progressBar;

    public UILabel label;

    public UITexture texture16x9, textureFit;

    public UILabel loadingHint;
	public UILabel learnEnglishLabel;

    /// <summary>
    /// Seconds, compared with summed Time.deltaTime; zero turns off LONG_LOAD dispatch.
    /// </summary>
    public float LongLoadThreshold {get; set;}

    /// <summary>
    /// Captured from texture16x9 in init and restored by SetTexture when it is given a null
    /// background.
    /// </summary>
    Texture initial;

    /// <summary>
    /// Must run before a null background is set, since initial is only captured here.
    /// </summary>
    public void init()
    {
      if (texture16x9 != null)
      {
        initial = texture16x9.mainTexture;
      }
      loadingHint.text = string.Empty;
      if (fadeout != null)
      {
        EventDelegate.Add (fadeout.onFinished, OnFinished);
      }
      else
      {
        Debug.LogError ("Must specify a fadeout to: " + this.GetType());
      }
      if (progressBar == null)
      {
        Debug.LogError("Must specify a progress bar to: " + this.GetType());
      }
      if (label == null)
      {
        Debug.LogError ("Must specify a label to: " + this.GetType());
      }
	  if (learnEnglishLabel == null)
      {
        Debug.LogError ("Must specify a label \"learnEnglish\" to: " + this.GetType());
      }
    }

    bool useLongLoadTimer;
    float longLoadTimer;

    // Update is called once per frame
    void Update()
    {
      // With loading items hidden, the label is disabled but the progress bar still updates below.
      if (env.showLoadingItems)
      {
        label.text = loadingService.ToString();
      }
      else
      {
        label.enabled = false;
      }

      progressBar.value = loadingService.Progress();
      if (useLongLoadTimer)
      {
        longLoadTimer += Time.deltaTime;
        // With a threshold of 5, the event fires once the summed time passes 5, then the timer
        // restarts, so it repeats about every 5 seconds while the timer stays on.
        if (LongLoadThreshold != 0 && longLoadTimer > LongLoadThreshold)
        {
          dispatcher.Dispatch(LONG_LOAD);

          RENRODEX.Common.Model.Globals.Instance.Set("runtime.load.long", true);

          longLoadTimer = 0; // reset
        }
      }
      else
      {
        // While stopped, the count stays at zero, so a restart counts from zero.
        longLoadTimer = 0;
      }
    }

    void CheckForLongLoad()
    {
      if (useLongLoadTimer)
      {
        longLoadTimer += Time.deltaTime;
        if (LongLoadThreshold != 0 && longLoadTimer > LongLoadThreshold)
        {
          longLoadTimer = 0; // reset
        }
      }
      else
      {
        longLoadTimer = 0;
      }
    }

    public void FadeOut()
    {
      loadingService.Clear();

      // The tween is only started when its object is active.
      if (fadeout != null && fadeout.gameObject.activeSelf)
      {
        fadeout.enabled = true;
      }

    }

    public void PopIn()
    {
      if (fadeout != null)
      {
        NGUITools.SetActive (fadeout.gameObject, true);
        // Rewound and then disabled, so the fade sits at its start value until FadeOut enables it.
        fadeout.ResetToBeginning();
        fadeout.enabled = false;
        progressBar.value = 0;
        // The bar fills right to left when the native language aligns text to the right.
        progressBar.fillDirection = (RENRODEX.Common.LanguageService.Instance.GetAlignment(Globals.Instance.Get<string>("prefs.nativeLanguage")) == UILabel.Alignment.Right) ? UIProgressBar.FillDirection.RightToLeft : UIProgressBar.FillDirection.LeftToRight;
      }

      RENRODEX.Common.Model.Globals.Instance.Set("runtime.load.long", false);
    }

    public void StartLongLoadTimer()
    {
      useLongLoadTimer = true;
    }

    public void StopLongLoadTimer()
    {
      useLongLoadTimer = false;
    }

    public void OnFinished()
    {
      // Deactivating the fade object hides the whole loading screen before listeners hear
      // FINISHED.
      NGUITools.SetActive (fadeout.gameObject, false);
      dispatcher.Dispatch(FINISHED);
      loadingService.CleanupTextures();
    }

    public void SetProgress(float progress)
    {
      progressBar.value = progress;
    }

    public void SetBackground(Texture bg)
    {
      SetTexture(texture16x9, bg);
      SetTexture(textureFit, bg);
    }

    void SetTexture(UITexture texture, Texture bg)
    {
      if (bg == null)
      {
        texture.mainTexture = initial;
      }
      else
      {
        texture.mainTexture = bg;
        // Turning the widget off and on again makes it take up the new texture.
        texture.enabled = false;
        texture.enabled = true;
      }
    }

    public void SetLoadingHint(string hint)
    {
      loadingHint.text = hint;
    }

    /// <summary>
    /// Exactly one of the two background textures stays enabled.
    /// </summary>
    public void SetAspect(bool fitScreen)
    {
      if (fitScreen == false)
      {
        texture16x9.enabled = true;
        textureFit.enabled = false;
      }
      else
      {
        texture16x9.enabled = false;
        textureFit.enabled = true;
      }
    }

	
	public void SetLearnLabel(string learn)
    {
      learnEnglishLabel.text = learn;
    }

  }
}
