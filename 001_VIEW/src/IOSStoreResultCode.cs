/*
 * Declares the store status code constant for an OK result, zero.
 */
using UnityEngine;

public class IOSStoreResultCode  {
	
	public const int  STATUS_OK = 0;
	
}
