/*
 * Console commands for the tutorial. ShowMenuCommand passes a menu name to the menu service.
 * TextCommand builds a TextBoxVO from a widget name, an optional angle, an optional offset and
 * words, then adds it as a LABEL highlight. Both read a string array whose first entry is the
 * command name, which is echoed in the usage message.
 */
using System;
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
	public class ShowMenuCommand : EventCommand
	{
		[Inject] public IMenuService menuService { get; set;}

		public override void Execute()
		{
			string[] cmd = evt.data as string[];
			if(cmd == null || cmd.Length == 0)
			{
				Debug.LogError("Must provide args to " + GetType().ToString());
				return;
			}

			if(cmd.Length != 2)
			{
				Debug.LogError("Incorrect number of args\n" +
					"Usage: " + cmd[0] + " [menu name]");
				return;
			}

			string menu = cmd[1];
			menuService.Show(menu);
		}
	}

	public class TextCommand : EventCommand
	{
        [Inject] public ITutorialService tutorialService { get; set;}
		[Inject] public IWidgetService widgetService { get; set;}

		public override void Execute()
		{
			string[] cmd = evt.data as string[];
			if(cmd == null || cmd.Length == 0)
			{
				Debug.LogError("Must provide args to " + GetType().ToString());
				return;
			}

			// Only the widget name is required; a missing angle or offset stays 0 in the
			// TextBoxVO.
			if(cmd.Length < 2)
			{
				Debug.LogError("Incorrect number of args\n" +
					"Usage: " + cmd[0] + " [widget name] [angle degrees] [offset] [string]");
				return;
			}

			string name = cmd[1];
            TextBoxVO text = new TextBoxVO();

			if(cmd.Length >= 3)
			{
                // Input is in degrees and stored in radians, so "90" becomes about 1.5708. The
                // invariant culture makes "1.5" parse the same on every locale.
                text.angle = Convert.ToSingle(Convert.ToDouble(cmd[2], System.Globalization.CultureInfo.InvariantCulture)) * Mathf.Deg2Rad;
			}
			if(cmd.Length >= 4)
			{
                text.offset = Convert.ToSingle(Convert.ToDouble(cmd[3], System.Globalization.CultureInfo.InvariantCulture));
			}

			if(cmd.Length >= 5)
			{
                text.text = string.Empty;
				// Every argument from index 4 on is joined with a trailing space: TEXT btn 0 1
				// hello world gives "hello world ".
				for(int indx = 4; indx < cmd.Length; indx++)
				{
                    text.text += cmd[indx] + " ";
				}
			}
			else
			{
                text.text = "<Empty>";
			}

            tutorialService.AddHighlight(HighlightStyle.LABEL, widgetService.Get(name), text);
		}
	}

	/// <summary>
	/// An instance is handed to the console register service when the tutorial starts. It carries
	/// only command names.
	/// </summary>
	public class TutorialCommands
	{
		private readonly BlockInput tut_block_input;

		private readonly string show_menu		= "COMMAND_SHOW_MENU";
		private readonly string hide_menu		= "COMMAND_HIDE_MENU";
		private readonly string tut_arrow		= TutorialEvent.COMMAND_ARROW;
		private readonly string tut_text		= TutorialEvent.COMMAND_TEXT;
		private readonly string tut_particles	= TutorialEvent.COMMAND_PARTICLES;
		private readonly string tut_modal		= TutorialEvent.COMMAND_MODAL;
		private readonly string tut_clear		= TutorialEvent.COMMAND_CLEAR;
	}
}
