/*
 * Sets up the template scene's context: after the base bindings it makes the template model one
 * shared instance, pairs SimpleView with SimpleMediator, and maps event names to commands.
 */
namespace VIEW.RENRODEX.Template
{
using strange.extensions.context.api;
using strange.extensions.context.impl;
using VIEW.RENRODEX.Common;

	public class TemplateContext:RENRODEXContext
{
public TemplateContext(UnityEngine.MonoBehaviour view):base(view)
{
}

public TemplateContext(UnityEngine.MonoBehaviour view, ContextStartupFlags flags):base(view, flags)
{
}

protected override void mapBindings()
{
base.mapBindings();

/// Register our model as a singleton

this.injectionBinder.Bind<ITemplateModel>().To<TemplateModel>().ToSingleton();

/// Forge binding between SimpleView and SimpleMediator

this.mediationBinder.Bind<SimpleView>().To<SimpleMediator>();

/// Command-View bindings

this.commandBinder.Bind("COMMAND_SET_LABEL").To<SetLabelCommand>();
this.commandBinder.Bind("COMMAND_QUIT").To<QuitCommand>();
// Once() drops this binding after its first run, so the start command fires a single time.
this.commandBinder.Bind(ContextEvent.START).To<TemplateStartCommand>().Once();
}
}
}
