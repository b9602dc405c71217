/*
 * Holds the manager module's UI visibility flags plus a module name and the login state. Each flag
 * setter stores the value and then dispatches a fixed event name on the context dispatcher so
 * views and commands can react, and it does so even if the value did not change. The inventory
 * panel is the exception: while lockInventoryPanel is true and the panel is shown, setting it is
 * ignored and no event fires.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager {
	public class ManagerModel : IManagerModel {

		/// <summary>
		/// Setters use this dispatcher directly, so no visibility property can be set before
		/// injection.
		/// </summary>
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher				{ get; set; }

		// VIEW Visibility options - modify from here and the view will toggle it's visibility.
		///////////////////////////////////////////////////////////////////////
		private bool _showGameMenu				= false;
		private bool _showShareMenu				= false;
		private bool _showOptionButton          = false;
		private bool _showExitButton 			= false;

		private bool _showInventoryPanel		= false;

		private bool _showAccountSettingsMenu 	= false;
		private bool _showDictionaryMenu 		= false;
		private bool _showLexiconMenu 			= false;
		private bool _showCreateAccountMenu		= false;

		private bool _loggedIn					= false;

        private bool _showResources = false;
        /// <summary>
        /// The inventory button is the only flag that starts shown.
        /// </summary>
        private bool _showInvButton = true;

    	/// <summary>
    	/// Only plain auto-properties are set here, because setting a visibility property would
    	/// call the dispatcher, which is not yet injected during construction.
    	/// </summary>
    	public ManagerModel () 
		{
			moduleName = "JugUI";
			lockInventoryPanel = false;
		}

		public string moduleName 			{ get; set; }

		/// <summary>
		/// When true, this keeps an open inventory panel from being changed, but it does not stop a
		/// closed panel from being opened.
		/// </summary>
		public bool lockInventoryPanel 		{ get; set; }

		public bool showGameMenu 
		{ 
			get { return _showGameMenu; } 
			set { 
					_showGameMenu = value;
					// This event name lacks the _CHANGED suffix the other flags use, so listeners
					// must bind this exact string.
					dispatcher.Dispatch("MODEL_GAME_MENU_VISIBILITY");
				} 
		}

		public bool showShareMenu 
		{ 
			get { return _showShareMenu; } 
			set { 
					_showShareMenu = value;
					dispatcher.Dispatch("MODEL_SHARE_MENU_VISIBILITY_CHANGED");
				} 
		}

		public bool showOptionButton 
		{ 
			get { return _showOptionButton; } 
			set { 
					_showOptionButton = value;
					dispatcher.Dispatch("MODEL_OPTION_BUTTON_VISIBILITY_CHANGED");
				} 
		}

		public bool showExitButton 
		{  
			get { return _showExitButton; } 
			set { 
					_showExitButton = value;
					dispatcher.Dispatch("MODEL_EXIT_BUTTON_VISIBILITY_CHANGED");
				} 
		}

        public bool showInvButton
        {
            get { return _showInvButton; }
            set {
                _showInvButton = value;
                dispatcher.Dispatch("MODEL_INV_BUTTON_VISIBILITY_CHANGED");
            }
        }

        public bool showInventoryPanel 
		{ 
			get { return _showInventoryPanel; } 
			set { 
				// Example: with the lock on and the panel shown, setting false returns here with
				// no event; with the panel hidden, setting true still opens it and dispatches.
				if(this.lockInventoryPanel && this._showInventoryPanel == true) {
					return;
				}
				
				_showInventoryPanel = value;
				dispatcher.Dispatch("MODEL_INV_PANEL_VISIBILITY_CHANGED");
			} 
		}

		public bool showAccountSettingsMenu 
		{ 
			get { return _showAccountSettingsMenu; } 
			set { 
					_showAccountSettingsMenu = value;
					dispatcher.Dispatch("MODEL_ACCOUNT_SETTINGS_MENU_VISIBILITY_CHANGED");
				} 
		}

		public bool showDictionaryMenu 
		{ 
			get { return _showDictionaryMenu; } 
			set { 
					_showDictionaryMenu = value;
					dispatcher.Dispatch("MODEL_DICTIONARY_MENU_VISIBILITY_CHANGED");
				} 
		}

		public bool showLexiconMenu 
		{ 
			get { return _showLexiconMenu; } 
			set { 
					_showLexiconMenu = value;
					dispatcher.Dispatch("MODEL_LEXICON_MENU_VISIBILITY_CHANGED");
				} 
		}

		public bool showCreateAccountMenu 
		{
			get { return _showCreateAccountMenu; } 
			set { 
					_showCreateAccountMenu = value;
					dispatcher.Dispatch("MODEL_CREATE_ACCOUNT_MENU_VISIBILITY_CHANGED");
				} 
		}

		public bool loggedIn
		{
			get { return _loggedIn; } 
			set { 
					_loggedIn = value;
					dispatcher.Dispatch("MODEL_LOGGED_IN_CHANGED");
				} 
		}

        public bool showResources
        {
            get { return _showResources; }
            set
            {
                _showResources = value;
                dispatcher.Dispatch("MODEL_RESOURCE_VISIBILITY_CHANGED");
            }
        }
    }
}
