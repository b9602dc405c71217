/*
 * Holds the template module's name and label. Every label assignment dispatches LABEL_CHANGED on
 * the injected dispatcher, even if the value is unchanged.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Template {
	
	public class TemplateModelEvent {
		public const string LABEL_CHANGED = "LABEL_CHANGED";
	}

	public class TemplateModel : ITemplateModel {

		private string _label;

		public TemplateModel() {
			moduleName = "Template";
			_label = "init";
		}

		[Inject]
		public IEventDispatcher dispatcher {get;set;}

		public string moduleName { get; set; }

		public string label {
			get {
				return _label;
			}
			set {
				_label = value;
				// The constructor writes _label directly, so no event fires before the dispatcher
				// is injected.
				dispatcher.Dispatch(TemplateModelEvent.LABEL_CHANGED);
			}
		}
	}
}
