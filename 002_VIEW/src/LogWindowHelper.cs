/*
 * Holds inspector references to a log window's scroll view, label and three level toggles.
 */
using UnityEngine;

public class LogWindowHelper : MonoBehaviour
{
	public UIScrollView scrollView;
	public UIScrollBar scrollBar;
	public UILabel label;
	public UIToggle info;
	public UIToggle warning;
	public UIToggle error;
	
	public enum ErrorLevel
	{
		LOG,
		WARNING,
		ERROR
	};
}
