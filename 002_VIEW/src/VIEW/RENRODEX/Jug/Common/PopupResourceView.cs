/*
 * Displays one resource count in an NGUI label and animates the number toward new values.
 * SetResources snaps the label to the matching resource's count and loads its icon. UpdateResource
 * records a new target, plays the icon animation and sound, and in PEEK_ON_CHANGE mode shows the
 * view. Each frame, Update calls UpdateResourceUIElements, which moves count toward countEnd over
 * at most maxCountTime seconds. In PEEK_ON_CHANGE mode the view hides itself once the label has
 * stayed unchanged for peekDelay seconds, and only ResourceVO entries whose id equals the name of
 * resourceType are used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class PopupResourceView : RENRODEX.Common.BaseMenuView
    {
        /// <summary>
        /// Chooses whether the view stays visible or appears only while the count is changing; init
        /// applies the starting visibility from it.
        /// </summary>
        public enum VisibilityMode
        {
            ALWAYS_SHOW,
            PEEK_ON_CHANGE
        }
        
        public UILabel label;
        public UITexture icon;
        public Animator animator;

        // the current display value of this NGUI Label
        private int count;
        // the most recent ViewModel resource vo count
        private int countStart;
        // the "update-to" value of the count
        private int countEnd;
        /// <summary>
        /// Seconds elapsed in the current count-up; UpdateResourceDisplay resets it to 0 and
        /// UpdateResourceUIElements advances it.
        /// </summary>
        private float countTimer;
        
        /// <summary>
        /// Upper bound in seconds for a count-up; once countTimer passes it the label jumps to
        /// countEnd.
        /// </summary>
        public float maxCountTime = 1.0f;
        /// <summary>
        /// Lowest speed of a count-up in units per second, so small changes still move visibly
        /// instead of being held at the start by the truncated lerp.
        /// </summary>
        public float minCountPerSecond = 10.0f;
        
        public ResourceVO.ResourceType resourceType;
        public VisibilityMode visibilityMode = VisibilityMode.ALWAYS_SHOW;
        public float peekDelay = 1.0f;
        /// <summary>
        /// Seconds since the label last changed; compared with peekDelay to hide a PEEK_ON_CHANGE
        /// view.
        /// </summary>
        private float peekTimer = 0.0f;

        // a polled event that starts to run if you give an "jump" in the witness
        // and gets cancelled if there is another update, then it will update value to the end update
        private float lastUpdateTime = 0f;
        /// <summary>
        /// If no count-up frame has run yet and more than this many seconds have passed since the
        /// last UpdateResource, the label snaps to the target instead of animating.
        /// </summary>
        public float countUpTimout = 1.0f;

        public AudioSource audioSource;

        public override void init()
        {
            base.init();
            if (visibilityMode == VisibilityMode.ALWAYS_SHOW)
            {
                SetVisible(true);
            }
            else if (visibilityMode == VisibilityMode.PEEK_ON_CHANGE)
            {
                SetVisible(false);
            }
        }

		public override void Update ()
		{
            // The label update runs before the hide check, so a frame that moved the number never
            // counts toward peekDelay.
            bool updatedLabel = UpdateResourceUIElements();
            if (updatedLabel)
            {
                // the ui element was just updated, reset the timer
                peekTimer = 0.0f;
            }
            else
            {
                // The timer only runs in PEEK_ON_CHANGE mode while showing, so an ALWAYS_SHOW view
                // is never hidden here.
                if (visibilityMode == VisibilityMode.PEEK_ON_CHANGE && Showing)
                {
                    peekTimer += Time.deltaTime;
                    if (peekTimer >= peekDelay)
                    {
                        Hide();
                    }
                }
            }
            base.Update();
		}

        /// <summary>
        /// Moves count one step toward countEnd and writes it to the label, returning true only
        /// when count differed from countEnd this frame. The step is the larger of a linear lerp
        /// over maxCountTime and a minimum of minCountPerSecond per elapsed second. With countStart
        /// 0, countEnd 3, minCountPerSecond 10 and countTimer 0.2, countPerSecond is 2 and
        /// interpTerm is (int)0.6 = 0, so r is 2/3 and count becomes 2. With countEnd 100 at
        /// countTimer 0.5, interpTerm 50 beats 5 and count is 50.
        /// </summary>
        private bool UpdateResourceUIElements()
        {
            bool updatedLabel = false;
            if (countEnd != count)
            {
                // special check if a fresh update is being triggered
                // otherwise you will get partial, unsightly updates
                if (countTimer == 0 && (Time.time - lastUpdateTime > countUpTimout))
                {
                    count = countEnd;
                }
                else
                {
                    countTimer += Time.deltaTime;

                    // if the number of secords that have elapsed is greater than the allocated
                    // max time, set the count to the intended value
                    if (countTimer > maxCountTime)
                    {
                        count = countEnd;
                    }
                    else
                    {
                        // Units the minimum rate would have covered so far, truncated to an int.
                        int countPerSecond = (int)(countTimer * minCountPerSecond);
                        // Linear position between start and end at this fraction of maxCountTime,
                        // also truncated toward zero.
                        int interpTerm = (int)Mathf.Lerp(countStart, countEnd, countTimer / maxCountTime);

                        if (countPerSecond > Mathf.Abs(interpTerm - countStart))
                        {
                            // Fraction of the whole change that the minimum rate has covered; 1 or
                            // more means the target is reached.
                            float r = Mathf.Abs((float)countPerSecond / (countEnd - countStart));
                            // this will except any funky maths if divided by 0
                            if (r >= 1f)
                            {
                                count = countEnd;
                            }
                            else
                            {
                                count = Mathf.RoundToInt((r) * (countEnd - countStart) + countStart);
                            }
                        }
                        else
                        {
                            count = interpTerm;
                        }
                    }
                }
                // The label is written on every frame the count is still moving, even when the
                // step left count unchanged.
                label.text = ""+count;
                updatedLabel = true;
            }
            return updatedLabel;
        }

        /// <summary>
        /// Hands every entry to SetResource; entries for other resource types are ignored, and the
        /// last matching entry sets the final value.
        /// </summary>
        public void SetResources(List<ResourceVO> resources)
        {
            foreach (ResourceVO resource in resources)
            {
                SetResource(resource);
            }
        }

        private void SetResource(ResourceVO resource)
        {
            if (resource.id == resourceType.ToString())
            {
                SetResourceDisplay(resource);
            }
        }

        /// <summary>
        /// Snaps to the value with no animation: count and countEnd are both set, so the next
        /// UpdateResourceUIElements sees no difference. The icon download starts only when the VO
        /// has an icon URL and an icon texture is assigned.
        /// </summary>
        void SetResourceDisplay(VIEW.RENRODEX.Jug.Common.ResourceVO vo)
        {
            if (vo.iconURL != null && icon != null)
            {
                DownloadImage(vo.iconURL, icon);
            }

            countEnd = vo.currentCount;
            count = vo.currentCount;
            label.text = "" + vo.currentCount;
        }

        public void UpdateResource(ResourceVO resource)
        {
            if (resource.id == resourceType.ToString())
            {
                UpdateResourceDisplay(resource);
            }
        }

        /// <summary>
        /// Starts a count-up from the value currently shown, even if an earlier count-up was
        /// midway, by taking countStart from count and clearing countTimer; lastUpdateTime feeds
        /// the snap check in UpdateResourceUIElements.
        /// </summary>
        void UpdateResourceDisplay (VIEW.RENRODEX.Jug.Common.ResourceVO vo) {
            countEnd = vo.currentCount;
            countStart = count;
            countTimer = 0;
            lastUpdateTime = Time.time;

            // Animation, sound and peek only happen when the new value differs from what is shown;
            // an equal value just records the timing.
            if (countEnd != count)
            {
                // The icon animation restarts at its first frame, and the one-shot sound can only
                // play when the animator object is active in the hierarchy.
                if (animator != null  && animator.gameObject.activeInHierarchy)
                {
                    animator.Play("ResourceIcon_Play", 0, 0f);
                    if (audioSource != null && audioSource.clip != null)
                    {
                        audioSource.PlayOneShot(audioSource.clip);
                    }
                }

                if (visibilityMode == VisibilityMode.PEEK_ON_CHANGE && !Showing)
                {
                    Show();
                }
            }


        }
    }
}
