// Stand-in written for LaborPAHs: replaces the docking tab control of ComponentOne C1Command
// (C1.Win.C1Command) with a plain Windows Forms TabControl.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    /// <summary>Look of the tabs; any value is accepted and only stored.</summary>
    public enum VisualStyle { Custom }

    public class C1DockingTab : TabControl, ISupportInitialize
    {
        /// <summary>Stored only.</summary>
        public bool TabsCanFocus { get; set; } = true;

        /// <summary>Stored only.</summary>
        public int TabsSpacing { get; set; }

        /// <summary>Stored only.</summary>
        public VisualStyle VisualStyleBase { get; set; }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }
    }

    public class C1DockingTabPage : TabPage
    {
    }
}
