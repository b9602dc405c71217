using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Quest;

namespace Player
{
    /// <summary>
    /// The quest UI (QuestRoot, which builds QuestContext): the HUD bar of quest icons and the
    /// status page of a quest's steps (its close button the widget "quest_close"), each with the
    /// parts the editor gives it. No code loads a "Quest" scene by name: the adventure scene
    /// carries this UI, sharing the quest model with AdvContext. The icon and step rows are prefabs (assets) the views copy.
    /// </summary>
    public static class QuestScene
    {
        public static GameObject Build(Transform parent = null)
        {
            GameObject root = new GameObject("Quest");
            root.transform.parent = parent;
            // Built inactive, as a scene is loaded: the views wake with their parts given.
            root.SetActive(false);
            root.AddComponent<QuestRoot>();

            QuestIconBarView bar = Child<QuestIconBarView>(root, "QuestIconBar");
            Child<UIGrid>(bar.gameObject, "Grid");
            bar.iconPrefab = IconPrefab();

            QuestStatusView status = Child<QuestStatusView>(root, "QuestStatus");
            status.closeButton = Button(status.gameObject, "Close?tool=quest_close");
            status.titleLabel = Child<UILabel>(status.gameObject, "Title");
            UIScrollView scroll = Child<UIScrollView>(status.gameObject, "Scroll");
            status.stepListGrid = Child<UIGrid>(scroll.gameObject, "Steps");
            status.QuestStepView_Completed = StepPrefab("QuestStepView_Completed");
            status.QuestStepView_Current = StepPrefab("QuestStepView_Current");
            status.QuestStepView_NotStarted = StepPrefab("QuestStepView_NotStarted");
            root.SetActive(true);
            return root;
        }

        /// <summary>The HUD icon: a button (widget "quest_button") with its NEW/UPDATED/FINISHED markers.</summary>
        private static GameObject IconPrefab()
        {
            GameObject icon = Resources.Load<GameObject>("Quest/QuestHudIcon");
            icon.AddComponent<UISprite>();
            icon.AddComponent<BoxCollider>();
            icon.AddComponent<UIButton>();
            icon.AddComponent<UIClickIndex>();
            QuestIcon markers = icon.AddComponent<QuestIcon>();
            markers.statusNew = Marker(icon, "Quest/QuestHudIcon_New");
            markers.statusUpdated = Marker(icon, "Quest/QuestHudIcon_Updated");
            markers.statusFinishedNotRewarded = Marker(icon, "Quest/QuestHudIcon_Finished");
            return icon;
        }

        /// <summary>
        /// A step row: its go button (a widget with the click index, "STEP_button") and its
        /// description.
        /// </summary>
        private static GameObject StepPrefab(string name)
        {
            GameObject row = Resources.Load<GameObject>("Quest/" + name);
            GameObject button = Resources.Load<GameObject>("Quest/" + name + "_Go");
            button.transform.parent = row.transform;
            button.AddComponent<UISprite>();
            button.AddComponent<UIButton>();
            button.AddComponent<BoxCollider>();
            button.AddComponent<UIClickIndex>();
            GameObject label = Resources.Load<GameObject>("Quest/" + name + "_Label");
            label.transform.parent = row.transform;
            label.AddComponent<UILabel>();
            return row;
        }

        private static GameObject Marker(GameObject icon, string path)
        {
            GameObject marker = Resources.Load<GameObject>(path);
            marker.AddComponent<UISprite>();
            marker.transform.parent = icon.transform;
            return marker;
        }
    }
}
