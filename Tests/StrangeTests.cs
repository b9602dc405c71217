using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using Xunit;

namespace Tests
{
    public interface IStrangeService { }
    public class StrangeServiceA : IStrangeService { }
    public class StrangeServiceB : IStrangeService { }
    public class StrangeModel { public int posts, removed; [PostConstruct] public void Post() { posts++; } [Deconstruct] public void Gone() { removed++; } }
    public class StrangeShared { }
    public enum StrangeKind { A, B }

    public class StrangeConsumer
    {
        [Inject] public StrangeModel model { get; set; }
        [Inject] public IStrangeService fresh { get; set; }
        [Inject(StrangeKind.B)] public IStrangeService named { get; set; }
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject root { get; set; }
    }

    public class StrangeCommand : EventCommand
    {
        public static object lastData;
        public static int runs;
        public override void Execute() { lastData = evt.data; runs++; }
    }

    public class StrangeView : View { public int posts; [PostConstruct] public void Post() { posts++; } }
    public class StrangeMediator : EventMediator
    {
        public static StrangeMediator last;
        [Inject] public StrangeView view { get; set; }
        [Inject] public StrangeModel model { get; set; }
        public bool registered, removed;
        public override void OnRegister() { registered = view != null && model != null; last = this; }
        public override void OnRemove() { removed = true; }
    }

    public class StrangeRoot : ContextView { }

    public class StrangeContext : MVCSContext
    {
        public StrangeContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags) { }
        protected override void mapBindings()
        {
            if (injectionBinder.GetBinding<StrangeShared>() == null)
                injectionBinder.Bind<StrangeShared>().ToSingleton().CrossContext();
            injectionBinder.Bind<StrangeModel>().ToSingleton();
            injectionBinder.Bind<IStrangeService>().To<StrangeServiceA>();
            injectionBinder.Bind<IStrangeService>().To<StrangeServiceB>().ToName(StrangeKind.B).ToSingleton();
            commandBinder.Bind("RUN").To<StrangeCommand>();
            commandBinder.Bind(ContextEvent.START).To<StrangeCommand>().Once();
            mediationBinder.Bind<StrangeView>().To<StrangeMediator>();
        }
    }

    [Collection("Strange")]
    public class StrangeTests
    {
        public StrangeTests()
        {
            Context.firstContext = null;
            StrangeCommand.runs = 0;
        }

        static StrangeContext NewContext(string name)
        {
            StrangeRoot root = new GameObject(name).AddComponent<StrangeRoot>();
            StrangeContext context = new StrangeContext(root, ContextStartupFlags.MANUAL_LAUNCH);
            root.context = context;
            return context;
        }

        [Fact]
        public void SingletonIsSharedAndPlainBindingGivesNewInstancesNamedBindingsApart()
        {
            StrangeContext context = NewContext("root");
            StrangeConsumer first = (StrangeConsumer)context.injectionBinder.injector.Inject(new StrangeConsumer());
            StrangeConsumer second = (StrangeConsumer)context.injectionBinder.injector.Inject(new StrangeConsumer());
            Assert.Same(first.model, second.model);
            Assert.Equal(1, first.model.posts);
            Assert.IsType<StrangeServiceA>(first.fresh);
            Assert.NotSame(first.fresh, second.fresh);
            Assert.IsType<StrangeServiceB>(first.named);
            Assert.Same(first.named, second.named);
            Assert.Equal("root", first.root.name);
            Assert.Null(context.injectionBinder.GetBinding<IStrangeService>(StrangeKind.A));
        }

        [Fact]
        public void CrossContextBindingIsSharedLocalOnesAreNotAndGoWithTheirContext()
        {
            StrangeContext one = NewContext("one");
            StrangeContext two = NewContext("two");
            Assert.Same(one.injectionBinder.GetInstance<StrangeShared>(), two.injectionBinder.GetInstance<StrangeShared>());
            StrangeModel local = two.injectionBinder.GetInstance<StrangeModel>();
            Assert.NotSame(one.injectionBinder.GetInstance<StrangeModel>(), local);
            two.OnRemove();
            Assert.Equal(1, local.removed);
        }

        [Fact]
        public void CommandRunsWithEventDataOnLaunchOnceAndFromCrossDispatcher()
        {
            StrangeContext context = NewContext("root");
            Assert.Equal(0, StrangeCommand.runs);
            context.Launch();
            context.Launch();
            Assert.Equal(1, StrangeCommand.runs);

            context.dispatcher.Dispatch("RUN", 42);
            Assert.Equal(42, StrangeCommand.lastData);
            context.crossContextDispatcher.Dispatch("RUN", "cross");
            Assert.Equal("cross", StrangeCommand.lastData);
        }

        [Fact]
        public void BridgedEventReachesOtherContextsOnce()
        {
            StrangeContext one = NewContext("one");
            StrangeContext two = NewContext("two");
            one.crossContextBridge.Bind("EXCEPTION");
            int heardInOne = 0, heardInTwo = 0;
            one.dispatcher.AddListener("EXCEPTION", () => heardInOne++);
            two.dispatcher.AddListener("EXCEPTION", (IEvent e) => heardInTwo += (int)e.data);
            one.dispatcher.Dispatch("EXCEPTION", 5);
            two.dispatcher.Dispatch("OTHER", 1);
            Assert.Equal(1, heardInOne);
            Assert.Equal(5, heardInTwo);
            Assert.NotNull(two.crossContextBridge.GetBinding("EXCEPTION"));
        }

        [Fact]
        public void ViewUnderContextViewGetsInjectedMediatorAndRemovesItOnDestroy()
        {
            StrangeContext context = NewContext("root");
            GameObject child = new GameObject("child");
            child.transform.SetParent(((StrangeRoot)context.contextView).transform);
            StrangeView view = child.AddComponent<StrangeView>();
            StrangeMediator mediator = child.GetComponent<StrangeMediator>();
            Assert.NotNull(mediator);
            Assert.True(mediator.registered);
            Assert.Same(view, mediator.view);
            Assert.Equal(1, view.posts);
            Assert.Same(context.dispatcher, mediator.dispatcher);
            Object.DestroyImmediate(child);
            Assert.True(mediator.removed);
        }
    }
}
