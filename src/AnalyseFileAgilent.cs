using System;
using System.Collections.Generic;
using C1.C1Excel;

namespace LaborPAHs
{
    /// <summary>
    /// datový soubor z analýz Agilent
    /// </summary>
    class AnalyseFileAgilent : AnalyseFile
    {
        /// <summary>
        /// datový soubor z analýz Agilent
        /// </summary>
        /// <param name="fileName">soubor</param>
        public AnalyseFileAgilent(string fileName) 
            : base(fileName)
        {
            C1XLBook book = new C1XLBook();
            try {
                book.Load(fileName);
                //předalokuje pro nejvyšší možný počet položek (pro každý list jeden řádek)
                _ItemColl = new List<AnalyseItem>(book.Sheets.Count * book.Sheets[0].Rows.Count);
                //nadefitelné složky
                _ComponentColl = new ComponentColl();

                int rowIndex;

                foreach (XLSheet sheet in book.Sheets) {
                    // Hidden sheets and sheets without the header cells come back with IsValid false
                    // and contribute no rows.
                    RowColAnalysesAgilent rowCol = new RowColAnalysesAgilent(sheet);
                    if (rowCol.IsValid) {
                        for (rowIndex = rowCol.StartRow; rowIndex < rowCol.EndRow; rowIndex++) {
                            // Columns are fixed per sheet by the header search in
                            // RowColAnalysesAgilent; empty cells (null) are skipped and add nothing to
                            // either collection.
                            XLCell cell = sheet.GetCell(rowIndex, rowCol.ColComponentIndex);
                            if (cell != null) {
                                string componentName = Convert.ToString(cell.Value).Trim();

                                // Every non-empty name row is registered as a component, even if the
                                // item built from it is later rejected as invalid.
                                _ComponentColl.Add(componentName);
                                AnalyseItem item = new AnalyseItem(sheet, rowIndex, rowCol);
                                if (item.IsValid) {
                                    _ItemColl.Add(item);
                                }
                            }
                        }
                    }
                }

                Protocol.Instance.AddNewLine();
            } finally {
                // The book is disposed only after all sheets are read, because the items keep working
                // with the sheets while being built, and also when reading fails.
                book.Dispose();
            }

            Protocol.Instance.AddNewLine();
        }

        #region AnalyseFile Members

        public override AnalyseFileTypeEnum SupportedFileType {
            get { return AnalyseFileTypeEnum.Agilent; }
        }

        #endregion
    }
}
