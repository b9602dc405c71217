/*
 * Represents one option button in the test options menu. The owning view writes its Value, index
 * and Text, and SetState shows at most one of three marker objects: one for the running option,
 * one for the chosen override, and one for an option that is both.
 */
using UnityEngine;


namespace VIEW.RENRODEX.Jug.Manager
{
    public class ABTestOptionView : VIEW.RENRODEX.Common.BaseMenuView
    {
        public UILabel optionLabel;
        public GameObject selectedAndActiveObject, selectedNotActiveObject, activeNotSelectedObject;

        private string labelText;

        public int index = 0;
        public string Value;

        public string Text
        {
            get
            {
                return labelText;
            }
            set
            {
                SetText(value);
            }
        }

        /// <summary>
        /// Text is stored only after the label is assigned. Without a label, it logs an error and
        /// the getter keeps returning the previous text.
        /// </summary>
        private void SetText(string newText)
        {
            if (optionLabel != null)
            {
                optionLabel.text = newText;
                labelText = newText;
            }
            else
            {
                Debug.LogError("Optionsbutton needs UILabel assignment");
            }
        }

        public enum state
        {
            NotSelected,
            SelectedAndActive,
            SelectedNotActive,
            ActiveNotSelected,
        }

        /// <summary>
        /// Every call first hides all three markers, so NotSelected, which has no case, leaves none
        /// shown.
        /// </summary>
        public void SetState(state s)
        {
            ClearCurrentState();
            switch (s)
            {
                case state.ActiveNotSelected:
                    activeNotSelectedObject.SetActive(true);
                    break;
                case state.SelectedAndActive:
                    selectedAndActiveObject.SetActive(true);
                    break;
                case state.SelectedNotActive:
                    selectedNotActiveObject.SetActive(true);
                    break;
            }
        }

        public void ClearCurrentState()
        {
            selectedAndActiveObject.SetActive(false);
            selectedNotActiveObject.SetActive(false);
            activeNotSelectedObject.SetActive(false);
        }
    }
}
