/*
 * Sets isMale from the first character of the gender argument: only a lowercase 'f' gives false,
 * so "F" or "male" both give true.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class SetGenderCommand : ShellCommand
    {
        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

        private class MyArgs
        {
            [ShellArgAttribute(1)]
            public string gender;
        }

        public override void ShellExec(string[] args)
        {
            MyArgs myargs = ArgParse<MyArgs>(args);
            gameConfigModel.isMale = (myargs.gender[0] != 'f');
        }
    }
}
