/*
 * Marks on the injected loader model that the suggested update was confirmed, by setting
 * suggestUpdateConfirmed to true.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class ConfirmSuggestUpdateCommand : EventCommand {
		[Inject]
		public ILoaderModel loaderModel { get; set; }
		
        public override void Execute () {
			loaderModel.suggestUpdateConfirmed = true;
        }
    }
}
