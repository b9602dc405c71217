/*
 * Builds NGUI label markup that wraps each word or phoneme in a numbered url tag with a color. It
 * then places sprites or background objects over those words, using the character indices recorded
 * while the markup was built. SetWordColor runs first and produces the Indices list.
 * SetBackgroundColors, AddWordBackgrounds and SetAlert read that list to measure the label, so the
 * label must already show the returned markup. SetBackgroundColors and SetAlert reuse a
 * caller-owned cache of children and hide the surplus, while AddWordBackgrounds creates new
 * children on every call. SetHighlight then recolors the sprites from SetBackgroundColors
 * according to playback time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class LabelUtils
    {
        /// <summary>
        /// Inclusive character range of one piece inside the markup string returned by
        /// SetWordColor, not inside the plain text; last is first - 1 when the piece is empty.
        /// </summary>
        public class Indices
        {
            public int first;
            public int last;
        }

        /// <summary>
        /// Start and end of one piece, in the same units as the time passed to SetHighlight, which
        /// turns them into a progress value for that piece.
        /// </summary>
        public class AudioTime
        {
            public float start;
            public float end;
        }

        /// <summary>
        /// Insert url tags to all words so mouse detection works.
        /// Also return indices to all words.
        /// </summary>
        public static string SetWordColor(string text, string key, string[] peices, Color[] colors, Color defaultColor, bool[] underline, out List<Indices> indices)
        {
            // Pieces are located in key but their characters are copied from text at the same
            // positions, so text and key must line up character for character; Prompt passes the
            // sentence as text and its lower-case copy as key so matching ignores case.
            var sb = new StringBuilder();

            //protect against not closed labels somewhere else like in UI settings
            sb.Append("[url=-1][/url]");

            indices = new List<Indices>();

            // start is the search cursor in key, and each piece is searched for only after the
            // previous match, so repeated words map to successive occurrences. Example: key "hi
            // there", pieces {"hi","there"}: "hi" is at 0 so no leading text is added, the cursor
            // moves to 2, and "there" is found at 3, so the single space is copied before its url
            // tag.
            int start = 0;
            for (int i = 0; i < peices.Length; i++)
            {
                string peice = peices[i];

                int index = key.IndexOf(peice, start);

                int length = index - start;
                if (length > 0)
                {
                    // Gaps between pieces, like the trailing text, come from key, so only the
                    // matched pieces take their characters from text.
                    string leadingText = key.Substring(start, length);
                    sb.Append(leadingText);
                }

                //create url
                sb.Append("[url=" + i + "]");

                //set color
                if (colors != null && i < colors.Length)
                {
                    // Pieces past the end of colors, or all pieces when colors is null, get
                    // defaultColor; the [-] appended after the word closes this color.
                    sb.Append(colors[i].ToHexString());
                }
                else
                {
                    sb.Append(defaultColor.ToHexString());
                }

                //should underline?
                bool ul = false;
                if (underline != null && i < underline.Length && underline[i])
                {
                    sb.Append("[u]");
                    ul = true;
                }

                //append indice word with color
                int first = sb.Length;
                try
                {
                    // first and last come from the builder length, so they index into the markup
                    // including every tag appended so far, and these markup positions are what the
                    // label's bounds methods receive later.
                    sb.Append(text.Substring(index, peice.Length));
                }
                catch
                {
                    Debug.Log("got it");
                }

                int last = sb.Length - 1;

                //record indices
                var indice = new Indices() { first = first, last = last };
                indices.Add(indice);

                // Tags close in reverse order of opening: underline, then color, then url.
                if (ul)
                {
                    sb.Append("[/u]");
                }

                //reset color
                sb.Append("[-]");

                sb.Append("[/url]");

                //Track index
                start = index + peice.Length;
            }

            //append trailing
            string trailing = key.Substring(start);
            sb.Append(trailing);

            return sb.ToString();
        }

        public static void SetBackgroundColors(
            GameObject parent,
            GameObject prefab,
            List<GameObject> cache,
            UILabel label,
            string text,
            List<Indices> indices,
            Color[] colors,
            Color defaultColor,
            out List<UISprite> backgrounds)
        {
            // One sprite per entry in indices is taken from cache in order, and new children of
            // parent are added when the cache runs short; backgrounds keeps that order, which lets
            // SetHighlight pair sprite i with timing i.
            backgrounds = new List<UISprite>();

            int cacheIndex = 0;
            foreach (var index in indices)
            {
                // World bounds give the position and local bounds give the size; the size is
                // truncated to whole units by the int casts, so a word 0.9 wide gets width 0.
                Bounds b1 = label.GetCharacterWorldBoundsBetweenIndices(index.first, index.last, true);//fixes last character issue
                Debug.DrawLine(b1.min, b1.max, Color.blue);

                Bounds b2 = label.GetCharacterBoundsBetweenIndices(index.first, index.last, true);

                while (cacheIndex >= cache.Count)
                {
                    var child = NGUITools.AddChild(parent, prefab);
                    cache.Add(child);
                }
                cache[cacheIndex].SetActive(true);

                var sprite = cache[cacheIndex].GetComponent<UISprite>();
                backgrounds.Add(sprite);

                sprite.SetDimensions((int)b2.size.x, (int)b2.size.y);
                sprite.transform.position = b1.center;

                // Colors are matched by word position, and missing entries fall back to
                // defaultColor.
                if (colors != null && cacheIndex < colors.Length)
                {
                    sprite.color = colors[cacheIndex];
                }
                else
                {
                    sprite.color = defaultColor;
                }

                cacheIndex++;
            }

            //hide any unused index
            for (; cacheIndex < cache.Count; cacheIndex++)
            {
                // Cached objects beyond the current word count are deactivated, not destroyed, so
                // a later call with more words can reuse them.
                cache[cacheIndex].SetActive(false);
            }

        }



        public static List<GameObject> AddWordBackgrounds(
                    GameObject parent,
                    GameObject prefab,
                    UILabel label,
                    List<Indices> indices,
                    bool[] highlighted = null,
                    Data.AudioTime[] timings = null)
        {
            // Unlike SetBackgroundColors, this always instantiates new children, so the caller
            // owns the returned list and must destroy it before the next call, as Phonemes and
            // Prompt do in DestroyOldBackgrounds.
            var backgrounds = new List<GameObject>();

            for (int index = 0; index < indices.Count; index++)
            {
                var i = indices[index];
                Bounds b1 = label.GetCharacterWorldBoundsBetweenIndices(i.first, i.last, true);//fixes last character issue
                Debug.DrawLine(b1.min, b1.max, Color.blue);

                Bounds b2 = label.GetCharacterBoundsBetweenIndices(i.first, i.last, true);

                var background = NGUITools.AddChild(parent, prefab);
                backgrounds.Add(background);
                // The prefab must carry a LabelBackground; it is sized and placed the same way
                // SetBackgroundColors handles its sprites.
                var lb = background.GetComponent<LabelBackground>();
                lb.width = (int)b2.size.x;
                lb.height = (int)b2.size.y;
                lb.transform.position = b1.center;
                if (timings != null && index < timings.Length)
                {
                    lb.start = timings[index].start;
                    lb.end = timings[index].end;
                }
                else
                {
                    // Words without a timing get -100 for both start and end.
                    lb.start = -100;
                    lb.end = -100;
                }

                // When highlighted is null or shorter than indices, special keeps the prefab's
                // value.
                if (highlighted != null && index < highlighted.Length)
                {
                    lb.special = highlighted[index];
                }
            }

            return backgrounds;
        }


        public static void SetHighlight(float time, float maxTime, float highlightRamp, AudioTime[] audioTimes, List<UISprite> backgrounds, Color[] backgroundColors, Color[] highlightColors, Color defaultBackground, Color defaultHighlight)
        {
            // Weight m blends background b toward highlight h, following normalized progress t =
            // (time - start) / (end - start): 0 before the ramp, rising over highlightRamp of t
            // before the piece, 1 while it plays, then falling over highlightRamp after it.
            // Example with start 1, end 2 and ramp 0.2: time 0.9 gives t = -0.1 and m = 0.5, time
            // 1.5 gives m = 1, and time 2.1 gives t = 1.1 and m = 0.5.
            for (int i = 0; i < audioTimes.Length; i++)
            {
                // Timings beyond the number of sprites are ignored.
                if (i >= backgrounds.Count)
                {
                    break;
                }

                AudioTime timing = audioTimes[i];
                float t = (time - timing.start) / (timing.end - timing.start);

                Color b = defaultBackground;
                if (backgroundColors != null && i < backgroundColors.Length)
                {
                    b = backgroundColors[i];
                }
                Color h = defaultHighlight;
                if (highlightColors != null && i < highlightColors.Length)
                {
                    h = highlightColors[i];
                }

                // Every sprite that has a timing is enabled on each call, whatever its weight.
                backgrounds[i].enabled = true;

                float m = 0;
                if (t < -highlightRamp)
                {
                    //B
                }
                else if (t < 0)
                {
                    //A2 -> C
                    m = 1 + t / highlightRamp;
                }
                else if (t < 1)
                {
                    //C2 -> D
                    m = 1;
                }
                else if (t < 1 + highlightRamp)
                {
                    //D2 -> E
                    m = 1 - (t - 1) / highlightRamp;
                }
                else
                {
                    //E
                }

                //Ramp down for last few parts so it at least ends on a non zero color
                if (time + highlightRamp > maxTime && m > 0)
                {
                    // Near the end of playback, m is capped by a ramp falling from 1 at maxTime -
                    // highlightRamp to 0 at maxTime. Example: maxTime 3, ramp 0.2 and time 2.9
                    // give 1 - 0.1/0.2 = 0.5, so a fully lit piece shows half its highlight.
                    float ramp = 1 - (time + highlightRamp - maxTime) / highlightRamp;
                    if (ramp < m)
                    {
                        m = ramp;
                    }
                }

                // Linear blend: m = 0 gives b exactly and m = 1 gives h.
                Color colorOut = m * h + (1 - m) * b;
                backgrounds[i].color = colorOut;
            }
        }

        public static void SetAlert(
                             GameObject parent,
                            GameObject prefab,
                            List<GameObject> cache,
                            UILabel label,
                            string text,
                            List<Indices> indices,
                            bool[] alerts,
                            out List<GameObject> backgrounds)
        {
            // alerts holds one slot per gap around the words: slot 0 is before the first word,
            // slot i lies between words i-1 and i, and slot indices.Count is after the last. So 3
            // words allow up to 4 alerts, and any longer array is cut off by the loop bound.
            backgrounds = new List<GameObject>();

            //now add all alerts
            int alertIndex = 0;
            if (alerts != null && alerts.Length > 0)
            {
                for (int i = 0; i < alerts.Length && i < indices.Count + 1; i++)
                {
                    bool alert = alerts[i];

                    if (!alert)
                    {
                        continue;
                    }

                    Indices prev = null;
                    Indices next = null;

                    if (i > 0)
                    {
                        prev = indices[i - 1];
                    }
                    if (i < indices.Count)
                    {
                        next = indices[i];
                    }

                    // Markers use the same grow-on-demand cache as SetBackgroundColors and are
                    // filled in order, one for each true slot.
                    while (alertIndex >= cache.Count)
                    {
                        var child = NGUITools.AddChild(parent, prefab);
                        cache.Add(child);
                    }

                    cache[alertIndex].SetActive(true);
                    backgrounds.Add(cache[alertIndex]);

                    Bounds b;
                    // Between two words, the marker goes to the center of the bounds from the
                    // previous word's last character to the next word's first.
                    if (prev != null && next != null)
                    {
                        b = label.GetCharacterWorldBoundsBetweenIndices(prev.last, next.first, true);
                        Debug.DrawLine(b.min, b.max, Color.red, 10);

                        //use the midpoint indices for better accuracy if its right in between two characters
                        cache[alertIndex].transform.position = b.center;
                    }
                    else if (prev != null)
                    {
                        // After the last word, the marker sits at the right edge of that word's
                        // final character.
                        b = label.GetCharacterWorldBoundsBetweenIndices(prev.last, prev.last, true);
                        Debug.DrawLine(b.min, b.max, Color.red, 10);

                        //use the maximum indices for better smoother experience
                        Vector3 center = new Vector3(b.max.x, b.center.y, b.center.z);
                        cache[alertIndex].transform.position = center;
                    }
                    else if (next != null)
                    {
                        // Before the first word, the marker sits at the left edge of that word's
                        // first character.
                        b = label.GetCharacterWorldBoundsBetweenIndices(next.first, next.first, true);
                        Debug.DrawLine(b.min, b.max, Color.red, 10);

                        //use the minimum indices for better smoother experience
                        Vector3 center = new Vector3(b.min.x, b.center.y, b.center.z);
                        cache[alertIndex].transform.position = center;
                    }

                    // When neither neighbour exists, which happens only for slot 0 with no words,
                    // the object is activated but keeps its previous position.
                    alertIndex++;
                }
            }

            //hide any unused index
            for (; alertIndex < cache.Count; alertIndex++)
            {
                // Leftover cached markers are hidden, including every marker when alerts is null
                // or empty.
                cache[alertIndex].SetActive(false);
            }
        }

    }
}
