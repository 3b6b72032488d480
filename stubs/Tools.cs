// Stand-in for the VSTO runtime (Microsoft.Office.Tools and Microsoft.Office.Tools.Excel), not VSTO
// itself: only the members the add-in calls.
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        private readonly Excel.ApplicationFactory factory;

        public event EventHandler Startup;

        protected AddInBase(Excel.ApplicationFactory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.factory = factory;
        }

        /// <summary>
        /// The stub ignores the type and cookie and returns the factory's application for any T,
        /// while VSTO asks the host for the item the cookie names.
        /// </summary>
        protected T GetHostItem<T>(Type type, string primaryCookie) => (T)(object)factory.Application;

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        // As VSTO does when Excel loads the add-in: initialize it, create every ribbon class of its
        // assembly, then raise Startup.
        internal void Load()
        {
            Initialize();
            FinishInitialization();
            RibbonCollectionBase.Loaded = GetType().Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(RibbonBase)))
                .Select(type => (RibbonBase)Activator.CreateInstance(type, true)).ToArray();
            Startup?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        internal Interop.Excel.Application Application { get; }

        public ApplicationFactory(Interop.Excel.Application application)
        {
            Application = application;
        }

        public Worksheet GetVstoObject(Interop.Excel.Worksheet worksheet) => new Worksheet(worksheet);

        public RibbonFactory GetRibbonFactory() => ribbonFactory;
    }

    public class Worksheet
    {
        private readonly Interop.Excel.Worksheet worksheet;

        internal Worksheet(Interop.Excel.Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Interop.Excel.Range Range => worksheet.Range;
    }
}
