using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The widgets of the conversation UI prefab, wired in the scene, that ConversationUIView
    /// drives: the four answer modes (choice, feedback rating, word scramble, sorting), the
    /// question header and the history tab.
    /// </summary>
    public class ConversationUIHelper : MonoBehaviour
    {
        // question header and tabs
        public UILabel questionLabel;
        public UILabel questionProgressLabel;
        public UIToggle questions;
        public UIToggle history;
        public GameObject currentQuestionPanel;
        public GameObject conversationHistoryPanel;

        // multiple choice
        public GameObject choicePanel;
        public UILabel choiceInstructionsLabel;
        public UIButton button1;
        public UIButton button2;
        public UIButton button3;
        public UIButton button4;
        public UILabel button1Label;
        public UILabel button2Label;
        public UILabel button3Label;
        public UILabel button4Label;

        // feedback rating
        public GameObject feedbackPanel;
        public UILabel feedbackInstructionsLabel;
        public UILabel ratingQuestion;
        public UISlider ratingSlider;
        public UIButton ratingNAButton;

        // word scramble
        public GameObject wordScramblePanel;
        public UILabel wordScrambleInstructionsLabel;
        public UIWordCloud wordScrambleAvailableTable;
        public UIWordCloud wordScrambleSentenceTable;
        public GameObject wordScrambleTextPrefab;
        public UIButton wordScrambleSubmitButton;
        public UIButton wordScrambleClearButton;

        // sorting
        public GameObject sortingPanel;
        public UILabel sortingInstructionLabel;
        public UIWordCloud sortingAvailableTable;
        public UIGrid sortingCategoryGrid;
        public GameObject sortingCategoryPrefab;
        public GameObject sortingWordPrefab;
        public UIButton sortingSubmitButton;
        public UIButton sortingClearButton;

        // history
        public UIScrollView scrollView;
        public UIScrollBar scrollBar;
        public UITable messageGrid;
        public GameObject messagePrefab;
    }
}
