/*
 * Wires the tutorial scene with StrangeIoC: a tutorial model scoped to this context, a tutorial
 * service shared across contexts, a mediator for each tutorial view, and command classes keyed by
 * event names. When the context starts, the start command runs.
 */
using strange.extensions.mediation.api;
using strange.extensions.context.api;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialContext : RENRODEXContext
    {
        public TutorialContext(UnityEngine.MonoBehaviour view) : base(view)
        {
        }

        public TutorialContext(UnityEngine.MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        /// <summary>
        /// Calls the base mapping first so inherited bindings exist before the tutorial ones are
        /// added.
        /// </summary>
        protected override void mapBindings()
        {
            base.mapBindings();

            // This binding is not cross-context, so the model is one instance visible only inside
            // this context.
            injectionBinder.Bind<ITutorialModel>().To<TutorialModel>().ToSingleton();
            
            // A cross-context service may already be bound by another context, so it is bound here
            // only when absent, keeping a single shared instance.
            if (injectionBinder.GetBinding<ITutorialService>() == null)
                injectionBinder.Bind<ITutorialService>().To<TutorialService>().ToSingleton().CrossContext();

            mediationBinder.Bind<ArrowView>().To<ArrowMediator>();
            mediationBinder.Bind<ParticleView>().To<ParticleMediator>();
            mediationBinder.Bind<ModalView>().To<ModalMediator>();
            mediationBinder.Bind<TextView>().To<TextMediator>();
            mediationBinder.Bind<ButtonPressView>().To<ButtonPressMediator>();
            mediationBinder.Bind<BlockClicksView>().To<BlockClicksMediator>();
            mediationBinder.Bind<TutorialTestView>().To<TutorialTestMediator>();

            commandBinder.Bind("COMMAND_QUIT").To<TutorialQuitCommand>();

            commandBinder.Bind("COMMAND_SHOW_MENU").To<ShowMenuCommand>();
            commandBinder.Bind("COMMAND_HIDE_MENU").To<HideMenuCommand>();
            commandBinder.Bind("COMMAND_CLEAR").To<ClearCommand>();

            commandBinder.Bind("COMMAND_ARROW").To<ArrowCommand>();
            commandBinder.Bind("COMMAND_PARTICLES").To<ParticlesCommand>();
            commandBinder.Bind("COMMAND_MODAL").To<ModalCommand>();
            commandBinder.Bind("COMMAND_TEXT").To<TextCommand>();
            commandBinder.Bind("COMMAND_CLEAR_ON_PRESS").To<ClearOnPressCommand>();
            commandBinder.Bind("TUTORIAL_BUTTON_PRESSED").To<ButtonPressCommand>();
            // Once() removes this binding after its first run, so a later START event does not
            // rerun the tutorial start command.
            commandBinder.Bind(ContextEvent.START).To<TutorialStartCommand>().Once();
        }
    }
}
