/*
 * Drives the main window and the settings dialog through their controls and private handlers,
 * reaching private fields and methods by reflection through Get and Call. Each test instance gets
 * its own temporary directory, created in the constructor and deleted with its contents in
 * Dispose. StartForm1 makes sure a component list file exists beside the program before it shows
 * Form1. The persistence test closes one Form1 and starts another, so it passes only if paths,
 * analyser type and location are stored between starts. Describe turns a component list into
 * strings so that two lists compare by value and order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using Xunit;

namespace LaborPAHs.Tests
{
    /// <summary>
    /// The main window and the settings dialog, driven the way their buttons and keys drive them.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives every test instance a fresh directory, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "LaborPAHs.Tests." + Guid.NewGuid());

        public FormTests()
        {
            Directory.CreateDirectory(_Dir);
        }

        public void Dispose()
        {
            // Recursive deletion is needed because tests write files here, and a non-empty
            // directory would otherwise make Delete throw.
            Directory.Delete(_Dir, true);
        }

        private static T Get<T>(object form, string field)
        {
            // GetField returns null for an unknown name, so a renamed field shows up as a
            // NullReferenceException here, and a wrong T shows up as an InvalidCastException.
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(object form, string method, params object[] args)
        {
            // Handlers are invoked directly with the given arguments, so an exception thrown
            // inside one arrives wrapped in a TargetInvocationException.
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>
        /// Starts the main window; the component list beside the program is written first, so that
        /// the start shows no message.
        /// </summary>
        private static Form1 StartForm1()
        {
            Assembly program = typeof(Form1).Assembly;
            // The file is named after the build configuration and sits in the program's directory:
            // for example, "Release" gives "Release.xml".
            string list = Path.Combine(Path.GetDirectoryName(program.Location),
                program.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration + ".xml");
            if (!File.Exists(list))
                new ComponentColl().Save(list);
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        private static string[] Describe(ComponentColl componentColl)
        {
            // Each component becomes a string such as "Pyrene:PYR:0", so Assert.Equal checks
            // names, pairing and order together.
            return componentColl.Cast<Component>().Select(c => c.AnalyseName + ":" + c.ISKOName + ":" + c.Order).ToArray();
        }

        [Fact]
        public void GoIsEnabledOnlyForExistingInputsAndAnExportName()
        {
            string existing = Path.Combine(_Dir, "prijem.xls");
            // An empty file is enough, because the checks below depend only on whether the path
            // exists.
            File.WriteAllText(existing, string.Empty);
            using (Form1 form = StartForm1())
            {
                Assert.Equal("LaborPAHs", form.Text);
                Assert.Equal(new object[] { AnalyseFile.AnalyseFileTypeEnum.Finnigan, AnalyseFile.AnalyseFileTypeEnum.Agilent },
                    Get<ComboBox>(form, "comAnalyseFileType").Items.Cast<object>());
                TextBox analyse = Get<TextBox>(form, "texAnalyseFile");
                TextBox export = Get<TextBox>(form, "texExportFile");
                Button go = Get<Button>(form, "butGo");
                ErrorProvider errProvider = Get<ErrorProvider>(form, "errProvider");

                // The incoming and analysis boxes both name an existing file, so only the export
                // box decides whether Go is enabled.
                Get<TextBox>(form, "texIncomFile").Text = existing;
                analyse.Text = existing;
                export.Text = string.Empty;
                Assert.False(go.Enabled);
                // An empty export name disables Go and puts the required-field message on the
                // export box.
                Assert.Equal("Údaj je povinný", errProvider.GetError(export));

                export.Text = Path.Combine(_Dir, "export.xls");
                Assert.True(go.Enabled);

                // This path was never created, so the analysis box gets the missing-file error and
                // Go is disabled again.
                analyse.Text = Path.Combine(_Dir, "none.xls");
                Assert.False(go.Enabled);
                Assert.Equal("Soubor neexistuje", errProvider.GetError(analyse));
            }
        }

        [Fact]
        public void PathsAnalyzerTypeAndPositionComeBackOnTheNextStart()
        {
            Form1 form = StartForm1();
            ComboBox type = Get<ComboBox>(form, "comAnalyseFileType");
            // Picks whichever type is not selected now, so a restored value cannot pass just
            // because it matches the default.
            object otherType = AnalyseFile.AnalyseFileTypeEnum.Finnigan.Equals(type.SelectedItem)
                ? AnalyseFile.AnalyseFileTypeEnum.Agilent : AnalyseFile.AnalyseFileTypeEnum.Finnigan;
            // The same applies to position: the form moves to 120, or to 130 if it already sits at
            // 120.
            Point otherLocation = new Point(form.Left == 120 ? 130 : 120, 90);
            type.SelectedItem = otherType;
            form.Location = otherLocation;
            foreach (string box in new[] { "texIncomFile", "texAnalyseFile", "texExportFile" })
                Get<TextBox>(form, box).Text = Path.Combine(_Dir, box + ".xls");
            // The form is closed rather than only hidden, and the second start must find the
            // values it had at that point.
            form.Close();

            using (Form1 again = StartForm1())
            {
                foreach (string box in new[] { "texIncomFile", "texAnalyseFile", "texExportFile" })
                    Assert.Equal(Path.Combine(_Dir, box + ".xls"), Get<TextBox>(again, box).Text);
                Assert.Equal(otherType, Get<ComboBox>(again, "comAnalyseFileType").SelectedItem);
                Assert.Equal(otherLocation, again.Location);
            }
        }

        [Fact]
        public void SettingsOkWritesTheGridBackInItsOrder()
        {
            // Orders 0 to 2 put the grid in the order Pyrene, Naphthalene, Anthracene before the
            // dialog changes anything.
            ComponentColl componentColl = new ComponentColl();
            componentColl.Add("Pyrene", "PYR", 0);
            componentColl.Add("Naphthalene", "N", 1);
            componentColl.Add("Anthracene", "A", 2);
            ExportColumnColl exportColumnColl = new ExportColumnColl();
            using (frmSettings frm = new frmSettings(componentColl, exportColumnColl, string.Empty, 5, AnalyseFile.AnalyseFileTypeEnum.Agilent))
            {
                frm.Show();
                C1FlexGrid grid = Get<C1FlexGrid>(frm, "lisComponentColl");

                // A new row, named and paired with its ISKO2 name.
                Call(frm, "butAddComponent_Click", null, EventArgs.Empty);
                // Ends any edit the add click may have opened, so the assignment below sets the
                // cell's value.
                grid.EndEdit();
                grid.Rows[4]["AnalyseName"] = "benzo(a)pyren";
                // Pairing fills ISKOName from AnalyseName, and "benzo(a)pyren" is expected to pair
                // to "BaP".
                Call(frm, "GoPairWithISKO2");
                Assert.Equal("BaP", grid.Rows[4]["ISKOName"]);

                // Naphthalene removed with Delete, then Anthracene moved up with the scroll arrow.
                grid.CurrentCell = grid[0, 1];
                Call(frm, "lisComponentColl_KeyDown", grid, new KeyEventArgs(Keys.Delete));
                grid.CurrentCell = grid[0, 1];
                // Setting Value to -1 acts as one click on the up arrow for the current row.
                Get<VScrollBar>(frm, "scbMover").Value = -1;
                // Two clicks take the new row two places up.
                grid.CurrentCell = grid[0, 2];
                Get<VScrollBar>(frm, "scbMover").Value = -1;
                Get<VScrollBar>(frm, "scbMover").Value = -1;

                // Row 1 of the export grid is the MP_CODE column, as the assertion after the
                // dialog checks.
                Get<C1FlexGrid>(frm, "lisExportColumnColl").Rows[1]["name"] = "STATION";
                Get<C1NumericEdit>(frm, "texErrorCode").Value = -5;
                // OK writes the grids back into the collections passed to the constructor and sets
                // ErrCode from the numeric box.
                Call(frm, "butOk_Click", null, EventArgs.Empty);
                Assert.Equal(-5, frm.ErrCode);
            }
            // The collections are checked after the dialog is disposed: the grid is read top to
            // bottom, Naphthalene is gone and Order is renumbered from 0.
            Assert.Equal(new[] { "benzo(a)pyren:BaP:0", "Anthracene:A:1", "Pyrene:PYR:2" }, Describe(componentColl));
            Assert.Equal("STATION", exportColumnColl.GetColumnByKey("MP_CODE").Name);

            // The list as Form1 saves it loads back the same.
            string file = Path.Combine(_Dir, "Release.xml");
            // Save followed by Load must reproduce the same names, pairings and orders.
            componentColl.Save(file);
            ComponentColl loaded = new ComponentColl();
            loaded.Load(file);
            Assert.Equal(Describe(componentColl), Describe(loaded));
        }
    }
}
