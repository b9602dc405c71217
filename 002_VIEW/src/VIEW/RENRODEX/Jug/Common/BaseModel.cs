/*
 * Base for data models that pass their injected expression engine and cross-context dispatcher to
 * each value object before asking it to resolve its data. Subclasses override the lookup and
 * resolve-all hooks.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class BaseModel : IBaseModel 
	{
		private IEventDispatcher _crossContextDispatcher;

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossContextDispatcher {
			get { return _crossContextDispatcher; }
			set { _crossContextDispatcher = value; }
		}

		private IExpressionEngine _ee;
		[Inject]
		public IExpressionEngine ee {
			get { return _ee; }
			set { _ee = value; }
		}

		/// <summary>
		/// The base version returns null in every case, logging an error first when either argument
		/// is null or empty.
		/// </summary>
		public virtual IBaseVO getVOByID(string tableID, string tableName)
		{
			if (string.IsNullOrEmpty(tableID) || string.IsNullOrEmpty(tableName))
			{
				Debug.LogError("getVOByID(): Table ID and Table Name must not be empty");
			}
			
			return null;
		}

		public virtual void ResolveAllData()
		{
		}
		
		protected void ResolveOne(List<BaseVO> list)
		{
			foreach (var bvo in list)
			{
				ResolveSingle(bvo);
			}
		}
		
		/// <summary>
		/// ee and the dispatcher are assigned before ResolveData, so the VO can evaluate
		/// expressions while resolving.
		/// </summary>
		protected void ResolveSingle(BaseVO bvo)
		{
			bvo.ee = ee;
			bvo.crossContextDispatcher = crossContextDispatcher;
			bvo.ResolveData();
		}
	}
}
