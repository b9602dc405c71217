using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common {
    // A convenience wrapper for various commonly shell passed args
    public class ShellCommandArgs {
        /// <summary>
        /// Shell to notify when the job starts and finishes; may be null.
        /// </summary>
        public IShell shell;
        /// <summary>
        /// Args include the command name at index 0.
        /// </summary>
        public string[] args;
    }

    public abstract class ShellCommand : strange.extensions.command.impl.EventCommand
    {
        // Attributable class for marking arg list
        [AttributeUsage (AttributeTargets.All, Inherited = false, AllowMultiple = false)]
        public sealed class ShellArgAttribute : Attribute {
            /// <summary>
            /// -1 means unpositioned; such members are ignored by ArgParse.
            /// </summary>
            public int position = -1;
            public ShellArgAttribute(int _position) {
                position = _position;
            }
        }

        public class ShellExitException : Exception {
            public ShellExitException() {}
            public ShellExitException (string _message) : base(_message) {}
        }

        public class ShellArgException : Exception {
            public ShellArgException (string _message) : base(_message) {}
        }

        private IShell shell = null;
        private bool running = false;

        protected object ReturnValue { get; set; }

        /// <summary>
        /// Sealed so every shell command goes through the same arg unpacking, job reporting and
        /// exception handling. Subclasses implement ShellExec.
        /// </summary>
        public sealed override void Execute ()
        {
            string[] args;
            bool error = true;

            // Parse the args
            if(evt.data is ShellCommandArgs) {
                ShellCommandArgs commandArgs = evt.data as ShellCommandArgs;
                args = commandArgs.args;
                shell = commandArgs.shell;
            } else if(evt.data is string[]) {
                args = evt.data as string[];
            } else {
                // With no args given, the type name stands in for the command name at index 0.
                args = new string[]{GetType().ToString()};
            }

            // Marks that ShellExec is on the stack, so a Release called from inside it does not
            // signal the shell twice.
            running = true;

            // Inform the shell job started
            if(shell != null) {
                shell.jobs.StartJob(this, foreground:true);
            }

            try {
                ShellExec(args);
                error = false;
            } catch(ShellArgException e) {
                Debug.LogError(e.Message);
            } catch(System.Exception e) {
                // Any other exception, including ShellExitException, is queued to be re-thrown on
                // a later frame so its stack trace reaches the Unity console.
                ShellExceptionForwarder.Enqueue(e);
                Debug.LogError("SHELL: Command threw exception. Command: " + GetType());
            }

            // This allows us to "block" and continue execution after out of scope
            // retain is true and release will be called by whoever needs to do so
            if(!retain) {
                // A retained command finishes later through Release, which then signals the shell.
                FinishAndSignalShell(error);
            }
            running = false;
        }

        /// <summary>
        /// Reports completion to the shell with ReturnValue and the error flag. Does nothing
        /// without a shell.
        /// </summary>
        private void FinishAndSignalShell(bool error) {
            // Inform the shell that we are done, and possibly pass a return value?
            if(shell != null) {
                shell.jobs.Finish(this, ReturnValue, error);
            }
        }

        /// <summary>
        /// Ends ShellExec early by throwing. Execute catches it as a general exception, so the job
        /// is reported as an error.
        /// </summary>
        protected void Exit() {
            throw new ShellExitException();
        }

        protected void Exit(object error) {
            throw new ShellExitException(error.ToString());
        }

        public override void Retain() {
            base.Retain();
        }

        public override void Release() {
            Release(false);
        }

        // Overload the release functionality
        public virtual void Release(bool error) {
            // Ensure we dont fire the signal deadlocking ourselves. ie: someone fires release functionality
            // inside ShellExec
            if(!running) {
                FinishAndSignalShell(error);
            }
            base.Release();
        }

        public abstract void ShellExec (string[] args);

        // Covenience method to coerce a string array into an arg object
        // throw exception if it cant perform the conversion
        // impose a strict in-order typing where fields are re-arranged
        // into the order that they were imposed
        public static T ArgParse<T>(string[] args) where T:new() {
            // args[0] is the command name, and values start at index 1.
            if(args == null || args.Length == 0) {
                ThrowHelpfulException<T>("Can't empty string array", "unknown");
            }

            T argsObject = new T();
            var ordered = GetOrderMembers<T>(args[0]);
            int argPosition = 0;
            foreach(var member in ordered) {
                // The result is discarded; this line has no effect.
                member.GetCustomAttributes(typeof(ShellArgAttribute), false);
                if(member.MemberType != MemberTypes.Property && member.MemberType != MemberTypes.Field) {
                    continue;
                } else if((++argPosition) >= args.Length) {
                    ThrowHelpfulException<T>("SHELL ARGPARSE: Too few args supplied", args[0]);
                }

                // Retrieve the type we need to try to coerce to
                Type permittedType;
                if(member.MemberType == MemberTypes.Property) {
                    permittedType = (member as PropertyInfo).PropertyType;
                } else {
                    permittedType = (member as FieldInfo).FieldType;
                }

                try {
                    object convert; // Convert into an object representaion
                    // Enums are parsed by name through Enum.Parse. Other types go through
                    // Convert.ChangeType, which uses the current culture when parsing numbers.
                    if(permittedType.IsEnum) {
                        convert = Enum.Parse(permittedType, args[argPosition]);
                    } else {
                        convert = Convert.ChangeType(args[argPosition], permittedType);
                    }

                    // Assign the value to the object
                    if(member.MemberType == MemberTypes.Property) {
                        (member as PropertyInfo).SetValue(argsObject, convert, null);
                    } else if(member.MemberType == MemberTypes.Field) {
                        (member as FieldInfo).SetValue(argsObject, convert);
                    }
                } catch {
                    // Impossible conversion throw helpful error message
                    ThrowHelpfulException<T>("Incompatible type for arg " + member.Name + " cannot convert \"" + args[argPosition] + "\" to " + permittedType.ToString(), args[0]);
                }
            }

            // Extra trailing values are rejected. For one declared arg and args of length 3,
            // argPosition ends at 1, which is less than 2.
            if(argPosition < args.Length-1) {
                ThrowHelpfulException<T>("Too many args supplied", args[0]);
            }

            return argsObject;
        }

        /// <summary>
        /// Always throws, so the callers never continue past it.
        /// </summary>
        private static void ThrowHelpfulException<T>(string specificError, string command) {
            string fullMessage = "SHELL ARGPARSE ERROR: running command: " + command + "\n"
                + specificError;
            // No exit() from exceptions here, this object may have been created anywhere in an imprictit command making it hard to
            // track or understand where the object was created, and hence the point of failure can be muddled
            throw new ShellArgException(fullMessage);
        }

        private class Ordered {
            public MemberInfo m = null;
            public int position = -1;
        }

        private const BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        // Centralize in-order creation and positional sanity checking here, return order members list
        private static MemberInfo[] GetOrderMembers<T>(string command) {
            Type argType = typeof(T);
            // Includes non-public and static members, so private fields can be args too.
            var members = argType.GetMembers(bindingFlags);
            List<Ordered> ordered = new List<Ordered>();
            foreach(var member in members) {
                var attributes = member.GetCustomAttributes(typeof(ShellArgAttribute), false) as ShellArgAttribute[];
                if(attributes != null && attributes.Length > 0) {
                    Ordered o = new Ordered();
                    o.m = member;
                    o.position = attributes[0].position;
                    if(o.position != -1) {
                        ordered.Add(o);
                    }
                }
            }

            // Sort this list, we'll implement insertion sort, should be small anyway
            var orderedArray = ordered.ToArray();
            for (int orderedIdx = 1; orderedIdx < orderedArray.Length; orderedIdx++) {
                for (int orderedIdx2 = orderedIdx; orderedIdx2 > 0; orderedIdx2--) {
                    if (orderedArray[orderedIdx2].position < orderedArray[orderedIdx2-1].position) {
                        Ordered temp = orderedArray[orderedIdx2];
                        orderedArray[orderedIdx2] = orderedArray[orderedIdx2-1];
                        orderedArray[orderedIdx2-1] = temp;
                    }
                }
            }

            // Check the positions of our ordered members, without they will forever by arbitrary
            MemberInfo[] returnMembers = new MemberInfo[orderedArray.Length];
            for (int i = 0; i < orderedArray.Length; i++) {
                returnMembers[i] = orderedArray[i].m;
                // Only consecutive positions are checked, so the first one is not required to be 1
                // here.
                if(i > 0) {
                    if(orderedArray[i-1].position != orderedArray[i].position-1) {
                        ThrowHelpfulException<T>("Arg object attributes have bad positional contraits. They must be 1,2,3...n found: "
                            + orderedArray[i-1].position + " and " + orderedArray[i].position, command);
                    }
                }
            }

            return returnMembers;
        }
    }
}
