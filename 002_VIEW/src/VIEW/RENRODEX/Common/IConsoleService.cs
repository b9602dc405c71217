using System;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    public interface IConsoleService
    {
        /// <summary>
        /// Command name and arguments come separately and shell defaults to null. The Register
        /// overloads differ only by second parameter: event name, Type, or one of two lambda kinds.
        /// </summary>
        void Execute(string command, string[] args, IShell shell = null);

        //Register command event, if you want to handle in the client.
        void Register(string commmand, string evt);

        //Register Interface CommandInterface command method
        void Register(string command, Type commandInterfaceClass);

        //Register with lambdas
        void Register(string command, CommandFunctions.WithArgs function);

        //Register with lambdas
        void Register(string command, CommandFunctions.NoArgs voidFunction);

        //UnRegister command event
        void UnRegister(string commmand);
        //Retrieve Commands
        string List();

        string[] AvailableCommands();
    };
}
