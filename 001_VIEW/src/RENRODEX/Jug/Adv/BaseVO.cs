/*
 * Base for the data value objects. It holds the services a derived object uses when resolving
 * itself, a Scalar that carries the id, and a static registry that builds the model's collections
 * as objects are created. The fluent builder methods in derived types call store after every
 * change. store files the object under its runtime type and rebuilds the matching list or
 * dictionary on the shared model. SetInjectedReferences has to run before any derived ResolveData
 * or getParsedLinkExprString, because those rely on the model and the expression engine that it
 * assigns.
 */
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv{
	public class BaseVO : IBaseVO {

		/// <summary>
		/// The model that store writes into. Each constructor sets it from AdvModel.Instance and
		/// SetInjectedReferences replaces it, so the most recent of those calls decides where every
		/// instance publishes.
		/// </summary>
		private static IAdvModel staticModel = null;


		private IEventDispatcher _contextDispatcher = null;
		public IEventDispatcher crossContextDispatcher { get { return _contextDispatcher; } set { _contextDispatcher = value; } }
		
		
		public static bool IS_RESTORING = false;
		
		private IExpressionEngine _ee = null;
		public IExpressionEngine ee { get { return _ee; } set { _ee = value; } }
		
		private IResourceModel _resourceModel = null;
		public IResourceModel resourceModel { get { return _resourceModel; } set { _resourceModel = value; } }
		
		private IPopupFactoryService _popupFactoryService = null;
		public IPopupFactoryService popupFactoryService { get { return _popupFactoryService; } set { _popupFactoryService = value; } }
		
        public Scalar scalar = new Scalar();
		public string id { get { return scalar.id; } set { scalar.id = value; } }
		
		private IGlobalVarService _globalsService = null;
		public IGlobalVarService globalsService { get { return _globalsService; } set { _globalsService = value; } }
		
		private IObjectScaleService _objectScaleService = null;
		public IObjectScaleService objectScaleService { get { return _objectScaleService; } set { _objectScaleService = value; } }
		
		private IStringIndirectionService _stringIndirectionService = null;
		public IStringIndirectionService stringIndirectionService { get { return _stringIndirectionService; } set { _stringIndirectionService = value; } }

		private GameObject _contextView = null;
		public GameObject contextView { get { return _contextView; } set { _contextView = value; } }

		private IAdvModel _model = null;
		public IAdvModel model { get { return _model; } set { _model = value; } }

		public IQuestModel questModel = null;

		public BaseVO(){

            // Every construction points the static model back at the singleton, even if
            // SetInjectedReferences pointed it somewhere else earlier.
            staticModel = AdvModel.Instance;
		}


		/// <summary>
		/// The registry is keyed by exact runtime type, so an instance of a subclass is filed under
		/// its own type and not under its base type.
		/// </summary>
		private static Dictionary<Type,List<BaseVO>>stored = new Dictionary<Type,List<BaseVO>>();

		/// <summary>
		/// Adds o to the list for its runtime type unless List.Contains already finds it, then
		/// republishes that type's collection to the static model. It returns o so builder calls
		/// can be chained.
		/// </summary>
		protected T store<T>(T o){

			BaseVO baseVo = o as BaseVO;
			Type ooType = o.GetType();

			if (!stored.ContainsKey(ooType)){
				stored.Add(ooType, new List<BaseVO>());
			}

			if (!stored[ooType].Contains(baseVo)){
				stored[ooType].Add(baseVo);
			}

			// Each branch copies the whole list, so the model always gets a fresh collection
			// holding every object of that type stored so far. Types not named here are recorded
			// but never published.
			if (baseVo is ConfigDataVO){
                staticModel.configs = stored[typeof(ConfigDataVO)].Cast<ConfigDataVO>().ToList();
            }else if (baseVo is ActorVO){
                staticModel.actors = stored[typeof(ActorVO)].Cast<ActorVO>().ToList();
            }else if (baseVo is GoalVO){
                staticModel.goals = stored[typeof(GoalVO)].Cast<GoalVO>().ToList();
            }else if (baseVo is ScriptElementVO){
                staticModel.scriptElements = stored[typeof(ScriptElementVO)].Cast<ScriptElementVO>().ToList();
            }else if (baseVo is ScriptContentVO){
                // When two stored ScriptContentVO objects share an id, the one stored last is kept.
                staticModel.scriptContent = stored[typeof(ScriptContentVO)].Cast<ScriptContentVO>().GroupBy(scvo => scvo.id).ToDictionary(g => g.Key, g => g.Last());
		    }else if (baseVo is AmbientAnimationVO){
                staticModel.ambientAnimations = stored[typeof(AmbientAnimationVO)].Cast<AmbientAnimationVO>().ToList();
            }

			return o;
		}

		//Context-wide special things
		public void SetInjectedReferences (IResourceModel resourceModelRef, 
			IExpressionEngine eeRef, 
			IAdvModel modelRef, 
			IQuestModel questModelRef, 
			IPopupFactoryService popupFactoryServiceRef,
			IGlobalVarService globalsServiceRef, 
			IObjectScaleService objectScaleServiceRef, 
			IStringIndirectionService stringIndirectionServiceRef,
			GameObject contextViewRef)
		{
			resourceModel = resourceModelRef;
			ee = eeRef;
            model = modelRef;
            questModel = questModelRef;
			// The static model is also repointed here, so later store calls from any instance
			// publish into this model.
			staticModel = modelRef;
			popupFactoryService = popupFactoryServiceRef;
			globalsService = globalsServiceRef;
			objectScaleService = objectScaleServiceRef;
			stringIndirectionService = stringIndirectionServiceRef;
			
			contextView = contextViewRef;
		}
		

		/// <summary>
		/// Splits on '|' and drops empty pieces; for example "a||b|" gives ["a","b"]. orig must not
		/// be null.
		/// </summary>
		protected string[] parsePipes(string orig){
			return orig.Split(new [] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		public virtual void ResolveData(){}

		public virtual void MergeSavedVO(IBaseVO newVO) { }
		
		/// <summary>
		/// Evaluates s through the expression engine and returns its string result. A null or empty
		/// s returns null without touching ee.
		/// </summary>
		public string getParsedLinkExprString(string s) { 
			string parsed = null;
			if (!string.IsNullOrEmpty(s)) {
				parsed = ee.parse(s).execute(ExpressionOptions.ANY).stringResult;
			}
			return parsed;
		}
	}
}
