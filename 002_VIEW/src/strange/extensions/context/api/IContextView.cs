using strange.extensions.mediation.api;
namespace strange.extensions.context.api
{
	/// The ContextView is usually a MonoBehaviour that instantiates a Context.
	/// This interface simply gives it a reference to that Context for quick access.
	public interface IContextView : IView
	{
		/// <summary>
		/// This has a setter, so the view's Context can be assigned from outside.
		/// </summary>
		IContext context 
		{
			get; 
			set;
		}
	}
}
