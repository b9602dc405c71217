/*
 * Toggles the Facebook login state and keeps the command retained until
 * FACEBOOK_LOGIN_STATE_CHANGED fires.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class FacebookToggleLoginCommand : ShellCommand
    {
        [Inject]
        public IStringIndirectionService stringService { get; set; }

        public override void ShellExec(string[] args)
        {
            Retain();
            // The listener is registered before ToggleLogin, so a state change dispatched during
            // the toggle still removes it and releases the command.
            FacebookService.instance.dispatcher.AddListener(JuggernautEvent.FACEBOOK_LOGIN_STATE_CHANGED, OnLoginChanged);
            FacebookService.instance.ToggleLogin();
        }

        public void OnLoginChanged()
        {
            FacebookService.instance.dispatcher.RemoveListener(JuggernautEvent.FACEBOOK_LOGIN_STATE_CHANGED, OnLoginChanged);
            Release();
        }
    }
}
