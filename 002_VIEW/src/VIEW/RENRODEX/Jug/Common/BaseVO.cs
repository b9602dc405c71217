/*
 * Base value object whose id is stored in a Scalar. Its model gives it an expression engine and a
 * dispatcher before ResolveData runs.
 */
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Purchasing;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class BaseVO : IBaseVO
	{
		public VIEW.RENRODEX.Common.Scalar scalar = new VIEW.RENRODEX.Common.Scalar ();
		private IEventDispatcher _contextDispatcher;
		private IExpressionEngine _ee;

		public BaseVO ()
		{
		}

		public String id {
			get {
				return scalar.id;
			}
			set {
				scalar.id = value;
			}
		}

		public IEventDispatcher crossContextDispatcher {
			get {
				return _contextDispatcher;
			}
			set {
				_contextDispatcher = value;
			}
		}

        public IExpressionEngine ee
        {
            get
            {
                return _ee;
            }
            set
            {
                _ee = value;
            }
        }

        public virtual void ResolveData()
        {
        }

        //goes through a parsing step to convert any embedded numbers, e.g "(3 + 4)", into proper strings before
        //actually calling link url
        public string getParsedLinkExprString(string s)
		{
			string outputStr = null;
			
			// Null or empty input returns null without touching ee. Otherwise ee must already be
			// set, as BaseModel.ResolveSingle does, and ExpressionEngine.parse picks the
			// expression class by its operator rules.
			if ( !string.IsNullOrEmpty(s) )
			{
                outputStr = ee.parse(s).execute().stringResult;
            }
						
			return outputStr;
		}
	}
}
