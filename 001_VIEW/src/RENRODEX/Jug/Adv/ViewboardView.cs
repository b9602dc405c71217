/*
 * Adds a Viewboard component in init and forwards channel selection to it. Touches are detected by
 * raycasting from the main camera. The first click on a board tunes it to the channel named by id.
 * Later clicks go to that channel's decoder controls, and the channel advances to its next item
 * when there is no decoder or the controls do not take the click.
 */
using System;
using System.Linq;
using VIEW.RENRODEX.Common;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;
using VIEW.Viewboards;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ViewboardView : strange.extensions.mediation.impl.View
    {
        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        public string id;
        internal const string CLICKED = "CLICKED";

        private Viewboard viewboard;
        /// <summary>
        /// Set only on the first click, not in init, so the board stays untuned until it is
        /// touched.
        /// </summary>
        private bool initialized = false;
        
        public void init()
        {
            // Both SetChannel overloads use this component, so init has to run before either is
            // called.
            viewboard = gameObject.AddComponent<Viewboard>();
            viewboard.init();
        }

        public void SetChannel(string channel)
        {
            viewboard.SetChannel(channel);
        }
        
        public void SetChannel(Channel channel)
        {
            viewboard.SetChannel(channel);
        }
        
        void Update()
        {
            RaycastHit hit;
            hit = new RaycastHit();
            // Each new touch casts a ray from the main camera and sends OnClicked to whatever it
            // hits, so one board's Update can click other objects; a board is clicked only by its own Update.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                {
                    // Construct a ray from the current touch coordinates
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    if (Physics.Raycast(ray, out hit) && (hit.transform.gameObject == gameObject || hit.transform.gameObject.GetComponent<ViewboardView>() == null))
                    {
                        hit.transform.gameObject.SendMessage("OnClicked");
                    }
                }
            }
        }
        
        void OnClicked()
        {
            if (!initialized)
            {
                SetChannel(id);
                initialized = true;
            }
            else
            {
                // The channel is looked up by id on every click, so an id with no channel makes
                // later clicks do nothing.
                Channel channel = ChannelGuide.Instance.GetChannel(id);
                if (channel != null )
                {
                    // With no decoder, the click advances the channel directly; with a decoder,
                    // Next runs only when OnClick returns false.
                    if (channel.decoder == null || !channel.decoder.controls.OnClick())
                    {
                        channel.Next();
                    }
                }
            }
        }
    }
}
