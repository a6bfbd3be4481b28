/*
 * Turns a header file and an instrument analysis file into an Excel workbook of calculated
 * component values. Start logs the settings to the Protocol singleton and checks that the export
 * folder exists. It then loads the header file and the analysis file, and ToCouple pairs the
 * analysis data with the header and the component list. GetExportTable reads the m_AnalyseFile
 * that Start set, so it has to run after ToCouple. It builds one row per station, parallel, day
 * and sample type, and SaveDataTableToXLS writes those rows to the workbook's first sheet.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using C1.C1Excel;
using Library;

namespace LaborPAHs
{
    class LaborPAHsConversion
    {
        string m_IncomFileName;
        string m_AnalyseFileName;
        string m_ExportFileName;
        /// <summary>
        /// Passed to GetCalculatedValue, which receives it when it computes each cell; m_EmptyCode
        /// is instead the default for value cells that no analysis item fills.
        /// </summary>
        int m_ErrCode;
        int m_EmptyCode;
        IncomFile m_IncomFile;
        AnalyseFile m_AnalyseFile;
        ComponentColl m_ComponentColl;
        ExportColumnColl m_ExportColumnColl;
        /// <summary>
        /// The Agilent default is always replaced by the constructor argument.
        /// </summary>
        AnalyseFile.AnalyseFileTypeEnum _AnalyseFileType = AnalyseFile.AnalyseFileTypeEnum.Agilent;


        public LaborPAHsConversion(string incomFileName, string analyseFileName, string exportFileName, ComponentColl componentColl, ExportColumnColl exportColumnColl, int errCode,
                              AnalyseFile.AnalyseFileTypeEnum analyseFileType)
        {
            m_IncomFileName = incomFileName;
            m_AnalyseFileName = analyseFileName;
            m_ExportFileName = exportFileName;
            m_ComponentColl = componentColl;
            m_ExportColumnColl = exportColumnColl;

            //Sjednocení chybového a prázdného kódu
            m_EmptyCode = errCode;
            m_ErrCode = errCode;

            //Typově závislé parsování
            _AnalyseFileType = analyseFileType;
        }

        /// <summary>
        /// Runs the whole conversion in order: log, check the folder, load, pair, build, save. Any
        /// analysis type other than Finnigan is read as Agilent. The folder check comes before any
        /// file is read, so a missing export folder fails before either input is loaded.
        /// </summary>
        public void Start()
        {
            #region Protokol - nastavení
            Protocol.Instance.AddMessage("NASTAVENÍ OBJEKTU TŘÍDY 'LaborPAHsConversion'");
            Protocol.Instance.AddNewLine();
            Protocol.Instance.AddMessage("Hodnotové typy:");
            Protocol.Instance.AddMessage(string.Format("IncomFileName: '{0}'", m_IncomFileName));
            Protocol.Instance.AddMessage(string.Format("AnalyseFileName: '{0}'", m_AnalyseFileName));
            Protocol.Instance.AddMessage(string.Format("ExportFileName: '{0}'", m_ExportFileName));
            Protocol.Instance.AddMessage(string.Format("ErrCode: {0}", m_ErrCode));
            Protocol.Instance.AddMessage(string.Format("EmptyCode: {0}", m_EmptyCode));
            Protocol.Instance.AddNewLine();
            Protocol.Instance.AddMessage("Odkazové typy:");
            Protocol.Instance.AddMessage(string.Format("Seznam veličin (počet: {0})", m_ComponentColl.Count));
            foreach (Component component in m_ComponentColl)
            {
                Protocol.Instance.AddMessage(component.ToString());
            }
            Protocol.Instance.AddNewLine();
            Protocol.Instance.AddMessage(string.Format("Seznam exportovaných sloupců (počet: {0})", m_ExportColumnColl.Count));
            foreach (ExportColumn exportColumn in m_ExportColumnColl)
            {
                Protocol.Instance.AddMessage(exportColumn.ToString());
            }
            Protocol.Instance.AddNewLine();
            #endregion

            if (!Directory.Exists(Path.GetDirectoryName(m_ExportFileName))) { throw new DirectoryNotFoundException(); }

            #region Načítání souborů
            //Načtení hlavičkového souboru
            m_IncomFile = new IncomFile(m_IncomFileName);

            //Načtení analytického souboru
            if (_AnalyseFileType == AnalyseFile.AnalyseFileTypeEnum.Finnigan)
            {
                //Finnigan
                m_AnalyseFile = new AnalyseFileFinnigan(m_AnalyseFileName);
            }
            else
            {
                //Agilent
                m_AnalyseFile = new AnalyseFileAgilent(m_AnalyseFileName);
            }
            #endregion

            #region Párování
            //Spárování analytických dat s hlavičkou
            m_AnalyseFile.ToCouple(m_IncomFile, m_ComponentColl);
            #endregion

            #region Export dat
            //Vytvoření exportní datové tabulky
            DataTable exportTable = GetExportTable();

            //Uložení datové tabulky do excelu
            SaveDataTableToXLS(exportTable, m_ExportFileName);
            #endregion
        }

        /// <summary>
        /// Row 0 holds the column names and the data starts at row 1. Each column is 1200 wide, and
        /// the cells follow the DataTable's column order.
        /// </summary>
        private void SaveDataTableToXLS(DataTable dataTable, string fileName)
        {
            #region Příprava prostředí

            C1XLBook book = new C1XLBook();
            XLSheet sheet = book.Sheets[0];

            int index = 0;
            sheet.Rows.Add();

            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                sheet.Columns[index].Width = 1200;
                XLCell cell = sheet[0, index];
                cell.Value = dataColumn.ColumnName;
                index++;
            }
            // Only the date style gets a format here; the int and double styles are created
            // without one.
            XLStyle styleDateTime = new XLStyle(book);
            styleDateTime.Format = "d.M.yyyy";
            XLStyle styleInt = new XLStyle(book);
            XLStyle styleDouble = new XLStyle(book);
            #endregion
            #region Vkládání dat

            int sheetRowIndex = 1;
            // Walks DefaultView rather than Rows, so the sheet follows the sort set in
            // GetExportTable and not the order in which rows were added.
            for (int dataViewRowIndex = 0; dataViewRowIndex < dataTable.DefaultView.Count; dataViewRowIndex++)
            {
                DataRow row = dataTable.DefaultView[dataViewRowIndex].Row;
                index = 0;
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    // Cells that no analysis item touched already hold m_EmptyCode from the column
                    // default, so every data cell gets a value.
                    sheet[sheetRowIndex, index].Value = row[dataColumn];
                    if (dataColumn.DataType == typeof(DateTime))
                    {
                        sheet[sheetRowIndex, index].Style = styleDateTime;
                    }
                    else if (dataColumn.DataType == typeof(int))
                    {
                        sheet[sheetRowIndex, index].Style = styleInt;
                    }
                    else if (dataColumn.DataType == typeof(double))
                    {
                        sheet[sheetRowIndex, index].Style = styleDouble;
                    }
                    index++;
                }
                sheetRowIndex++;
            }
            #endregion
            #region Uložení na disk

            book.Save(fileName);

            #endregion
        }

        /// <summary>
        /// Builds a pivoted table: the key columns, then one double column per used component, then
        /// the sample file name. Each valid analysis item fills a single cell.
        /// </summary>
        private DataTable GetExportTable()
        {
            DataTable exportTable = new DataTable();

            #region Sloupce tabulky
            // The header texts come from the export column settings looked up by fixed keys, so
            // these keys must exist in m_ExportColumnColl.
            DataColumn colMpCode = exportTable.Columns.Add(m_ExportColumnColl.GetColumnByKey("MP_CODE").Name, typeof(string));
            DataColumn colParallelNum = exportTable.Columns.Add(m_ExportColumnColl.GetColumnByKey("PARALLEL_ORDER").Name, typeof(int));
            DataColumn colDate = exportTable.Columns.Add(m_ExportColumnColl.GetColumnByKey("DATE").Name, typeof(DateTime));
            DataColumn colMtAbbrev = exportTable.Columns.Add(m_ExportColumnColl.GetColumnByKey("MT_ABBREV").Name, typeof(string));
            DataColumn colValue;

            // This four-column key lets Rows.Find below merge items into a shared row. For
            // example, two items for station A, parallel 1, on the same day and sample type, but
            // for different components, end up as one row with two value cells filled.
            exportTable.PrimaryKey = new DataColumn[] { colMpCode, colParallelNum, colDate, colMtAbbrev };

            foreach (Component component in m_AnalyseFile.UsedComponentColl)
            {
                // Each component's ISKOName becomes a column name, so it must be unique among the
                // used components or Columns.Add throws. The default value marks components that
                // have no measurement in a given row.
                colValue = exportTable.Columns.Add(component.ISKOName, typeof(double));
                colValue.DefaultValue = m_EmptyCode;
            }

            DataRow exportRow;
            #endregion

            #region Naplnění datové tabulky

            {
                // This column is added after the component columns, so it is the last column in
                // the sheet.
                DataColumn colFilename = exportTable.Columns.Add(m_ExportColumnColl.GetColumnByKey("SAMPLE_ID").Name, typeof(string));

                foreach (AnalyseItem analyseItem in m_AnalyseFile.ValidItems)
                {
                    // The key values must follow the order of the PrimaryKey columns. Only the
                    // date part of the exposure start is used, so samples started at different
                    // times on the same day share a row.
                    exportRow = exportTable.Rows.Find(new object[] { 
                        analyseItem.IncomItem.ISKOKodStanice,
                        analyseItem.IncomItem.Paralelka,
                        analyseItem.IncomItem.ZacatekExpozice.Date,
                        analyseItem.IncomItem.TypVzorku
                    });

                    // The key fields and the file name are written only when the row is new. The
                    // file name therefore stays the one from the first item seen for that key.
                    if (exportRow == null)
                    {
                        exportRow = exportTable.NewRow();
                        exportRow[colMpCode] = analyseItem.IncomItem.ISKOKodStanice;
                        exportRow[colParallelNum] = analyseItem.IncomItem.Paralelka;
                        exportRow[colDate] = analyseItem.IncomItem.ZacatekExpozice.Date;
                        exportRow[colMtAbbrev] = analyseItem.IncomItem.TypVzorku;
                        exportRow[colFilename] = analyseItem.FileName;

                        exportTable.Rows.Add(exportRow);
                    }
                    // If a later item has the same key and component, it overwrites the value
                    // stored before it.
                    exportRow[analyseItem.Component.ISKOName] = analyseItem.GetCalculatedValue(m_ErrCode);
                }
            }

            #endregion

            #region Vstupně-výstupní úpravy

            // Sorts by the same four key columns, in key order. SaveDataTableToXLS relies on this
            // view for the row order in the sheet.
            exportTable.DefaultView.Sort = string.Format("{0},{1},{2},{3}", colMpCode.ColumnName, colParallelNum.ColumnName, colDate.ColumnName, colMtAbbrev.ColumnName);
            exportTable.DefaultView.ApplyDefaultSort = true;

            #endregion

            return exportTable;
        }
    }
}
