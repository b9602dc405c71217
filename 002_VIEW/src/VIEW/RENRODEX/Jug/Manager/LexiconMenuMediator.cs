/*
 * Shows or hides the lexicon menu from the model's showLexiconMenu flag, applied on register and
 * on each MODEL_LEXICON_MENU_VISIBILITY_CHANGED event. A Dictionary screen view is logged to
 * analytics each time that event shows the menu. The mediator also subscribes to the view's CLOSE
 * and OPEN events.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class LexiconMenuMediator : EventMediator
	{
		
		
		[Inject]
		public LexiconMenuView view
		{
			get;
			set;
		}
		
		[Inject]
		public IManagerModel model
		{
			get;
			set;
		}
		
		[Inject]
		public IObjectivesModel objectivesModel
		{
			get;
			set;
		}
		
		[Inject (ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher
		{
			get;
			set;
		}

		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics
		{
			get;
			set;
		}


		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(LexiconMenuView.CLOSE,OnClose);
			view.dispatcher.AddListener(LexiconMenuView.OPEN,OnOpen);
			dispatcher.AddListener("MODEL_LEXICON_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			
			// The initial visibility goes through SetVisible, not OnVisibilityChange, so no screen
			// view is logged when the menu is already showing at registration.
			view.SetVisible(model.showLexiconMenu);
		}
		
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(DictionaryMenuView.CLOSE,OnClose);
			view.dispatcher.RemoveListener(DictionaryMenuView.OPEN,OnOpen);
			dispatcher.RemoveListener("MODEL_LEXICON_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
		}
		
		private void OnVisibilityChange()
		{
			if(model.showLexiconMenu)
			{
				
				view.Show();	
				analytics.LogScreen("Dictionary", null);
			}
			else
			{
				view.Hide();
			}
		}
		
		private void OnClose()
		{
		}
		
		private void OnOpen()
		{

		}
		
		
	}
}
