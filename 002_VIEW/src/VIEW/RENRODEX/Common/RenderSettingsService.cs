/*
 * Snapshots six ambient lighting values of Unity's global RenderSettings and writes them back
 * later, so scene lighting can be changed and then undone. Save must come before Restore;
 * otherwise Restore applies the fields' default values, such as zeroed colors and zero intensity.
 */
using strange;
using strange.extensions.injector;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public class RenderSettingsService : IRenderSettingsService
	{
		#region backups

		private UnityEngine.Color ambientEquatorColor;
		private UnityEngine.Color ambientGroundColor;
		private float ambientIntensity;
		private UnityEngine.Color ambientLight;
		private UnityEngine.Rendering.AmbientMode ambientMode;
		private UnityEngine.Color ambientSkyColor;

		#endregion

		public RenderSettingsService ()
		{
		}

		/// <summary>
		/// Each call overwrites the previous snapshot, so Restore returns to the latest Save only.
		/// </summary>
		public void Save(){
			this.ambientEquatorColor = UnityEngine.RenderSettings.ambientEquatorColor;
			this.ambientGroundColor = UnityEngine.RenderSettings.ambientGroundColor;
			this.ambientIntensity = UnityEngine.RenderSettings.ambientIntensity;
			this.ambientLight = UnityEngine.RenderSettings.ambientLight;
			this.ambientMode = UnityEngine.RenderSettings.ambientMode;
			this.ambientSkyColor = UnityEngine.RenderSettings.ambientSkyColor;
		}

		public void Restore(){
			UnityEngine.RenderSettings.ambientEquatorColor = this.ambientEquatorColor;
			UnityEngine.RenderSettings.ambientGroundColor = this.ambientGroundColor;
			UnityEngine.RenderSettings.ambientIntensity = this.ambientIntensity;
			UnityEngine.RenderSettings.ambientLight = this.ambientLight;
			UnityEngine.RenderSettings.ambientMode = this.ambientMode;
			UnityEngine.RenderSettings.ambientSkyColor = this.ambientSkyColor;		
		}
	}
}
