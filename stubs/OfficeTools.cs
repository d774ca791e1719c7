/*
 * Stand-in for the Office add-in runtime (Microsoft.Office.Tools and
 * Microsoft.VisualStudio.Tools.Applications.Runtime), which only runs inside Office. It holds the
 * members that the add-in's designer code calls: the AddIn base class with its Startup and
 * Shutdown events, the task pane collection, and the interfaces through which the host hands the
 * add-in its Outlook Application.
 */
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>
    /// Marks the class that the runtime creates when it loads the add-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    /// <summary>
    /// The calls the runtime makes on the add-in: the three steps of loading, then OnShutdown.
    /// </summary>
    public interface IStartup
    {
        void Initialize();
        void FinishInitialization();
        void InitializeDataBindings();
        void OnShutdown();
    }

    public interface IRuntimeServiceProvider
    {
        object GetService(Type serviceType);
    }

    public interface IHostItemProvider
    {
        void GetHostObject(string primaryType, string primaryCookie, out object hostObject);
    }

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }
}

namespace Microsoft.Office.Tools
{
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    public class AddIn
    {
        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public AddIn(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeCallback, string primaryCookie, object container, string identifier)
        {
        }

        public virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        public virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The add-in shows no task panes, so the collection holds none.
    /// </summary>
    public class CustomTaskPaneCollection : IDisposable
    {
        public CustomTaskPaneCollection(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeCallback, string primaryCookie, object container, string identifier)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}
