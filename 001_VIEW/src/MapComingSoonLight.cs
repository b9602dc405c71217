using UnityEngine;

/// <summary>
/// Pulses the emission colour between fullDark and fullBright while isCycling is on.
/// </summary>
public class mapcomingsoonlight : MonoBehaviour {
	
	public Color fullDark = Color.black;
	public Color fullBright = Color.white;
	public float cycleTime = 1;
	public bool isCycling = true;
	
	private Color baseColor;
	private Material m;
	
	
	//  vanilla engine function
	void Start(){
		m = GetComponent<Renderer>().material;
		baseColor = m.color;
	}
	
	
	//  vanilla engine function
	void Update () {
		
		//  escape if we're not cycling but just staying solid
		if (!isCycling){
			return;
		}
		
		// PingPong returns 0..cycleTime, and Lerp clamps t to 0..1, so with cycleTime 3 the colour
		// sits at fullBright for about two of every three seconds of each half cycle.
		float lerp = Mathf.PingPong(Time.time, cycleTime);
		Color newColor = Color.Lerp(fullDark, fullBright, lerp);
		m.SetColor("_EmissionColor", newColor);
	}
}
