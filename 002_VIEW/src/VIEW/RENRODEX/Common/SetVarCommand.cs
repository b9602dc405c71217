/*
 * Shell command that stores a Globals entry. ArgParse reads the variable name from the first
 * argument and its string value from the second, and rejects any other count.
 */
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
    public class SetVarCommand : ShellCommand
    {
        public class MyArgs {
            [ShellArg(1)]
            public string variable;
            [ShellArg(2)]
            public string value;
        }

        [Inject]
        public EnvModel envModel { get; set; }

        public override void ShellExec(string[] args) {
            MyArgs myArgs = ArgParse<MyArgs>(args);
            Globals.Instance.Set(myArgs.variable, myArgs.value);
        }
    }
}
