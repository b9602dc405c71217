/*
 * Drives the adventure conversation's answer panel, showing one question at a time in one of four
 * modes: multiple choice on up to four buttons, word scramble where word tiles are moved into a
 * sentence, sorting where words go into category columns, and feedback answered with a rating
 * slider. init must run first, because it fetches the ConversationUIHelper that holds every widget
 * and hooks up the buttons and voice events. Each setData call then clears the previous question
 * through reset and builds the panel for the given mode. Taps, voice recognition results and
 * submit buttons all end in buttonClicked or a submit handler, which check the answer and dispatch
 * the event constants on the injected dispatcher. Retry progress is kept in Globals, so a repeat
 * of the same question starts where the last wrong attempt left off: the choice order after a
 * wrong pick, and the correctly sorted words after a wrong sort.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;


namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Every widget reference comes from the ConversationUIHelper fetched in init, and most methods
    /// use uiHelper without a null check, so init has to run before reset, setData or any handler.
    /// </summary>
    public class ConversationUIView : View
    {

        /// <summary>
        /// Event keys raised on the injected dispatcher; INCORRECT_ANSWER_EVENT carries an int
        /// payload, and INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT carries the list of tapped word
        /// indices.
        /// </summary>
        internal const string CORRECT_ANSWER_EVENT = "CORRECT_ANSWER_EVENT";
        internal const string FEEDBACK_COMPLETE_EVENT = "FEEDBACK_COMPLETE_EVENT";
        internal const string FEEDBACK_BEGIN_EVENT = "FEEDBACK_BEGIN_EVENT";
        internal const string INCORRECT_ANSWER_EVENT = "INCORRECT_ANSWER_EVENT";
        internal const string CORRECT_WORD_SCRAMBLE_ANSWER_EVENT = "CORRECT_WORD_SCRAMBLE_ANSWER_EVENT";
        internal const string INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT = "INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT";
        internal const string PLAY_LAST_AUDIO_EVENT = "PLAY_LAST_AUDIO_EVENT";
        internal const string TRANSLATE = "TRANSLATE";
        internal const string RATING_ANSWER_EVENT = "RATING_ANSWER_EVENT";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        private bool _isLoading;
        /// <summary>
        /// Set by refreshGrids and cleared by Update, which then asks all four tables to
        /// reposition, so several refreshGrids calls in one frame lead to only one reposition.
        /// </summary>
        private bool updateGrids = false;
        /// <summary>
        /// Raised while ratingClicked writes the snapped value back to the slider, so that if this
        /// write fires onChange again the nested call does nothing.
        /// </summary>
        private bool isSnappingRating = false;

        /// <summary>
        /// Maps a button index from 0 to 3 to the answer it shows: -1 for the correct answer,
        /// otherwise the index into incorrectAnswers, which is the payload sent with
        /// INCORRECT_ANSWER_EVENT.
        /// </summary>
        private Dictionary<int, int> buttonsToAnswersMap = new Dictionary<int, int>();
        private ConversationUIHelper uiHelper;

        /// <summary>
        /// Word scramble content in the sentence table, in the order it was tapped;
        /// onWSSubmitButtonClicked joins their texts in this order.
        /// </summary>
        private List<ScriptContentVO> wsCurrentSentence = new List<ScriptContentVO>();
        /// <summary>
        /// The finalContentByLoc keys of the same words, kept next to wsCurrentSentence and sent
        /// with INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT.
        /// </summary>
        private List<int> wsCurrentSentenceIndices = new List<int>();
        private ScriptContentVO wsCorrectAnswer;

        /// <summary>
        /// Category name to accepted words, as passed in sortingAnswers; the "distractors" key
        /// holds words that belong in no category and should stay in the available table.
        /// </summary>
        private Dictionary<string, List<ScriptContentVO>> sortingWords;

        /// <summary>
        /// The order in which setupChoice fills the buttons; the first entry always gets the
        /// correct answer, and buttonClicked stores the array in Globals after a wrong pick.
        /// </summary>
        private int[] buttonIndicesOrdered;
        private bool playerIsMale;
        /// <summary>
        /// Starts true and is only replaced when a question has a speaker, so a question with no
        /// speaker reuses the value from the previous one.
        /// </summary>
        private bool speakerIsMale = true;
        private ActorVO questionSpeaker;
        /// <summary>
        /// Both maps are keyed by a word's position in the unshuffled list of correct plus
        /// incorrect answers, not by its shuffled place, so stored answer indices stay valid even
        /// if a retry shuffles differently.
        /// </summary>
        private Dictionary<int, GameObject> finalButtonsByLoc = new Dictionary<int, GameObject>();
        private Dictionary<int, ScriptContentVO> finalContentByLoc = new Dictionary<int, ScriptContentVO>();

        /// <summary>
        /// Setting true hides the view; setting false only clears the flag and leaves the view
        /// hidden until visible is set.
        /// </summary>
        public bool isLoading
        {
            set
            {
                _isLoading = value;
                if (value == true)
                {
                    visible = false;
                }
            }

            get
            {
                return _isLoading;
            }
        }

        /// <summary>
        /// Writes through NGUITools.SetActive; the getter reports activeInHierarchy, so it reads
        /// false when a parent is inactive, even after visible was set true.
        /// </summary>
        public bool visible
        {
            set
            {
                NGUITools.SetActive(gameObject, value);
            }
            get
            {
                bool isVisible = true;
                return gameObject.activeInHierarchy == isVisible;
            }
        }

        public ConversationUIView()
        {
        }

        /// <summary>
        /// Returns the panel to an empty state before each question: controls re-enabled, all four
        /// choice buttons hidden, tile and category children removed, labels emptied, and scramble
        /// and sorting state dropped.
        /// </summary>
        public void reset()
        {
            SetButtonsEnabled(true);
            // Recording is switched back on here; the disableSpeakup check at the end of setData
            // runs after this reset.
            Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
            // Reset button stuff
            buttonIndicesOrdered = new int[0];
            NGUITools.SetActive(uiHelper.button1.gameObject, false);
            NGUITools.SetActive(uiHelper.button2.gameObject, false);
            NGUITools.SetActive(uiHelper.button3.gameObject, false);
            NGUITools.SetActive(uiHelper.button4.gameObject, false);

            // Object.Destroy removes children only at the end of the frame, so tiles added by a
            // setup call in the same frame live next to the old ones until then; the reposition is
            // pushed to the next Update through refreshGrids.
            foreach (Transform child in uiHelper.wordScrambleAvailableTable.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            foreach (Transform child in uiHelper.wordScrambleSentenceTable.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            uiHelper.questionLabel.text = string.Empty;
            refreshGrids();

            wsCurrentSentence = new List<ScriptContentVO>();
            wsCurrentSentenceIndices = new List<int>();

            uiHelper.questionProgressLabel.text = string.Empty;
            uiHelper.choiceInstructionsLabel.text = string.Empty;
            uiHelper.wordScrambleInstructionsLabel.text = string.Empty;
            // Setting the slider to 0 may raise onChange, but ratingClicked ignores a value of 0,
            // so this reset dispatches no rating.
            uiHelper.ratingSlider.value = 0;
            foreach (Transform child in uiHelper.sortingAvailableTable.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            foreach (Transform child in uiHelper.sortingCategoryGrid.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            // Cleared here and set again only by setupSorting, so WordSortedCorrectly finds no
            // categories outside sorting mode.
            sortingWords = new Dictionary<string, List<ScriptContentVO>>();
            uiHelper.sortingInstructionLabel.text = string.Empty;
        }

        private void DisableButtons()
        {
            SetButtonsEnabled(false);
        }

        /// <summary>
        /// Only the error state re-enables the controls; DisableButtons turned them off when
        /// recording started, and other states leave them off.
        /// </summary>
        public void OnVoiceError(AdvVoiceRecorder.ButtonVisibility voiceError)
        {
            if (voiceError == AdvVoiceRecorder.ButtonVisibility.error)
            {
                SetButtonsEnabled(true);
            }
        }

        /// <summary>
        /// Uses the UIButton enabled flag rather than deactivating the objects, so the buttons stay
        /// visible but ignore clicks.
        /// </summary>
        public void SetButtonsEnabled(bool enabled)
        {
            uiHelper.button1.enabled = enabled;
            uiHelper.button2.enabled = enabled;
            uiHelper.button3.enabled = enabled;
            uiHelper.button4.enabled = enabled;
            uiHelper.wordScrambleSubmitButton.enabled = enabled;
            uiHelper.wordScrambleClearButton.enabled = enabled;
            uiHelper.sortingSubmitButton.enabled = enabled;
            uiHelper.sortingClearButton.enabled = enabled;
        }

        /// <summary>
        /// A null cParams skips both reset and setup and leaves the previous question on screen,
        /// but the scroll view update and the speak-up check still run.
        /// </summary>
        public void setData(ConversationUIParams cParams, bool playAudio, bool cheatShowAnswer)
        {
            if (cParams != null)
            {
                reset();
                // With no correct answers no panel is built and the progress label shows the
                // completion text instead; any mode other than WORDSCRAMBLE, FEEDBACK or SORTING
                // falls through to multiple choice.
                if (cParams.correctAnswers != null && cParams.correctAnswers.Count > 0)
                {
                    if (cParams.mode == ConversationUIMode.WORDSCRAMBLE)
                    {
                        setupWordScramble(cParams, cheatShowAnswer);
                    }
                    else if (cParams.mode == ConversationUIMode.FEEDBACK)
                    {
                        setupFeedback(cParams, cheatShowAnswer);
                    }
                    else if (cParams.mode == ConversationUIMode.SORTING)
                    {
                        setupSorting(cParams, cheatShowAnswer);
                    }
                    else
                    {
                        setupChoice(cParams, cheatShowAnswer);
                    }
                    // inputIndex is zero-based, so inputIndex 0 with inputCount 5 shows "1/5".
                    uiHelper.questionProgressLabel.text = string.Format("{0}/{1}", cParams.inputIndex + 1, cParams.inputCount);
                }
                else
                {
                    uiHelper.questionProgressLabel.text = "All answers responded!";
                }
            }

            uiHelper.scrollView.UpdatePosition();

            // When speak-up is disabled, publishing the disabled state reaches listeners of
            // runtime.adv.error, which include OnVoiceError.
            if (Globals.Instance.Get<bool>("runtime.adv.disableSpeakup"))
                Globals.Instance.Set("runtime.adv.error", AdvVoiceRecorder.ButtonVisibility.disabled);
        }
        /// <summary>
        /// Shows only the feedback panel, whose answer is a rating from the slider, so it builds no
        /// buttons or tiles; it fills the instruction label and the rating question.
        /// </summary>
        void setupFeedback(ConversationUIParams cParams, bool cheatShowAnswer)
        {            
            playerIsMale = cParams.playerIsMale;
            questionSpeaker = cParams.speaker;
            if (questionSpeaker != null)
            {
                speakerIsMale = questionSpeaker.isMale;
            }
            finalButtonsByLoc.Clear();
            finalContentByLoc.Clear();

            NGUITools.SetActive(uiHelper.choicePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.feedbackPanel.gameObject, true);
            NGUITools.SetActive(uiHelper.wordScramblePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.sortingPanel.gameObject, false);

            uiHelper.questionLabel.text = string.Empty;

            if (cParams.instructions != null)
            {
                string sheetInstruction = cParams.instructions.textNative();
                if (!string.IsNullOrEmpty(sheetInstruction))
                {
                    uiHelper.feedbackInstructionsLabel.text = LanguageService.Instance.HandleText(sheetInstruction,
                        uiHelper.feedbackInstructionsLabel,-1,Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }

            if (cParams.question != null)
            {
                // Instruction-type questions use their native text, others the instructed text; an
                // empty result falls back to the instructed text, so native text is never shown
                // empty while instructed text exists.
                string text = cParams.question.isInstructions ? cParams.question.textNative(speakerIsMale, playerIsMale) : cParams.question.textInstructed(speakerIsMale, playerIsMale);
                if (string.IsNullOrEmpty(text)) { text = cParams.question.textInstructed(speakerIsMale, playerIsMale); }
                if (!string.IsNullOrEmpty(text))
                {
                    uiHelper.ratingQuestion.text = LanguageService.Instance.HandleText(text,uiHelper.ratingQuestion, 0,
                        Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }
        }
        /// <summary>
        /// Builds one column per category and a tile per word; a word sorted correctly on an
        /// earlier wrong attempt goes straight into its column, every other word into the available
        /// table.
        /// </summary>
        void setupSorting(ConversationUIParams cParams, bool cheatShowAnswer)
        {
            bool shuffle = cParams.shuffle;
            playerIsMale = cParams.playerIsMale;
            questionSpeaker = cParams.speaker;
            if (questionSpeaker != null)
            {
                speakerIsMale = questionSpeaker.isMale;
            }
            finalButtonsByLoc.Clear();
            finalContentByLoc.Clear();

            NGUITools.SetActive(uiHelper.choicePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.feedbackPanel.gameObject, false);
            NGUITools.SetActive(uiHelper.wordScramblePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.sortingPanel.gameObject, true);

            uiHelper.questionLabel.text = string.Empty;

            if (cParams.instructions != null)
            {
                string sheetInstruction = cParams.instructions.textNative();
                if (!string.IsNullOrEmpty(sheetInstruction))
                {
                    // The sorting instruction and question are set raw, without
                    // LanguageService.HandleText, unlike the other modes.
                    uiHelper.sortingInstructionLabel.text = sheetInstruction;
                }
            }

            if (cParams.question != null)
            {
                string text = cParams.question.textNative(speakerIsMale, playerIsMale);
                if (string.IsNullOrEmpty(text)) { text = cParams.question.textInstructed(speakerIsMale, playerIsMale); }
                if (!string.IsNullOrEmpty(text))
                {
                    uiHelper.questionLabel.text = text;
                }

            }
            // Keeps the same dictionary that cParams holds; WordSortedCorrectly reads it when the
            // answer is submitted.
            sortingWords = cParams.sortingAnswers;
            UIWidget widget = uiHelper.sortingCategoryGrid.gameObject.GetComponent<UIWidget>();
            // Anchors are refreshed first so the width read below matches the current layout.
            widget.ResetAndUpdateAnchors();


            // Dividing by one less than the entry count gives each column an equal share when one
            // entry is "distractors", which the loop below skips; a width of 600 with three
            // entries gives 300 per column.
            uiHelper.sortingCategoryGrid.cellWidth = widget.width / (cParams.sortingAnswers.Count-1);

            Dictionary<string, GameObject> categories = new Dictionary<string, GameObject>();
            foreach (KeyValuePair<string, List<ScriptContentVO>> kvp in cParams.sortingAnswers)
            {
                // Category labels take the dictionary key verbatim; onSortingSubmitButtonClicked
                // reads a label back and uses it as the key into sortingWords, so the two have to
                // stay equal.
                if (kvp.Key != "distractors")
                {
                    GameObject sortCat = NGUITools.AddChild(uiHelper.sortingCategoryGrid.gameObject, uiHelper.sortingCategoryPrefab);
                    sortCat.GetComponentInChildren<UILabel>().text = kvp.Key;
                    // A duplicate key gets a second column but only the first column's word cloud
                    // is registered for restoring saved words.
                    if (!categories.ContainsKey(kvp.Key))
                    {
                        categories.Add(kvp.Key, sortCat.GetComponentInChildren<UIWordCloud>().gameObject);
                    }
                }
            }
            // Correct and incorrect words are mixed into one pool, since their place is judged by
            // sortingWords at submit time and not by which list they came from.
            List<ScriptContentVO> words = new List<ScriptContentVO>();
            words.AddRange(cParams.correctAnswers);
            if (cParams.incorrectAnswers != null && cParams.incorrectAnswers.Count > 0)
            {
                words.AddRange(cParams.incorrectAnswers);
            }

            ScriptContentVO[] tempList = new ScriptContentVO[0];
            if (shuffle)
            {
                tempList = scrambleList(words);
            }
            else
            {
                tempList = words.ToArray();
            }
            // Words sorted correctly on an earlier wrong attempt are placed straight into their
            // category again, so the learner keeps that progress. This is keyed by the same
            // textInstructed argument order that WordSortedCorrectly uses. None are saved before a
            // first sorting.
            Dictionary<string, string> sortedWords = Globals.Instance.Get<Dictionary<string, string>>("adventure.correctlySortedWords") ?? new Dictionary<string, string>();
            foreach (ScriptContentVO content in tempList)
            {
                // The answer texts use the player-first argument order, the same order
                // WordSortedCorrectly and the saved word map use, so these keys match what submit
                // compares.
                string wordKey = content.textInstructed(playerIsMale, speakerIsMale);
                GameObject grid = uiHelper.sortingAvailableTable.gameObject;
                // A saved word whose category no longer has a column stays in the available table
                // and only logs a warning.
                if (sortedWords.ContainsKey(wordKey))
                {
                    if (categories.ContainsKey(sortedWords[wordKey]))
                    {
                        grid = categories[sortedWords[wordKey]];
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning(sortedWords[wordKey] + " does not exist");
                    }
                }

                GameObject go = NGUITools.AddChild(grid, uiHelper.sortingWordPrefab);
                // The tile label holds the text used as the key; submit reads labels, not the
                // content objects, to judge a tile.
                go.GetComponentInChildren<UILabel>().text = wordKey;
            }

            refreshGrids();
        }

        /// <summary>
        /// Swaps two entries in place; the array is passed by ref, so a reassigned array would also
        /// reach the caller.
        /// </summary>
        void SwapElements(ref ScriptContentVO[] array, int firstIndex, int secondIndex)
        {
            ScriptContentVO temp = array[firstIndex];
            array[firstIndex] = array[secondIndex];
            array[secondIndex] = temp;
        }

        /// <summary>
        /// Returns the words in an order that differs from the input order; with zero or one word
        /// the array comes back unchanged, and with two the pair is simply swapped.
        /// </summary>
        ScriptContentVO[] scrambleList(List<ScriptContentVO> list)
        {
            ScriptContentVO[] arr = list.ToArray();

            // Not seeded, so unlike the seeded choice order this order is new each time.
            System.Random r = new System.Random();
            int n = list.Count;
            int elementNumber = n;
            int iterations = 0;
            bool arraysEqual = true;
            int maxIterations = 10;
            if (elementNumber == 2)
            {
                // Not going to do the first method, as it has a possibility to swap the elements and
                // produce the correct answer
                SwapElements(ref arr, 0, 1);
            }
            else if(elementNumber >= 3)
            { 
                // Reshuffles a fresh copy of the list until at least one position holds a
                // different object than the input, so the tiles never appear already in the answer
                // order.
                while (arraysEqual)
                {
                    iterations++;
                    arr = list.ToArray();
                    n = elementNumber;
                    // Fisher–Yates shuffle: each pass picks k from 0 to n and swaps it into slot
                    // n, from the end down to slot 1.
                    while (n > 1)
                    {
                        n--;
                        int k = r.Next(n + 1);
                        SwapElements(ref arr, k, n);
                    }
                    for (int j = 0; j < elementNumber; j++)
                    {
                        // Compares references, so two separate content objects with the same text
                        // count as different.
                        if (arr[j] != list[j])
                        {
                            arraysEqual = false;
                            break;
                        }
                    }
                    // Once more than ten passes have run, the first and last elements are swapped
                    // and the loop stops, putting an upper limit on the work.
                    if(iterations > maxIterations)
                    {
                        int lastIndex = elementNumber - 1;
                        SwapElements(ref arr, 0, lastIndex);
                        Debug.LogWarning("Max iterations reached, forced scramble arrangement for WordScramble.");
                        arraysEqual = false;
                    }
                }
            }
            return arr;
        }

        /// <summary>
        /// Builds one tappable tile per word in the available table and records each tile under its
        /// unshuffled index, then replays a previous answer's indices to rebuild that sentence.
        /// </summary>
        void setupWordScramble(ConversationUIParams cParams, bool cheatShowAnswer)
        {
            bool shuffle = cParams.shuffle;
            playerIsMale = cParams.playerIsMale;
            questionSpeaker = cParams.speaker;
            if (questionSpeaker != null)
            {
                speakerIsMale = questionSpeaker.isMale;
            }
            finalButtonsByLoc.Clear();
            finalContentByLoc.Clear();

            NGUITools.SetActive(uiHelper.choicePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.feedbackPanel.gameObject, false);
            NGUITools.SetActive(uiHelper.wordScramblePanel.gameObject, true);
            NGUITools.SetActive(uiHelper.sortingPanel.gameObject, false);

            uiHelper.questionLabel.text = string.Empty;

            if (cParams.instructions != null)
            {
                string sheetInstruction = cParams.instructions.textNative();
                // The instruction is published to Globals under a sheet string key even when it is
                // null or empty.
                Globals.Instance.Set("sheet.strings.create_sentence.text", sheetInstruction);
                if (!string.IsNullOrEmpty(sheetInstruction))
                {
                    uiHelper.wordScrambleInstructionsLabel.text = LanguageService.Instance.HandleText(sheetInstruction,
                        uiHelper.wordScrambleInstructionsLabel,-1,Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }

            if (cParams.question != null)
            {
                string text = cParams.question.textNative(speakerIsMale, playerIsMale);
                if (string.IsNullOrEmpty(text)) { text = cParams.question.textInstructed(speakerIsMale, playerIsMale); }
                if (!string.IsNullOrEmpty(text))
                {
                    uiHelper.questionLabel.text = LanguageService.Instance.HandleText(text,uiHelper.questionLabel,
                        -1,Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }

            // The submitted sentence is judged against this single content's text, not against the
            // order of correctAnswers.
            wsCorrectAnswer = cParams.wordScrambleCorrectAnswer;

            ScriptContentVO[] tempList;
            List<ScriptContentVO> words = new List<ScriptContentVO>();
            words.AddRange(cParams.correctAnswers);
            if (cParams.incorrectAnswers != null && cParams.incorrectAnswers.Count > 0)
            {
                words.AddRange(cParams.incorrectAnswers);
            }

            // Copied before shuffling so FindUniqueIndexOfText can map each tile back to its
            // original position.
            List<ScriptContentVO> wordsUnshuffled = new List<ScriptContentVO>(words);

            if (shuffle)
            {
                tempList = scrambleList(words);
            }
            else
            {
                tempList = words.ToArray();
            }

            foreach (ScriptContentVO content in tempList)
            {
                GameObject go = NGUITools.AddChild(uiHelper.wordScrambleAvailableTable.gameObject, uiHelper.wordScrambleTextPrefab);

                string text = content.textInstructed(playerIsMale, speakerIsMale);
                if (!string.IsNullOrEmpty(text))
                {
                    go.GetComponentInChildren<UILabel>().text = text;
                }

                // Anchors are refreshed right after the label text changes so the tile is sized to
                // its word before the table lays it out.
                go.GetComponent<UIWidget>().ResetAndUpdateAnchors();

                // NGUI binds the delegate by method name, so wordButtonClicked must keep that name
                // and its two parameters, filled here with the content and its tile.
                EventDelegate eventDel = new EventDelegate(this, "wordButtonClicked");
                eventDel.parameters[0].value = content;
                eventDel.parameters[1].value = go;

                UIEventTrigger eventTrigger = go.GetComponent<UIEventTrigger>();
                {
                    if (eventTrigger != null)
                        eventTrigger.onPress.Add(eventDel);
                }

                // Has to run before this tile is added to finalButtonsByLoc, because the lookup
                // skips indices already taken; a tile with no index logs an error and can't be
                // replayed or cleared by index.
                int wordIdx = FindUniqueIndexOfText(text, wordsUnshuffled);
                if (wordIdx >= 0)
                {
                    finalButtonsByLoc.Add(wordIdx, go);
                    finalContentByLoc.Add(wordIdx, content);
                }
                else
                {
                    UnityEngine.Debug.LogError("setupWordScramble: could not find index of text in word components");
                }
            }
            if (!string.IsNullOrEmpty(cParams.wordScramblePreviousAnswerIndices))
            {
                // The previous answer arrives as indices joined by "|", e.g. "2|0|1"; empty pieces
                // are dropped.
                string[] indices = cParams.wordScramblePreviousAnswerIndices.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                for (int index = 0; index < indices.Length; index++)
                {
                    // Convert.ToInt32 throws on a non-numeric piece; negative ids are skipped, and
                    // each remaining id must be a key of both maps.
                    int id = Convert.ToInt32(indices[index]);
                    if (id >= 0)
                    {
                        // Replaying the clicks moves each tile into the sentence in the saved
                        // order and rebuilds wsCurrentSentence and its indices.
                        wordButtonClicked(finalContentByLoc[id], finalButtonsByLoc[id]);
                    }
                }
            }
            refreshGrids();
        }

        /// <summary>
        /// Returns the first index in words whose instructed text equals txt and which no tile has
        /// claimed yet, so repeated words get separate indices; with the unshuffled list "the",
        /// "cat", "the", the first "the" tile gets 0 and the second gets 2. Returns -1 when every
        /// match is taken or none exists.
        /// </summary>
        private int FindUniqueIndexOfText(string txt, List<ScriptContentVO> words)
        {
            int seekIndex = 0;
            bool done = false;
            while (!done)
            {
                int aIndex = words.FindIndex(seekIndex, x => txt == x.textInstructed(playerIsMale, speakerIsMale));
                if (aIndex < 0)
                {
                    done = true;
                    break;
                }
                if (!finalButtonsByLoc.ContainsKey(aIndex))
                {
                    return aIndex;
                }
                // Continues the search just past the claimed match so the next duplicate can be
                // found.
                seekIndex = aIndex + 1;
            }
            return -1;
        }

        /// <summary>
        /// Unity calls this once per frame while the object is active, so a refresh requested while
        /// the view is hidden waits until it is shown.
        /// </summary>
        void Update()
        {
            if (updateGrids)
            {
                // Allow a frame for NGUITools extension methods to be called.
                updateGrids = false;
                uiHelper.wordScrambleAvailableTable.repositionNow = true;
                uiHelper.wordScrambleSentenceTable.repositionNow = true;
                uiHelper.sortingAvailableTable.repositionNow = true;
                uiHelper.sortingCategoryGrid.repositionNow = true;
            }
        }

        void refreshGrids()
        {
            updateGrids = true;
        }

        /// <summary>
        /// Toggles a tile: a tile in the sentence table goes back to the available table and leaves
        /// the sentence, any other tile is appended to the sentence; the tile is reparented and the
        /// sentence lists updated to match.
        /// </summary>
        void wordButtonClicked(ScriptContentVO content, GameObject go)
        {
            bool isAppending = false;
            GameObject targetGO = null;
            // Tables are told apart by GameObject name, so the sentence table's name has to be
            // different from the available table's.
            UIWordCloud table = NGUITools.FindInParents<UIWordCloud>(go);
            if (table != null)
            {
                string tableName = table.gameObject.name;
                if (tableName == uiHelper.wordScrambleSentenceTable.name)
                {
                    targetGO = uiHelper.wordScrambleAvailableTable.gameObject;
                }
                else
                {
                    targetGO = uiHelper.wordScrambleSentenceTable.gameObject;
                    isAppending = true;
                }
                // Setting transform.parent keeps the world position; the reposition requested next
                // puts the tile in its place in the new table.
                go.transform.parent = targetGO.transform;
            }
            refreshGrids();

            int indOfContent = -1;
            // Searches by reference to find the tile's unshuffled index; a missing entry equals
            // the default pair, which is checked below.
            KeyValuePair<int, ScriptContentVO> x = finalContentByLoc.FirstOrDefault(kvp => kvp.Value == content);
            if (!x.Equals(default(KeyValuePair<int, ScriptContentVO>)))
            {
                indOfContent = x.Key;
            }
            else
            {
                UnityEngine.Debug.LogError("wordButtonClicked: Could not find key for value with ID: " + content.id);
            }

            // A tile with no UIWordCloud parent is treated as a removal, since isAppending stays
            // false.
            if (isAppending)
            {
                wsCurrentSentence.Add(content);
                if (indOfContent >= 0)
                {
                    wsCurrentSentenceIndices.Add(indOfContent);
                }
            }
            else
            {
                // List.Remove drops only the first matching entry, which suffices because each
                // content and each index appears at most once.
                wsCurrentSentence.Remove(content);
                if (indOfContent >= 0)
                {
                    wsCurrentSentenceIndices.Remove(indOfContent);
                }
            }
        }

        /// <summary>
        /// Fills up to four buttons in the order given by buttonIndicesOrdered: the first button in
        /// that order gets correctAnswers[0] and later ones get incorrectAnswers in turn, and
        /// buttonsToAnswersMap records which answer went where.
        /// </summary>
        void setupChoice(ConversationUIParams cParams, bool cheatShowAnswer)
        {
            bool shuffle = cParams.shuffle;
            playerIsMale = cParams.playerIsMale;

            questionSpeaker = cParams.speaker;
            if (questionSpeaker != null)
            {
                speakerIsMale = questionSpeaker.isMale;
            }
            NGUITools.SetActive(uiHelper.choicePanel.gameObject, true);
            NGUITools.SetActive(uiHelper.wordScramblePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.feedbackPanel.gameObject, false);
            NGUITools.SetActive(uiHelper.sortingPanel.gameObject, false);

            // Seeded from cParams, so the same seed gives the same button order each time the
            // question is set up.
            System.Random rnd = new System.Random(cParams.randomSeed);
            UIButton[] buttons = new UIButton[] { uiHelper.button1, uiHelper.button2, uiHelper.button3, uiHelper.button4 };
            UILabel[] labels = new UILabel[] { uiHelper.button1Label, uiHelper.button2Label, uiHelper.button3Label, uiHelper.button4Label };

            List<int> indices = new List<int>();

            // One correct answer plus each incorrect one; only correctAnswers[0] is ever shown.
            int answerCount = 1;
            if (cParams.incorrectAnswers != null && cParams.incorrectAnswers.Count > 0)
            {
                answerCount += cParams.incorrectAnswers.Count;
            }

            // There are only four buttons, so anything past the fourth answer is dropped; with
            // five incorrect answers, answerCount goes from 6 to 4 and only the first three
            // incorrect ones appear.
            if (answerCount > 4)
            {
                UnityEngine.Debug.LogError((cParams.question != null ? cParams.question.id : "") + ":: question has move than 4 listed answers, this is not supported by the UI.");
                answerCount = 4; // hack cut off the rest
            }
            for (int j = 0; j < answerCount; ++j)
            {
                indices.Add(j);
            }

            for (int i = 0; i < buttons.Length; ++i)
            {
                bool buttonIsActive = (i < answerCount);
                // Each button's parent must have a child named WrongAnswer; its red marker from an
                // earlier voice answer is hidden again here.
                Transform wrongAnswerTransform = buttons[i].gameObject.transform.parent.Find("WrongAnswer");
                wrongAnswerTransform.gameObject.SetActive(false);

                NGUITools.SetActive(buttons[i].gameObject, buttonIsActive);
                NGUITools.SetActive(labels[i].gameObject, buttonIsActive);
            }
            if (shuffle)
            {
                // A non-empty stored order is reused so a retry after a wrong pick shows the same
                // layout; buttonClicked stores it on a wrong pick and clears it on a right one.
                if (Globals.Instance.Get<int[]>("adventure.choice_order").Length > 0)
                {
                    buttonIndicesOrdered = Globals.Instance.Get<int[]>("adventure.choice_order");
                }
                else
                {
                    // Sorts the indices by random keys to shuffle them; with three answers this
                    // might give 2, 0, 1.
                    buttonIndicesOrdered = indices.Select(x => new { x }).OrderBy(y => rnd.Next()).Select(y => y.x).ToArray();
                }
            }
            else
            {
                // Unshuffled, button 1 always carries the correct answer.
                buttonIndicesOrdered = indices.ToArray();
            }

            bool didSetCorrectAnswer = false;
            int incorrectAnswerIndex = 0;
            buttonsToAnswersMap.Clear();

            uiHelper.questionLabel.text = string.Empty;
            if (cParams.question != null)
            {
                string text = cParams.question.isInstructions ? cParams.question.textNative(speakerIsMale, playerIsMale) : cParams.question.textInstructed(speakerIsMale, playerIsMale);

                if (!string.IsNullOrEmpty(text))
                {
                    uiHelper.questionLabel.text = LanguageService.Instance.HandleText(text,uiHelper.questionLabel,
                        -1,Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }

            if (cParams.instructions != null)
            {
                string sheetInstruction = cParams.instructions.textNative();
                if (!string.IsNullOrEmpty(sheetInstruction))
                {
                    uiHelper.choiceInstructionsLabel.text = LanguageService.Instance.HandleText(sheetInstruction,
                        uiHelper.choiceInstructionsLabel,-1,Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                }
            }

            // With the order 2, 0, 1, button 3 gets the correct answer (-1), button 1 gets
            // incorrect answer 0, and button 2 gets incorrect answer 1.
            foreach (int i in buttonIndicesOrdered)
            {
                UIButton button = buttons[i];
                UILabel buttonLabel = labels[i];

                NGUITools.SetActive(button.gameObject, true);
                if (!didSetCorrectAnswer)
                {
                    // Answer texts use the player-first argument order, while question texts use
                    // the speaker-first order.
                    string text = cParams.correctAnswers[0].isInstructions ? cParams.correctAnswers[0].textNative(playerIsMale, speakerIsMale) : cParams.correctAnswers[0].textInstructed(playerIsMale, speakerIsMale);
                    if (!string.IsNullOrEmpty(text))
                    {
                        text = LanguageService.Instance.HandleText(text,buttonLabel,-1,
                            Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));

                        if (cheatShowAnswer)
                        {
                            // The NGUI color tag colors the correct answer's text when the cheat
                            // flag is set.
                            buttonLabel.text = "[006600]" + text;
                        }
                        else
                        {
                            buttonLabel.text = text;
                        }
                    }
                    // Use "special" index of -1 in this map to identify the correct answer button,
                    // since buttonIndicesOrdered causes the correct answer not to always be at the same button.
                    buttonsToAnswersMap[i] = -1;
                    didSetCorrectAnswer = true;
                }
                else
                {
                    // OnVoiceRecognitionResult compares recognized speech with these label texts,
                    // so they must hold the text as displayed after HandleText.
                    if (cParams.incorrectAnswers.Count > incorrectAnswerIndex)
                    {
                        string text = cParams.incorrectAnswers[incorrectAnswerIndex].isInstructions ? cParams.incorrectAnswers[incorrectAnswerIndex].textNative(playerIsMale, speakerIsMale) : cParams.incorrectAnswers[incorrectAnswerIndex].textInstructed(playerIsMale, speakerIsMale);
                        text = LanguageService.Instance.HandleText(text,buttonLabel,-1,
                            Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                        if (!string.IsNullOrEmpty(text))
                        {
                            buttonLabel.text = text;
                        }
                    }
                    buttonsToAnswersMap[i] = incorrectAnswerIndex;
                    ++incorrectAnswerIndex;
                }
            }
        }
        /// <summary>
        /// Sets up the view once: starts hidden through isLoading, fetches the helper, and
        /// subscribes to button, slider, tab and voice events; listeners are added without being
        /// removed here, so a second call would add them again.
        /// </summary>
        public void init()
        {
            isLoading = true;

            uiHelper = GetComponent<ConversationUIHelper>();

            EventDelegate.Add(uiHelper.button1.onClick, button1Clicked);
            EventDelegate.Add(uiHelper.button2.onClick, button2Clicked);
            EventDelegate.Add(uiHelper.button3.onClick, button3Clicked);
            EventDelegate.Add(uiHelper.button4.onClick, button4Clicked);
            EventDelegate.Add(uiHelper.ratingSlider.onChange, ratingClicked);
            EventDelegate.Add(uiHelper.ratingNAButton.onClick, ratingDismissed);
            EventDelegate.Add(uiHelper.questions.onChange, tabQuestionsClicked);
            EventDelegate.Add(uiHelper.history.onChange, tabHistoryClicked);
            EventDelegate.Add(uiHelper.wordScrambleSubmitButton.onClick, onWSSubmitButtonClicked);
            EventDelegate.Add(uiHelper.wordScrambleClearButton.onClick, onWSClearButtonClicked);
            EventDelegate.Add(uiHelper.sortingSubmitButton.onClick, onSortingSubmitButtonClicked);
            EventDelegate.Add(uiHelper.sortingClearButton.onClick, onSortingClearButtonClicked);

            NGUITools.SetActive(uiHelper.choicePanel.gameObject, true);            
            NGUITools.SetActive(uiHelper.wordScramblePanel.gameObject, false);
            NGUITools.SetActive(uiHelper.feedbackPanel.gameObject, false);
            NGUITools.SetActive(uiHelper.sortingPanel.gameObject, false);
            uiHelper.currentQuestionPanel.SetActive(true);            
            uiHelper.conversationHistoryPanel.SetActive(false);

            // Voice results arrive on the shared Dispatcher rather than the injected one: a
            // recognized phrase, a token list for word scramble, and the states for unrecognized
            // speech, too-short recordings and recording start.
            Dispatcher.Instance.AddListener<string>("ADV_VOICE_RESULT", OnVoiceRecognitionResult);
            Dispatcher.Instance.AddListener<List<string>>("ADV_SCRAMBLE_RESULT", OnWSVoiceResult);
            Dispatcher.Instance.AddListener("ADV_VOICE_UNRECOGNIZED", OnVoiceRecognitionUnrecognized);
            Dispatcher.Instance.AddListener("ADV_VOICE_TOO_SHORT", OnVoiceRecognitionHoldMic);
            Dispatcher.Instance.AddListener("ADV_START_RECORDING", DisableButtons);
            Globals.Instance.AddListener<AdvVoiceRecorder.ButtonVisibility>("runtime.adv.error", OnVoiceError, true);
        }

#region listeners
        /// <summary>
        /// Button numbers are one-based; buttonClicked subtracts one to reach the map index.
        /// </summary>
        void button1Clicked()
        {
            buttonClicked(1, uiHelper.button1);
        }

        void button2Clicked()
        {
            buttonClicked(2, uiHelper.button2);
        }

        void button3Clicked()
        {
            buttonClicked(3, uiHelper.button3);
        }

        void button4Clicked()
        {
            buttonClicked(4, uiHelper.button4);
        }

        void tabQuestionsClicked()
        {
            // The toggle fires on both selection and deselection; only selection switches the
            // panel.
            if (UIToggle.current.value)
            {
                TabClicked("Questions");
            }
        }

        void tabHistoryClicked()
        {
            if (UIToggle.current.value)
            {
                TabClicked("History");
            }
        }

        /// <summary>
        /// Takes every tile sitting in the sentence table back out through wordButtonClicked, which
        /// also empties wsCurrentSentence and its indices; the maps themselves are not changed, so
        /// iterating them here is safe.
        /// </summary>
        void onWSClearButtonClicked()
        {
            // Required a special search method since there are dictionaries with different keys are using the values to search for clear button
            foreach (KeyValuePair<int, GameObject> kvp in finalButtonsByLoc)
            {
                int index = kvp.Key;
                GameObject go = kvp.Value;
                UIWordCloud table = NGUITools.FindInParents<UIWordCloud>(go);
                if (table != null && table.gameObject.name == uiHelper.wordScrambleSentenceTable.name)
                {
                    wordButtonClicked(finalContentByLoc[index], go);
                }
            }
        }

        /// <summary>
        /// Moves every word in every category column back to the available area and resets the
        /// scroll positions, leaving the saved sorted-word map as it is.
        /// </summary>
        void onSortingClearButtonClicked()
        {

            UIDragDropContainer cont = NGUITools.FindInParents<UIDragDropContainer>(uiHelper.sortingAvailableTable.gameObject);
            List<Transform> sortingColumns = uiHelper.sortingCategoryGrid.GetChildList();
            UIScrollView sortingColGrid = uiHelper.sortingAvailableTable.transform.parent.GetComponent<UIScrollView>();
            sortingColGrid.ResetPosition();
            foreach (Transform catTable in sortingColumns)
            {
                UIScrollView catScroll = catTable.GetComponentInChildren<UIScrollView>();
                catScroll.ResetPosition();
                UIWordCloud cloud = catTable.GetComponentInChildren<UIWordCloud>();
                List<Transform> words = cloud.GetChildList();
                foreach (Transform word in words)
                {
                    // The word goes to the drag-drop container's reparent target when it has one,
                    // matching where dropped items land.
                    word.parent = (cont.reparentTarget != null)
                        ? cont.reparentTarget
                        : cont.transform;
                    Vector3 pos = word.localPosition;
                    // z is zeroed so the word lies in the same plane as the other widgets.
                    pos.z = 0f;
                    word.localPosition = pos;
                    // Lets NGUI find the word's new panel after the reparent.
                    NGUITools.MarkParentAsChanged(word.gameObject);
                }
                cloud.repositionNow = true;
                catScroll.ResetPosition();
            }
            uiHelper.sortingCategoryGrid.repositionNow = true;
            uiHelper.sortingAvailableTable.repositionNow = true;
            sortingColGrid.ResetPosition();
        }
        /// <summary>
        /// Counts misplaced words: any word left in the available table that isn't a distractor,
        /// plus any word in a column whose category doesn't list it; correctly placed words are
        /// collected for a possible retry.
        /// </summary>
        void onSortingSubmitButtonClicked()
        {
            int incorrectCount = 0;
            foreach (Transform go in uiHelper.sortingAvailableTable.transform)
            {
                string word = go.gameObject.GetComponentInChildren<UILabel>().text;
                // A correct word left unsorted adds one, while a distractor left here adds
                // nothing.
                incorrectCount = WordSortedCorrectly(word, "distractors") ? incorrectCount : incorrectCount + 1;
            }
            Dictionary<string, string> wordsSorted = new Dictionary<string, string>();
            foreach (Transform go in uiHelper.sortingCategoryGrid.transform)
            {
                // The column label is the sortingWords key, because setupSorting wrote the key
                // into that label unchanged.
                string category = go.gameObject.GetComponentInChildren<UILabel>().text;
                UIWordCloud parent = go.gameObject.GetComponentInChildren<UIWordCloud>();
                foreach (Transform word in parent.gameObject.transform)
                {
                    string text = word.gameObject.GetComponentInChildren<UILabel>().text;
                    if (WordSortedCorrectly(text, category))
                    {
                        if (!wordsSorted.ContainsKey(text))
                        {
                            // Only the first column a text is found in is kept when the same word
                            // text appears more than once.
                            wordsSorted.Add(text, category);
                        }
                    }
                    else
                    {
                        incorrectCount++;
                    }
                }

            }
            if (incorrectCount > 0)
            {
                // Saved so setupSorting can put these words back into their columns on the retry;
                // the payload 0 is sent in place of an answer index.
                Globals.Instance.Set("adventure.correctlySortedWords", wordsSorted);
                dispatcher.Dispatch(INCORRECT_ANSWER_EVENT, 0);
            }
            else
            {
                // An empty map clears the saved progress so the next sorting question starts
                // fresh.
                Globals.Instance.Set("adventure.correctlySortedWords", new Dictionary<string, string>());
                SparkleCorrectAnswer(uiHelper.sortingSubmitButton);
                dispatcher.Dispatch(CORRECT_ANSWER_EVENT);
            }
        }
        /// <summary>
        /// True when the category's word list has a word whose instructed text equals the given
        /// text; a category missing from sortingWords makes the lookup throw, and that is caught
        /// and reported as false.
        /// </summary>
        private bool WordSortedCorrectly(string word, string category)
        {
            try
            {
                var evaluatedListing = sortingWords[category].Where(x => x.textInstructed(playerIsMale, speakerIsMale) == word);
                if(evaluatedListing.Count() > 0)
                {
                    return true;
                }
            } catch(Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Builds the sentence by joining the tapped tiles' instructed texts with single spaces and
        /// compares it exactly, case and punctuation included, with the correct answer's instructed
        /// text.
        /// </summary>
        void onWSSubmitButtonClicked()
        {
            // use answer text instructed (correct instruction)
            string answerText = wsCorrectAnswer.textInstructed(playerIsMale, speakerIsMale);
            string sentenceText = string.Empty;
            foreach (ScriptContentVO content in wsCurrentSentence)
            {
                string txt = content.textInstructed(playerIsMale, speakerIsMale);
                sentenceText += txt + " ";
            }

            sentenceText = sentenceText.Trim();

            // On success two events go out, the word scramble event first and then the general
            // correct-answer event.
            if (sentenceText == answerText)
            {
                SparkleCorrectAnswer(uiHelper.wordScrambleSubmitButton);
                dispatcher.Dispatch(CORRECT_WORD_SCRAMBLE_ANSWER_EVENT);
                dispatcher.Dispatch(CORRECT_ANSWER_EVENT);
            }
            else
            {
                // The wrong sentence's indices are sent first, followed by the general incorrect
                // event with payload 0.
                dispatcher.Dispatch(INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT, wsCurrentSentenceIndices);
                dispatcher.Dispatch(INCORRECT_ANSWER_EVENT, 0);
            }
        }

        /// <summary>
        /// Rebuilds the sentence from recognized words: the sentence is cleared, then for each
        /// token every tile whose label equals it is toggled through wordButtonClicked, in token
        /// order.
        /// </summary>
        void OnWSVoiceResult(List<string> tokens)
        {
            onWSClearButtonClicked();
            foreach (string token in tokens)
            {
                foreach (KeyValuePair<int, GameObject> kvp in finalButtonsByLoc)
                {
                    if (kvp.Value.GetComponentInChildren<UILabel>().text == token)
                    {
                        wordButtonClicked(finalContentByLoc[kvp.Key], finalButtonsByLoc[kvp.Key]);
                    }
                }
            }
            // Submits half a second later through Invoke by method name, so
            // onWSSubmitButtonClicked must keep its name.
            Invoke("onWSSubmitButtonClicked", 0.5f);
        }

        /// <summary>
        /// Judges a choice button by its map entry and dispatches the result; a wrong pick also
        /// stores the current order so a retry keeps the layout, and showIncorrectFeedback marks
        /// the wrong button in red, which only voice answers request.
        /// </summary>
        void buttonClicked(int num, UIButton button, bool showIncorrectFeedback = false)
        {
            // The map is zero-based while button numbers start at 1; a button that received no
            // answer has no entry.
            int buttonIndex = num - 1;
            if (buttonsToAnswersMap[buttonIndex] == -1)    // -1 is the "special" answer key for identifying a correct answer button.
            {
                // An empty order makes the next shuffled choice question draw a new random order.
                Globals.Instance.Set("adventure.choice_order", new int[0]);
                SparkleCorrectAnswer(button);
                dispatcher.Dispatch(CORRECT_ANSWER_EVENT);
                if (Globals.Instance.Get<bool>(
                    "runtime.adv.inVoiceResponse"))
                {
                    AdvVoiceAnalytics.Instance.RecordingCorrect();
                }

            }
            else
            {
                Globals.Instance.Set("adventure.choice_order", buttonIndicesOrdered);
                if (showIncorrectFeedback)
                {
                    RedWrongAnswer(button);
                }

                // The payload is the incorrect answer's index, e.g. 1 for the second incorrect
                // answer.
                dispatcher.Dispatch(INCORRECT_ANSWER_EVENT, buttonsToAnswersMap[buttonIndex]);
                if (Globals.Instance.Get<bool>(
                    "runtime.adv.inVoiceResponse"))
                {
                    AdvVoiceAnalytics.Instance.RecordingWrong();
                }
            }
        }

        /// <summary>
        /// Recognized speech must match a label's text exactly; each button is checked separately,
        /// so equal labels on two buttons would both be clicked.
        /// </summary>
        void OnVoiceRecognitionResult(string response)
        {
            if (uiHelper.button1Label.text == response)
                buttonClicked(1, uiHelper.button1, true);
            if (uiHelper.button2Label.text == response)
                buttonClicked(2, uiHelper.button2, true);
            if (uiHelper.button3Label.text == response)
                buttonClicked(3, uiHelper.button3, true);
            if (uiHelper.button4Label.text == response)
                buttonClicked(4, uiHelper.button4, true);
        }

        /// <summary>
        /// These dispatch incorrect-answer events whose payloads are outside the range of answer
        /// indices, so listeners can tell them apart from a wrong pick.
        /// </summary>
        void OnVoiceRecognitionUnrecognized()
        {
            dispatcher.Dispatch(INCORRECT_ANSWER_EVENT, 999);
        }

        void OnVoiceRecognitionHoldMic()
        {
            dispatcher.Dispatch(INCORRECT_ANSWER_EVENT, 1000);
        }

        /// <summary>
        /// Finds the CorrectAnswer marker, first among the button's siblings and then among its
        /// children, shows it, and hands EffectComplete to the marker's component so
        /// FEEDBACK_COMPLETE_EVENT follows when the effect ends.
        /// </summary>
        void SparkleCorrectAnswer(UIButton button)
        {
            Transform buttonTransform = button.gameObject.transform.parent.Find("CorrectAnswer");;
            if (buttonTransform == null)
                buttonTransform = button.gameObject.transform.Find("CorrectAnswer");

            // With no marker found, neither feedback event is sent.
            if (buttonTransform != null)
            {
                buttonTransform.gameObject.SetActive(true);
                ConversationCorrectAnswerDeactivate cad = buttonTransform.gameObject.GetComponent<ConversationCorrectAnswerDeactivate>();
                // Assumes the marker carries a ConversationCorrectAnswerDeactivate component.
                cad.effectComplete = EffectComplete;
                dispatcher.Dispatch(FEEDBACK_BEGIN_EVENT);
            }
        }

        /// <summary>
        /// Same lookup as SparkleCorrectAnswer for a WrongAnswer marker; here the completion event
        /// comes from a fixed half-second Invoke.
        /// </summary>
        void RedWrongAnswer(UIButton button)
        {
            Transform buttonTransform = button.gameObject.transform.parent.Find("WrongAnswer");
            if (buttonTransform == null)
                buttonTransform = button.gameObject.transform.Find("WrongAnswer");

            if (buttonTransform != null)
            {
                buttonTransform.gameObject.SetActive(true);
                dispatcher.Dispatch(FEEDBACK_BEGIN_EVENT);
                Invoke("EffectComplete", 0.5f);
            }
        }

        void EffectComplete()
        {
            dispatcher.Dispatch(FEEDBACK_COMPLETE_EVENT);
        }

        /// <summary>
        /// Snaps the slider to a whole rating: adding 0.2 before multiplying by 5 and truncating
        /// rounds up, capped at 5; 0.1 gives (int)1.5 = 1 and snaps to 0.2, 0.5 gives (int)3.5 = 3
        /// and snaps to 0.6, and 1.0 gives 6, capped to 5.
        /// </summary>
        void ratingClicked()
        {
            // A value of 0 dispatches nothing, so the slider's starting position is never taken as
            // an answer.
            if (!isSnappingRating && uiHelper.ratingSlider.value > 0)
            {
                float val = uiHelper.ratingSlider.value + 0.2f;
                int rating = Mathf.Min((int)(val * 5), 5);
                dispatcher.Dispatch(RATING_ANSWER_EVENT, rating);
                isSnappingRating = true;
                uiHelper.ratingSlider.value = rating / 5f;
                isSnappingRating = false;
            }
        }
        void ratingDismissed()
        {
            // Dismissing sends a rating of 0, a value the slider path never sends.
            dispatcher.Dispatch(RATING_ANSWER_EVENT, 0);
        }
        #endregion

        void TabClicked(string tab)
        {
            SwitchPanels(tab);
        }

        /// <summary>
        /// Accepts only "Questions" or "History"; any other name logs an error and changes nothing.
        /// </summary>
        void SwitchPanels(string tab)
        {
            if (tab == "History")
            {
                uiHelper.currentQuestionPanel.SetActive(false);

                // The history scroll view and scrollbar are reset before the panel is shown so it
                // opens at the scrollbar's zero position.
                uiHelper.scrollView.ResetPosition();
                uiHelper.scrollView.UpdateScrollbars(true);
                uiHelper.scrollView.UpdatePosition();
                uiHelper.scrollBar.value = 0f;

                uiHelper.conversationHistoryPanel.SetActive(true);
            }
            else if (tab == "Questions")
            {
                uiHelper.currentQuestionPanel.SetActive(true);
                uiHelper.conversationHistoryPanel.SetActive(false);
            }
            else
            {
                UnityEngine.Debug.LogError("You must specify either Questions and History, no other names will work. Or change this code.");
            }
        }

        /// <summary>
        /// Adds one message row to the history grid, wired to the shared scroll view so dragging
        /// the row scrolls the list.
        /// </summary>
        public void AddMessageToHistory(string message)
        {
            uiHelper.scrollView.ResetPosition();
            // Instantiate creates the row at the root; it is parented to the grid below.
            GameObject newMessage = UnityEngine.Object.Instantiate(uiHelper.messagePrefab) ;
            UIDragScrollView scrollView = newMessage.GetComponentInChildren<UIDragScrollView>();
            scrollView.scrollView = uiHelper.scrollView;

            UILabel button = newMessage.GetComponentInChildren<UILabel>();

            button.text = message;
            newMessage.transform.parent = uiHelper.messageGrid.transform;
            // Local position and scale are reset after reparenting, because setting
            // transform.parent keeps world values that would be wrong under the grid.
            newMessage.transform.localPosition = Vector3.zero;
            newMessage.transform.localScale = Vector3.one;

            // The grid lays out the new row on its next update.
            uiHelper.messageGrid.repositionNow = true;
        }

        /// <summary>
        /// Builds a label text of "T " followed by the count when the count is zero or more.
        /// </summary>
        public void SetTranslates(int translates)
        {
            string translateText = "T ";
            if (translates >= 0)
                translateText += translates;
        }

    }
}
