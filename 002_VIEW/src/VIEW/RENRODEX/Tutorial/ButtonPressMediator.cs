/*
 * Relays the press reported by its ButtonPressView to the context as TUTORIAL_BUTTON_PRESSED,
 * carrying the widget. It then destroys both itself and the view component.
 */
using System;
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
    public class ButtonPressMediator : EventMediator
    {
        [Inject]
        public ButtonPressView view { get; set; }
	
		[Inject]
        public ITutorialService tutorialService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(ButtonPressView.PRESSED, OnSignaledPress);
            view.init();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ButtonPressView.PRESSED, OnSignaledPress);
        }

        private void OnSignaledPress(IEvent evt)
        {
            dispatcher.Dispatch(TutorialEvent.TUTORIAL_BUTTON_PRESSED, evt.data);

			// Only the two components are destroyed, not their game object, so the widget itself
			// stays in the scene.
			UnityEngine.Object.Destroy(this);
			UnityEngine.Object.Destroy(view);
        }
    }
}
