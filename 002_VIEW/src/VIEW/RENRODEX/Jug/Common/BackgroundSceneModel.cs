/*
 * Holds the background state: solid color, image with tint and aspect, scene bundle, camera path,
 * effects and camera position. Six setters store the new value and then dispatch a
 * BackgroundSceneEvent key on the injected context dispatcher, so listeners can read the updated
 * property when the event arrives. The other properties change without any event. An event fires
 * on every set, even when the value is unchanged.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;


namespace VIEW.RENRODEX.Jug.Common{
	public class BackgroundSceneModel : IBackgroundSceneModel {

		private bool _showBackgroundColor;
		private bool _showBackgroundImage;
		private AssetBundle _backgroundScene;

        private Transform[] _path;
        private GameObject[][] _effects;

        public BackgroundSceneModel ()
		{
			// Backing fields are set directly because the dispatcher is injected only after
			// construction; going through the setters here would dispatch on a null reference.
			_showBackgroundColor = true;
			_showBackgroundImage = false;

            // Defaults: color shown, image hidden, a blue color, an opaque white tint and a
            // looping camera.
            backgroundColor = new Color (0.25f, 0.25f, 0.75f);
			backgroundImageTint = new Color (1, 1, 1, 1);

            camLoop = true;
		}


		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher {get; set;}


		public bool showBackgroundColor {
			get { return _showBackgroundColor; } 
			set { _showBackgroundColor = value; 
				dispatcher.Dispatch (BackgroundSceneEvent.MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED);
			}
		}
		public Color backgroundColor {get;set;}

		public bool showBackgroundImage {
			get { return _showBackgroundImage; } 
			set { _showBackgroundImage = value; 
				dispatcher.Dispatch (BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED);
			}
		}
        public string backgroundImageUrl { get; set; }
		private Texture _backgroundImage {get;set;}
		public Texture backgroundImage {
			get { return _backgroundImage; }
            set {
				_backgroundImage = value; 
				dispatcher.Dispatch (BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_CHANGED);
			}
		}

		public Color backgroundImageTint {get;set;}
		//relevant only if not filling screen
		public float backgroundAspect {get;set;}

		public string backgroundSceneURL{get;set;}
		public string backgroundSceneName{get;set;}
		public AssetBundle backgroundScene {
			get {return _backgroundScene;} 
			set {
				_backgroundScene = value; 
				dispatcher.Dispatch (BackgroundSceneEvent.MODEL_BACKGOUND_SCENE_CHANGED);
			}
		}

		public string backgroundSceneRules{get;set;}
		public bool backgroundSceneLoaded {get;set;}

        public Transform[] path
        {
            get { return _path; }
            set
            {
                _path = value;
                dispatcher.Dispatch(BackgroundSceneEvent.MODEL_PATH_CHANGED);
            }
        }
        public GameObject[][] effects
        {
            get { return _effects; }
            set
            {
                _effects = value;
                dispatcher.Dispatch(BackgroundSceneEvent.MODEL_EFFECTS_CHANGED);
            }
        }
        public float camPosition { get; set; }
        public bool camLoop { get; set; }
    }
}
