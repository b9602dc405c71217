/*
 * Unity view that polls keys each frame, dispatching PRESSED on Space and QUIT on Escape through
 * the injected dispatcher, and writes given text to its label.
 */
namespace VIEW.RENRODEX.Template
{
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.framework.api;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SimpleView:View
{
public UILabel label;

public static readonly string PRESSED = "PRESSED";

public static readonly string QUIT = "QUIT";

[Inject]
public IEventDispatcher dispatcher { get; set; }

public SimpleView()
{
}

public void init()
{
if (label == null)
{
Debug.LogError("Must provide a label refernce to " + GetType());
return;
}
}

private void Update()
{
if (Input.GetKeyDown(KeyCode.Space))
{
    dispatcher.Dispatch(PRESSED);
}
if (Input.GetKeyDown(KeyCode.Escape))
{
    dispatcher.Dispatch(QUIT);
}
}

public void SetText(string text)
{
// Fails when label is unassigned; init only logs that case and returns.
label.text = text;
}
}
}
