// Stand-in for .NET MAUI's app builder (Microsoft.Maui.Hosting), lifecycle events and view handlers.
// Fonts and lifecycle events are taken and not used: the stand-in draws nothing.
using Microsoft.Maui.Controls;
using Microsoft.Maui.LifecycleEvents;

namespace Microsoft.Maui.Hosting
{
    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string? alias = null);
    }

    public interface IMauiHandlersCollection
    {
        IMauiHandlersCollection AddHandler(Type viewType, Type handlerType);
    }

    public sealed class MauiAppBuilder : IFontCollection, IMauiHandlersCollection, ILifecycleBuilder
    {
        readonly Dictionary<Type, Type> _handlers = new();
        Func<Application>? _createApp;

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : Application, new()
        {
            _createApp = () => new TApp();
            return this;
        }

        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configure)
        {
            configure(this);
            return this;
        }

        public MauiAppBuilder ConfigureMauiHandlers(Action<IMauiHandlersCollection> configure)
        {
            configure(this);
            return this;
        }

        public MauiAppBuilder ConfigureLifecycleEvents(Action<ILifecycleBuilder> configure)
        {
            configure(this);
            return this;
        }

        public IFontCollection AddFont(string filename, string? alias = null) => this;

        public IMauiHandlersCollection AddHandler(Type viewType, Type handlerType)
        {
            _handlers[viewType] = handlerType;
            return this;
        }

        public MauiApp Build() => new(_createApp!, _handlers);
    }

    public sealed class MauiApp
    {
        internal MauiApp(Func<Application> createApplication, IReadOnlyDictionary<Type, Type> handlers)
        {
            CreateApplication = createApplication;
            Handlers = handlers;
        }

        internal Func<Application> CreateApplication { get; }
        internal IReadOnlyDictionary<Type, Type> Handlers { get; }

        public static MauiAppBuilder CreateBuilder() => new();
    }
}

namespace Microsoft.Maui.LifecycleEvents
{
    public interface ILifecycleBuilder
    {
    }
}

namespace Microsoft.Maui
{
    public interface IPropertyMapper
    {
    }

    public class PropertyMapper<TVirtualView, TViewHandler> : IPropertyMapper
    {
        public PropertyMapper(params IPropertyMapper[] chained)
        {
        }
    }
}

namespace Microsoft.Maui.Handlers
{
    public abstract class ViewHandler
    {
        public static IPropertyMapper ViewMapper { get; } = new PropertyMapper<IView, ViewHandler>();

        public Android.Content.Context Context { get; set; } = null!;
        public object? PlatformView { get; protected set; }

        public abstract void SetVirtualView(IView view);
    }

    public abstract class ViewHandler<TVirtualView, TPlatformView> : ViewHandler where TVirtualView : class, IView where TPlatformView : class
    {
        protected ViewHandler(IPropertyMapper mapper)
        {
        }

        /// <summary>
        /// Each call only creates a new platform view; the view passed in is neither kept nor
        /// pushed through a property mapper as MAUI's handlers do, and the mappers here map
        /// nothing.
        /// </summary>
        public override void SetVirtualView(IView view) => PlatformView = CreatePlatformView();

        protected abstract TPlatformView CreatePlatformView();
    }
}
