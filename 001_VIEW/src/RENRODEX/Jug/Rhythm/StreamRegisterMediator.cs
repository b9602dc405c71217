/*
 * Registers the view's path with the stream model once, when the mediator registers. It builds a
 * StreamVO from the view's id and its start, target and end transforms in that order, using a
 * linear even spline. OnRemove takes nothing back out of the model.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class StreamRegisterMediator : EventMediator
    {
        [Inject] public StreamRegisterView view { get; set; }
        [Inject] public IStreamModel model { get; set; }

        public override void OnRegister()
        {
            view.init();
            Register();
        }

        public override void OnRemove()
        {
        }

        private void Register()
        {
            StreamVO stream = new StreamVO();
            stream.id = view.id;
            stream.points = new[]
                            {
                                view.start,
                                view.target,
                                view.end
                            };
            stream.target = view.target;
            stream.spline = SplineType.LINEAR_EVEN;
            model.Add(stream);
        }
    }
}
