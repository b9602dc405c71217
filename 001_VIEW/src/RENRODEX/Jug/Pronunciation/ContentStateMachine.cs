/*
 * Drives the turn-by-turn flow of a pronunciation exercise as a single shared state machine.
 * Result methods (Correct, Incorrect, Unrecognized) are called while a prompt state is active;
 * Ack, Retry and Skip then move on from a feedback state. The ACK and RETRY dispatcher events also
 * call Ack and Retry. Every transition goes through the private contentState setter. The setter
 * runs an entry hook for the target state, then stores the value and publishes it to Globals. The
 * hooks publish a coarser gameplay state, re-enable recording, or advance Data to the next item.
 */
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation {
  public sealed class ContentStateMachine {
    /// <summary>
    /// Backing value, written by the setter and directly by Reset.
    /// </summary>
    private ContentState _contentState;

    /// <summary>
    /// Eagerly created, so the constructor and its listener registration run only once.
    /// </summary>
    private static ContentStateMachine instance = new ContentStateMachine();

    /// <summary>
    /// Published to Globals as runtime.pronunciation.contentState after each transition made
    /// through the setter.
    /// </summary>
    public enum ContentState {
      FULL_PROMPT_1,
      CORRECT,
      UNREGOGNIZED_1,
      FULL_PROMPT_2,
      UNRECOGNIZED_2,
      INCORRECT_1,
      WORD_PROMPT_1,
      INCORRECT_2,
      UNRECOGNIZED_WORD_1,
      WORD_PROMPT_2
    };

    /// <summary>
    /// Coarser value published as runtime.pronunciation.gameplayState; several content states share
    /// one value, for example UNRECOGNIZED_2 and UNRECOGNIZED_WORD_1 both map to UnrecognizedSkip.
    /// </summary>
    private enum State {
      SentencePrompt,
      Incorrect,
      IncorrectSkip,
      Unrecognized,
      UnrecognizedSkip,
      WordPrompt
    } 

    /// <summary>
    /// Only Ack and Retry are wired to events; the other transition methods must be called
    /// directly.
    /// </summary>
    private ContentStateMachine() {
      Dispatcher.Instance.AddListener("ACK", Ack);
      Dispatcher.Instance.AddListener("RETRY", Retry);
    }
      
    public static ContentStateMachine Instance {
      get {
        return instance;
      }
    }
       
    /// <summary>
    /// Writes the field without the setter, so no entry hook runs: Data does not advance, the
    /// recorder is not reset, and the contentState global is left as it was.
    /// </summary>
    public void Reset() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.SentencePrompt);
      _contentState = ContentState.FULL_PROMPT_1;
    }

    public ContentState contentState {
      get {
        return _contentState;
      }
      // The hook runs before _contentState is assigned, so inside a hook the getter still returns
      // the previous state. Assigning the current value again still runs its hook.
      private set {
        switch (value) {
          case ContentState.FULL_PROMPT_1:
            OnChangeToFullPrompt1();
            break;
          case ContentState.CORRECT:
            OnChangeToCorrect();
            break;
          case ContentState.UNREGOGNIZED_1:
            OnChangeToUnrecognized();
            break;
          case ContentState.FULL_PROMPT_2:
            OnChangeToFullPrompt2();
            break;
          case ContentState.UNRECOGNIZED_2:
            OnChangeToUnrecognized2();
            break;
          case ContentState.INCORRECT_1:
            OnChangeToIncorrect1();
            break;
          case ContentState.WORD_PROMPT_1:
            OnChangeToWordPrompt1();
            break;
          case ContentState.INCORRECT_2:
            OnChangeToIncorrect2();
            break;
          case ContentState.UNRECOGNIZED_WORD_1:
            OnChangeToUnrecognizedWord1();
            break;
          case ContentState.WORD_PROMPT_2:
            OnChangeToWordPrompt2();
            break;
          default:
            Debug.LogError("Unhandled state transistion");
            break;
        } 

        OnChangeState();

        _contentState = value;
        Globals.Instance.Set("runtime.pronunciation.contentState", _contentState);
      } 
    }

    /// <summary>
    /// Both word prompts lead to UNRECOGNIZED_WORD_1, and Ack or Retry from there returns to
    /// WORD_PROMPT_2. Repeated unrecognized word attempts therefore cycle until a Correct,
    /// Incorrect or Skip. Any non-prompt state only logs an error and leaves the state unchanged.
    /// </summary>
    public void Unrecognized() {
      switch (contentState) {
        case ContentState.FULL_PROMPT_1:
          contentState = ContentState.UNREGOGNIZED_1;
          break;
        case ContentState.FULL_PROMPT_2:
          contentState = ContentState.UNRECOGNIZED_2;
          break;
        case ContentState.WORD_PROMPT_1:
          contentState = ContentState.UNRECOGNIZED_WORD_1;
          break; 
        case ContentState.WORD_PROMPT_2:
          contentState = ContentState.UNRECOGNIZED_WORD_1;
          break;
        default:
          Debug.LogError("Calling Unrecognized at the worng time.");
          break;
      }
    }


    /// <summary>
    /// Any prompt state leads to CORRECT; the following Ack goes to FULL_PROMPT_1 and so advances
    /// to the next item.
    /// </summary>
    public void Correct() {
      switch (contentState) {
        case ContentState.FULL_PROMPT_1:
          contentState = ContentState.CORRECT;
          break;
        case ContentState.FULL_PROMPT_2:
          contentState = ContentState.CORRECT;
          break;
        case ContentState.WORD_PROMPT_1:
          contentState = ContentState.CORRECT;
          break; 
        case ContentState.WORD_PROMPT_2:
          contentState = ContentState.CORRECT;
          break;
        default:
          Debug.LogError("Calling Correct at the worng time.");
          break;
      }
    }


    /// <summary>
    /// Full-sentence prompts lead to INCORRECT_1 and word prompts lead to INCORRECT_2, whatever the
    /// attempt number.
    /// </summary>
    public void Incorrect() {
      switch (contentState) {
        case ContentState.FULL_PROMPT_1:
          contentState = ContentState.INCORRECT_1;
          break;
        case ContentState.FULL_PROMPT_2:
          contentState = ContentState.INCORRECT_1;
          break;
        case ContentState.WORD_PROMPT_1:
          contentState = ContentState.INCORRECT_2;
          break; 
        case ContentState.WORD_PROMPT_2:
          contentState = ContentState.INCORRECT_2;
          break;
        default:
          Debug.LogError("Calling Incorrect at the worng time.");
          break;
      }
    }

    /// <summary>
    /// Example: FULL_PROMPT_1, then Unrecognized gives UNREGOGNIZED_1. Ack gives FULL_PROMPT_2,
    /// then Unrecognized gives UNRECOGNIZED_2. Ack then gives FULL_PROMPT_1, which advances the
    /// item.
    /// </summary>
    public void Ack() {
      switch (contentState) {
        case ContentState.CORRECT:
          contentState = ContentState.FULL_PROMPT_1;
          break;
        case ContentState.UNREGOGNIZED_1:
          contentState = ContentState.FULL_PROMPT_2;
          break;
        case ContentState.UNRECOGNIZED_2:
          contentState = ContentState.FULL_PROMPT_1;
          break;
        case ContentState.INCORRECT_1:
          contentState = ContentState.WORD_PROMPT_1;
          break;
        case ContentState.INCORRECT_2:
          contentState = ContentState.FULL_PROMPT_1;
          break;
        case ContentState.UNRECOGNIZED_WORD_1:
          contentState = ContentState.WORD_PROMPT_2;
          break;
        default:
          Debug.LogError("Calling Ack at the worng time.");
          break;
      }
    }

    /// <summary>
    /// Every accepted state returns to a second-attempt prompt, for the sentence or the word.
    /// CORRECT is not accepted and only logs.
    /// </summary>
    public void Retry() {
      switch (contentState) {
        case ContentState.UNREGOGNIZED_1:
          contentState = ContentState.FULL_PROMPT_2;
          break;
        case ContentState.UNRECOGNIZED_2:
          contentState = ContentState.FULL_PROMPT_2;
          break;
        case ContentState.INCORRECT_1:
          contentState = ContentState.FULL_PROMPT_2;
          break;
        case ContentState.INCORRECT_2:
          contentState = ContentState.WORD_PROMPT_2;
          break;
        case ContentState.UNRECOGNIZED_WORD_1:
          contentState = ContentState.WORD_PROMPT_2;
          break;
        default:
          Debug.LogError("Calling Retry at the wrong time.");
          break;
      }
    }

    /// <summary>
    /// Unconditional, even from FULL_PROMPT_1, where the hook still runs and advances to the next
    /// item.
    /// </summary>
    public void Skip() {
      contentState = ContentState.FULL_PROMPT_1;
    }

    /// <summary>
    /// Data.Last is checked before Data.Advance, so on the last item nothing advances and only
    /// GAMEPLAY_COMPLETE is dispatched.
    /// </summary>
    private void OnChangeToFullPrompt1() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.SentencePrompt);
      Recorder.Instance.Reset();

      if (Data.Last()) {
        Dispatcher.Instance.Dispatch("GAMEPLAY_COMPLETE");
      } else {
        Data.Advance();
        if (Data.IsPhoneme()) {
          Dispatcher.Instance.Dispatch("CHANGING_FOCUS_PHONEME");
        } else {
          Dispatcher.Instance.Dispatch("FOCUS_ACTOR", Data.Actor);
          Dispatcher.Instance.Dispatch("PLAY_PROMPT_AUDIO");
        }
      } 
    }

    private void OnChangeToCorrect() {
      Dispatcher.Instance.Dispatch("CORRECT");
    }

    private void OnChangeToUnrecognized() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.Unrecognized);
    }

    /// <summary>
    /// Keeps the current item and does not reset the recorder; it only returns to the sentence
    /// prompt with recording enabled.
    /// </summary>
    private void OnChangeToFullPrompt2() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.SentencePrompt);
      Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
    }
     
    private void OnChangeToUnrecognized2() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.UnrecognizedSkip);
    }

    private void OnChangeToIncorrect1() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.Incorrect);
    }

    /// <summary>
    /// Reads Data.Worst before Data.Set changes Data. It then resets the recording worst index to 0
    /// and the ratings to a one-element array, matching a single-word prompt.
    /// </summary>
    private void OnChangeToWordPrompt1() {
      string worst = Data.Worst;
      Data.Set(worst, null); 

      Globals.Instance.Set("runtime.pronunciation.recording.worst", 0);
      Globals.Instance.Set("runtime.pronunciation.recording.ratings", new bool[]{true}); 

      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.WordPrompt);
      Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
    }

    private void OnChangeToIncorrect2() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.IncorrectSkip);
    }

    private void OnChangeToUnrecognizedWord1() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.UnrecognizedSkip);
    }

    private void OnChangeToWordPrompt2() {
      Globals.Instance.Set("runtime.pronunciation.gameplayState", State.WordPrompt);
      Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
    }

    /// <summary>
    /// Empty; called on every transition made through the setter, after the entry hook and before
    /// the new value is stored.
    /// </summary>
    private void OnChangeState() {
    }
  }
}
