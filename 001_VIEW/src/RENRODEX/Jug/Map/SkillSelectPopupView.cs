/*
 * Builds one button per skill level from the skill_level_info config string and lays the buttons
 * out in a grid.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Map
{
    public class SkillSelectPopupView : MonoBehaviour
    {
        public UIGrid LevelButtonGrid;
        public GameObject ButtonPrefab;

        private void Start()
        {
            string skill_info = Globals.Instance.Get<string>("sheet.config.skill_level_info.value");
            // Entries are separated by "||" and fields by "|", with the label's string key first
            // and the skill value second. For example, "a|1||b|2" gives two buttons; the first
            // shows sheet.strings.a.text and runs "set_skill 1" followed by the lowercased
            // open_adventure_on_skill_select value.
            string[] button_infos = skill_info.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries );

            foreach (string button_info in button_infos)
            {
                string[] tokens = button_info.Split(new string[] { "|" }, StringSplitOptions.None);

                GameObject button_go = NGUITools.AddChild(LevelButtonGrid.gameObject, ButtonPrefab);
                button_go.GetComponentInChildren<StringView>().variable = "sheet.strings." + tokens[0] + ".text";
                button_go.GetComponentInChildren<CommandView>().command = "set_skill " + tokens[1] + " " + Globals.Instance.Get<string>("sheet.config.open_adventure_on_skill_select.value").ToLower();
            }

            // The grid must be repositioned after children are added so that it lays them out.
            LevelButtonGrid.Reposition();
        }

    }
}
