/*
 * Registry mapping string ids to NGUI widgets, which console commands use to find a widget by
 * name. Removing an entry also clears that widget's highlights in the tutorial service.
 * PostConstruct publishes the injected instance in a static field. Widgets is a singleton front
 * end that forwards each call to that instance; before injection runs, it does nothing and returns
 * null or false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Tutorial
{
    public class WidgetService : IWidgetService
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public ITutorialService tutorialService { get; set; }

        /// <summary>
        /// Set in PostConstruct; if more than one WidgetService is constructed, the last one is
        /// kept.
        /// </summary>
        public static WidgetService instance;

        Dictionary<string, UIWidget> buttons = new Dictionary<string, UIWidget>();

        [PostConstruct]
        public void PostConstruct() 
        {
            instance = this;
        }

        /// <summary>
        /// Adding an existing id replaces its widget, so only the latest widget per id is kept.
        /// </summary>
        public void Add(string id, UIWidget w)
        {
            if(!buttons.ContainsKey(id))
            {
                buttons.Add(id, w);
            }
            else
            {
                buttons[id] = w;
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public UIWidget Get(string id)
        {
            if(buttons.ContainsKey(id))
            {
                return buttons[id];
            }

            return null;
        }

        public void Remove(string id)
        {
            if(buttons.ContainsKey(id))
            {
				// Highlights are cleared before the entry is dropped, so views stop showing
				// effects for the widget.
				tutorialService.RemoveHighlight(buttons[id]);
                buttons.Remove(id);
			}
        }

		/// <summary>
		/// Removes only when the id still maps to this exact widget. A widget that was replaced
		/// under the same id therefore cannot remove its replacement.
		/// </summary>
		public void Remove(string id, UIWidget w)
		{
			if(buttons.ContainsKey(id) && buttons[id] == w)
			{
				tutorialService.RemoveHighlight(buttons[id]);
				buttons.Remove(id);
			}
		}

        public bool Contains(string id)
        {
            return buttons.ContainsKey(id);
        }

        /// <summary>
        /// Unlike Remove, this empties the map without clearing any highlights.
        /// </summary>
        public void Clear()
        {
            buttons.Clear();
        }
    }

    public sealed class Widgets
    {
        /// <summary>
        /// Created once when the class is first used; all members delegate to
        /// WidgetService.instance.
        /// </summary>
        static Widgets instance = new Widgets();

        private Widgets() { }

        public static Widgets Instance
        {
            get
            {
                return instance;
            }
        }

        public void Add(string id, UIWidget w)
        {
            if(WidgetService.instance != null)
            {
                WidgetService.instance.Add(id, w);
            }
        }

        public UIWidget Get(string id)
        {
            if(WidgetService.instance != null)
            {
                return WidgetService.instance.Get(id);
            }

            return null;
        }

        public void Remove(string id)
        {
            if(WidgetService.instance != null)
            {
                WidgetService.instance.Remove(id);
            }
        }

        public void Remove(string id, UIWidget w)
		{
            if (WidgetService.instance != null)
            {
                WidgetService.instance.Remove(id, w);
            }
        }

        public bool Contains(string id)
        {
            if(WidgetService.instance != null)
			{
				return WidgetService.instance.Contains(id);
			}

            return false;
        }

        public void Clear()
        {
            if(WidgetService.instance != null)
            {
                WidgetService.instance.Clear();
            }
        }
    }
}
