using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common
{
    public class VideoCommand : ShellCommand {
        public class MyArgs {
            [ShellArg(1)]
            public string path;
        }

        public override void ShellExec(string[] args) {
            MyArgs myArgs = ArgParse<MyArgs>(args);
            #if (!UNITY_EDITOR && (UNITY_IOS || UNITY_ANDROID))
            Handheld.PlayFullScreenMovie(myArgs.path, Color.black, FullScreenMovieControlMode.Minimal, FullScreenMovieScalingMode.AspectFit);
            #endif
        }
    }
}
