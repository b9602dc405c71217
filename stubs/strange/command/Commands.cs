// Stand-in for StrangeIoC (strange.extensions.command): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.extensions;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind(object key);

        /// The binding of the key, or null.
        ICommandBinding GetBinding(object key);
    }
}

namespace strange.extensions.command.extensions
{
    public static class CommandBindingExtensions
    {
        /// Adds a command type given at run time (the generic To&lt;T&gt; comes here too).
        public static ICommandBinding To(this ICommandBinding binding, Type commandType)
        {
            ((strange.extensions.command.impl.CommandBinding)binding).commands.Add(commandType);
            return binding;
        }
    }
}

namespace strange.extensions.command.impl
{
    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;

        public CommandBinding(object key)
        {
            this.key = key;
        }

        internal object key { get; private set; }

        public ICommandBinding To<T>()
        {
            return this.To(typeof(T));
        }

        /// The binding is removed the first time its event fires.
        public ICommandBinding Once()
        {
            once = true;
            return this;
        }
    }

    /// Runs once per event; Retain marks it as still working after Execute returns (a callback or
    /// coroutine of its own keeps it alive), Release marks it done.
    public class Command : ICommand
    {
        public bool retain { get; private set; }

        public virtual void Execute()
        {
            throw new InvalidOperationException("StrangeIoC stand-in: " + CommandExceptionType.EXECUTE_OVERRIDE + ": " + GetType().Name + " must override Execute");
        }

        public virtual void Retain()
        {
            retain = true;
        }

        public virtual void Release()
        {
            retain = false;
        }
    }

    public class EventCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IEvent evt { get; set; }
    }

    /// Runs the commands bound to an event key when its dispatcher triggers it, each one new and
    /// injected with the event as IEvent.
    public class CommandBinder : ICommandBinder, ITriggerable
    {
        readonly List<CommandBinding> bindings = new List<CommandBinding>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinding Bind(object key)
        {
            CommandBinding binding = Find(key);
            if (binding == null)
            {
                binding = new CommandBinding(key);
                bindings.Add(binding);
            }
            return binding;
        }

        public ICommandBinding GetBinding(object key)
        {
            return Find(key);
        }

        CommandBinding Find(object key)
        {
            return bindings.Find(b => Equals(b.key, key));
        }

        public bool Trigger<T>(object data)
        {
            return Trigger(typeof(T), data);
        }

        public bool Trigger(object key, object data)
        {
            CommandBinding binding = Find(key);
            if (binding == null)
            {
                return true;
            }
            if (binding.once)
            {
                bindings.Remove(binding);
            }
            foreach (Type type in binding.commands.ToArray())
            {
                CreateCommand(type, data as IEvent).Execute();
            }
            return true;
        }

        ICommand CreateCommand(Type type, IEvent evt)
        {
            ICommand command = (ICommand)Activator.CreateInstance(type);
            injectionBinder.Bind<IEvent>().ToValue(evt);
            try
            {
                injectionBinder.injector.Inject(command);
            }
            finally
            {
                injectionBinder.Unbind<IEvent>();
            }
            return command;
        }
    }
}
