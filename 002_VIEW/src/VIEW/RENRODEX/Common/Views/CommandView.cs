/*
 * Runs a shell command when this object's UIButton is clicked. If command is empty, Start reads it
 * from the name's exec, then exech, then execf parameter, and whenever exec is missing
 * closeOnClick becomes true. A click evaluates the command through Expressions, queues the result
 * on a new Shell, and closes or hides the enclosing BaseMenuView either at once or after the
 * shell's FINISHED event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using System;

namespace VIEW.RENRODEX.Common.Views {
	
	public class CommandView : MonoBehaviour, IDataListener {

		public String command;

		public bool closeOnClick;

		public bool waitForCommandBeforeClose;

		private Shell shell;

		// Use this for initialization
		void Start () {
			Util.InjectProvider(this);
			if (String.IsNullOrEmpty(command)) {
				command = Util.GetParameter("exec", gameObject.name);
			}
			if (String.IsNullOrEmpty(command)) {
				command = Util.GetParameter("exech", gameObject.name);
				closeOnClick = true;
			}
			if (String.IsNullOrEmpty(command)) {
				command = Util.GetParameter("execf", gameObject.name);
				closeOnClick = true;
			}
			UIButton button = GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, OnButtonClicked);
		}

		private void OnButtonClicked() {
			// evaluate command
			String c = Expressions.Instance.Evaluate(command, dataProvider);
			shell = new Shell();
			if (waitForCommandBeforeClose && closeOnClick) {
				shell.dispatcher.AddListener("FINISHED", CloseMenu);
			}
			shell.Queue(c);
			if (closeOnClick && !waitForCommandBeforeClose) {
				CloseMenu();
			}
		}

		public UIDataProvider dataProvider {
			get; set;
		}

		private void CloseMenu() {

			if (shell.dispatcher.HasListener("FINISHED", CloseMenu)) {
				shell.dispatcher.RemoveListener("FINISHED", CloseMenu);
			}

			// check for destruction
			if (this == null) {
				return;
			}

			BaseMenuView bmv = GetComponentInParent<BaseMenuView>();
			if (bmv.CloseOnExit) {
				bmv.Close();
			} else {
				bmv.Hide();
			}
		}
	}
}
