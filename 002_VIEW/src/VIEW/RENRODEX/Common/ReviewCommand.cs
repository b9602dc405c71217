using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
    public class ReviewCommand : ShellCommand
    {
        [Inject]
        public EnvModel envModel { get; set; }

        public override void ShellExec(string[] args) {
            #if UNITY_ANDROID && !UNITY_EDITOR
                using (AndroidJavaClass uv = new AndroidJavaClass("com.telretro_view.common.ReviewApp"))
                {
                    uv.CallStatic("openStore");
                }
            #else
                Debug.LogWarning("Review Command only works on Android");
            #endif
        }
    }
}
