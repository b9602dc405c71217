/*
 * Holds an error code and description, built either directly or by parsing a string of the form
 * code|description.
 */
using System;

public class ISN_Error 
{
	
	protected int _Code;
	protected string _Description;
	
	public ISN_Error(int code, string description) {
		_Code = code;
		_Description = description;
	}


	
	public ISN_Error(string errorData) {
		// For example "7|Not found" gives code 7 and description "Not found"; text after a second
		// bar is dropped, input with no bar throws when reading data[1], and a non-numeric code
		// throws from Convert.ToInt32.
		string[] data = errorData.Split('|');
		_Code = System.Convert.ToInt32(data[0]);
		_Description = data[1];
	}
	
	////--------------------------------------
	////  GET / SET
	////--------------------------------------
	
	
	public int Code {
		get {
			return _Code;
		}
	}
	
	public string Description {
		get {
			return _Description;
		}
	}
	
	
}
