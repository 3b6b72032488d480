// Stand-in for VSTO's ribbon (Microsoft.Office.Tools.Ribbon), not VSTO itself: plain objects that the
// host window shows as Windows Forms controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// This carries nothing in the stub, unlike VSTO's, whose Control gives the ribbon control that
    /// raised the event.
    /// </summary>
    public class RibbonControlEventArgs : EventArgs
    {
    }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonLabel CreateRibbonLabel() => new RibbonLabel();
        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
    }

    public class RibbonBase
    {
        public RibbonFactory Factory { get; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }
    }

    public class RibbonCollectionBase
    {
        // The ribbons of the add-in loaded last; the stand-in hosts one add-in at a time.
        internal static RibbonBase[] Loaded = new RibbonBase[0];

        public T GetRibbon<T>() where T : RibbonBase => Loaded.OfType<T>().FirstOrDefault();
    }

    public class RibbonControl
    {
        public string Label { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public class RibbonTab : RibbonControl
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public Image Image { get; set; }
        public event RibbonControlEventHandler Click;

        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonSeparator : RibbonControl
    {
    }
}
