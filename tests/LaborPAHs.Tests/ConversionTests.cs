using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Library;
using Microsoft.Win32;
using Xunit;
using static LaborPAHs.Tests.Xls;

namespace LaborPAHs.Tests
{
    public class ConversionTests : IDisposable
    {
        /// <summary>
        /// Expected in every component column of a sample that yields no value, as S2 shows in
        /// AssertExport.
        /// </summary>
        private const int ErrCode = 999;
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "LaborPAHs.Tests." + Guid.NewGuid());
        private readonly string _Incom;
        private readonly string _Analyse;
        private readonly string _Export;

        public ConversionTests()
        {
            Directory.CreateDirectory(_Dir);
            _Incom = Path.Combine(_Dir, "prijem.xls");
            _Analyse = Path.Combine(_Dir, "analyza.xls");
            // The receipt below has a title row above its captions. The sample " s2 " has spaces
            // and lower case yet must still match the analysis sample S2.
            _Export = Path.Combine(_Dir, "export.xls");
            // S1 at station B, S2 at station A with no air volume; S9 is not received.
            Write(_Incom, ("Příjem", false, new[] {
                Row("Příjem vzorků"),
                Row("Vzorek", "Stanice", "Paralelka", "Začátek expozice", "Typ vzorku", "Objem"),
                Row("S1", "B", 1, new DateTime(2024, 1, 2, 8, 30, 0), "PAH", 50),
                Row(" s2 ", "A", 2, new DateTime(2024, 1, 3), "PAH", 0) }));
        }

        public void Dispose()
        {
            Directory.Delete(_Dir, true);
        }

        private static ComponentColl Components()
        {
            ComponentColl componentColl = new ComponentColl();
            componentColl.Add("Naphthalene", "N", 0);
            componentColl.Add("Pyrene", "PYR", 1);
            componentColl.Add("Anthracene", string.Empty, 2);
            return componentColl;
        }

        private object[][] Convert(AnalyseFile.AnalyseFileTypeEnum type, ExportColumnColl exportColumnColl)
        {
            // Protocol is one shared instance; clearing it keeps messages from earlier tests out
            // of the window checked below.
            Protocol.Instance.Clear();
            new LaborPAHsConversion(_Incom, _Analyse, _Export, Components(), exportColumnColl, ErrCode, type).Start();
            return Read(_Export);
        }

        private static void AssertExport(object[][] export)
        {
            // Anthracene has an empty ISKO name and so gets no export column. Rows come ordered by
            // station, A before B, and DATE keeps only the day of the 8:30 start.
            Assert.Equal(new object[] { "MP_CODE", "PARALLEL_ORDER", "DATE", "MT_ABBREV", "N", "PYR", "SAMPLE_ID" }, export[0]);
            Assert.Equal(3, export.Length);
            Assert.Equal(new object[] { "A", 2.0, new DateTime(2024, 1, 3), "PAH", (double)ErrCode, (double)ErrCode, "S2" }, export[1]);
            // Each result is the amount divided by Objem: 100 / 50 = 2.0 for N and 20 / 50 = 0.4
            // for PYR.
            Assert.Equal(new object[] { "B", 1.0, new DateTime(2024, 1, 2), "PAH", 2.0, 0.4, "S1" }, export[2]);
        }

        [Fact]
        public void AgilentConversionWritesOneRowPerSampleKey()
        {
            // Here each sheet is one sample. Both "Compound Name" and "Name" serve as the caption,
            // and extra columns such as RT are ignored. S9 is not in the receipt, so it gives no
            // row.
            Write(_Analyse,
                ("S1", false, new[] { Row("Compound Name", "RT", "Amount"), Row("Pyrene", 5.1, 20), Row("Naphthalene", 3.2, 100), Row("Anthracene", 4.0, 5) }),
                ("S2", false, new[] { Row("Name", "Amount"), Row("Naphthalene", 30) }),
                ("S9", false, new[] { Row("Name", "Amount"), Row("Naphthalene", 7) }));

            AssertExport(Convert(AnalyseFile.AnalyseFileTypeEnum.Agilent, new ExportColumnColl()));

            // The protocol window shows what the conversion read.
            using (frmProtocol frm = new frmProtocol("export"))
            {
                string text = frm.Controls.OfType<TextBox>().Single().Text;
                Assert.Contains("Analýza listu: 'S9'", text);
                Assert.Contains("Vzorek 'S9' (Naphthalene) není v příjmu.", text);
            }
        }

        [Fact]
        public void FinniganConversionWritesOneRowPerSampleKey()
        {
            // Here each sheet is one component. The caption row may sit below a title row and have
            // other columns between Filename and Calculated Amt.
            Write(_Analyse,
                ("Pyrene", false, new[] { Row("Filename", "Calculated Amt"), Row("S1", 20) }),
                ("Naphthalene", false, new[] { Row("Quan results"), Row("Filename", "Sample Type", "Calculated Amt"),
                    Row("S1", "Unknown", 100), Row("S2", "Unknown", 30), Row("S9", "Unknown", 7) }),
                ("Anthracene", false, new[] { Row("Filename", "Calculated Amt"), Row("S1", 5) }));

            AssertExport(Convert(AnalyseFile.AnalyseFileTypeEnum.Finnigan, new ExportColumnColl()));
        }

        [Fact]
        public void RenamedExportColumnSurvivesTheRegistryAndHeadsTheExport()
        {
            // A unique key under the current user, deleted below, so parallel or repeated runs
            // never share settings.
            string keyName = @"Software\LaborPAHs.Tests\" + Guid.NewGuid();
            ExportColumnColl loaded = new ExportColumnColl();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                ExportColumnColl saved = new ExportColumnColl();
                saved.GetColumnByKey("MP_CODE").Name = "STATION";
                saved.Save(key);
                loaded.Load(key);
            }
            Registry.CurrentUser.DeleteSubKeyTree(keyName);
            Assert.Equal("STATION", loaded.GetColumnByKey("MP_CODE").Name);
            Assert.Equal("DATE", loaded.GetColumnByKey("DATE").Name);

            Write(_Analyse, ("S1", false, new[] { Row("Name", "Amount"), Row("Naphthalene", 100) }));
            Assert.Equal("STATION", Convert(AnalyseFile.AnalyseFileTypeEnum.Agilent, loaded)[0][0]);
        }

        [Fact]
        public void ErrorsAndSheetRules()
        {
            // A missing export folder fails before any input is opened (here none exists).
            LaborPAHsConversion conversion = new LaborPAHsConversion(Path.Combine(_Dir, "none.xls"), Path.Combine(_Dir, "none.xls"),
                Path.Combine(_Dir, "missing", "export.xls"), Components(), new ExportColumnColl(), ErrCode, AnalyseFile.AnalyseFileTypeEnum.Agilent);
            // Neither input exists, so the DirectoryNotFoundException shows that the export folder
            // is checked first.
            Assert.Throws<DirectoryNotFoundException>(() => conversion.Start());

            // A hidden sheet and a sheet without the captions add nothing, for either layout.
            object[] captions = Row("Filename", "Calculated Amt", "Name", "Amount");
            Write(_Analyse, ("Notes", false, new[] { Row("Amount of samples", 2), Row("Naphthalene", 100) }),
                ("Pyrene", false, new[] { captions, Row("S1", 100, "Pyrene", 100) }),
                ("Anthracene", true, new[] { captions, Row("S1", 100, "Anthracene", 100) }));
            foreach (AnalyseFile analyseFile in new AnalyseFile[] { new AnalyseFileAgilent(_Analyse), new AnalyseFileFinnigan(_Analyse) })
                Assert.Equal(new[] { "Pyrene" }, analyseFile.ComponentColl.Cast<Component>().Select(c => c.AnalyseName));

            // A receipt without one of its captions is an error that names it.
            Write(_Incom, ("Příjem", false, new[] { Row("Vzorek", "Stanice", "Paralelka", "Začátek expozice", "Typ vzorku") }));
            Assert.Contains("'Objem'", Assert.Throws<InvalidDataException>(() => new IncomFile(_Incom)).Message);
        }
    }
}
