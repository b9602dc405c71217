/*
 * Serializable records for build settings: frameworks and libraries, each with a name, an optional
 * flag and an IsOpen flag, and plist entries holding a typed value under a dictionary key.
 */
using UnityEngine;

[System.Serializable]
public class ISD_Framework {

	public string Name;
	public bool IsOptional = false;
	public bool IsOpen = true;

}

[System.Serializable]
public class ISD_Lib {

	public string Name;
	public bool IsOptional = false;
	public bool IsOpen = true;
	
}

[System.Serializable]
public class ISD_VariableListed {
	
	public ISD_PlistValueTypes Type;


	public string DictKey = "";

	public int IntegerValue = 0;
	public float FloatValue = 0;
	public string StringValue = "";
	public bool BooleanValue = true;

	public bool IsOpen = true;
	
	
}
