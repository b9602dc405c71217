/*
 * Mediator that runs the injected MenuView's init when registered and does nothing on removal.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    public class MenuMediator : EventMediator
    {
        [Inject] public MenuView view { get; set; }

        public override void OnRegister()
        {
            view.init();
        }

        public override void OnRemove()
        {
        }
    }
}
