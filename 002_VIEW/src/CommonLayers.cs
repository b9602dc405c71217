/*
 * Looks up three named layers once, when the static singleton is created, and caches each one both
 * as a layer index and as a bit mask. NameToLayer gives -1 for a name the project does not define.
 */
using UnityEngine;

public class CommonLayers
{
	private static CommonLayers instance = new CommonLayers();
	
	public static CommonLayers Instance
	{
		get
		{
			return instance;
		}
	}
	
	public int UI_int { get; private set; }
	public int IgnoreRaycast_int { get; private set; }
	public int DynamicSkybox_int { get; private set; }
	
	public int UI_mask { get; private set; }
	public int IgnoreRaycast_mask { get; private set; }
	public int DynamicSkybox_mask { get; private set; }
	
	public CommonLayers()
	{
		UI_int = LayerMask.NameToLayer("UI");
		IgnoreRaycast_int = LayerMask.NameToLayer("Ignore Raycast");
		DynamicSkybox_int = LayerMask.NameToLayer("DynamicSkybox");
		
		// Each mask has a single bit set at the layer's index; for example, index 5 gives 1 << 5 =
		// 32.
		UI_mask = 1 << UI_int;
		IgnoreRaycast_mask = 1 << IgnoreRaycast_int;
		DynamicSkybox_mask = 1 << DynamicSkybox_int;
	}
}
