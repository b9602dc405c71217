using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// A table of word buttons laid out like text: left to right, wrapping to a new row when the
    /// next word would pass maxWidth. Used for the word scramble's available words and sentence,
    /// and for the sorting columns; ConversationUIView finds it above a word to learn which side
    /// the word is on.
    /// </summary>
    public class UIWordCloud : UITable
    {
        public float maxWidth = 600f;
        public Vector2 spacing = new Vector2(8f, 8f);

        protected override void Start()
        {
            Flow();
        }

        protected override void Update()
        {
            if (repositionNow)
            {
                Flow();
            }
        }

        private void Flow()
        {
            repositionNow = false;
            float x = 0f;
            float y = 0f;
            float rowHeight = 0f;
            foreach (Transform child in GetChildList())
            {
                UIWidget w = child.GetComponent<UIWidget>() ?? child.GetComponentInChildren<UIWidget>();
                float width = w != null ? w.width : 0f;
                float height = w != null ? w.height : 0f;
                if (x > 0f && x + width > maxWidth)
                {
                    x = 0f;
                    y -= rowHeight + spacing.y;
                    rowHeight = 0f;
                }
                child.localPosition = new Vector3(x, y, child.localPosition.z);
                x += width + spacing.x;
                rowHeight = Mathf.Max(rowHeight, height);
            }
        }
    }
}
