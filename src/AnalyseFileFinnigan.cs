/*
 * Reads a Finnigan workbook in which each visible sheet holds one quantity, named by the sheet,
 * and each row under a header row holds one sample. On each sheet, "Filename" is searched
 * anywhere, and "Calculated Amt" only in the row where "Filename" was found. The sheet name is
 * then added to ComponentColl, and each row with a file-name cell becomes an AnalyseItem; only
 * valid items are kept in _ItemColl for ToCouple. Hidden sheets, and sheets without both captions,
 * are skipped with a protocol message.
 */
using System;
using System.Collections.Generic;
using C1.C1Excel;

namespace LaborPAHs
{
    /// <summary>
    /// datový soubor z analýz Finnigan: každý list je jedna veličina, každý řádek jeden vzorek
    /// </summary>
    class AnalyseFileFinnigan : AnalyseFile
    {
        /// <summary>
        /// datový soubor z analýz Finnigan
        /// </summary>
        /// <param name="fileName">soubor</param>
        public AnalyseFileFinnigan(string fileName)
            : base(fileName)
        {
            C1XLBook book = new C1XLBook();
            try {
                book.Load(fileName);
                _ItemColl = new List<AnalyseItem>();
                _ComponentColl = new ComponentColl();

                foreach (XLSheet sheet in book.Sheets) {
                    if (!sheet.Visible) {
                        Protocol.Instance.AddMessage(string.Format("Přeskočen list: '{0}' (skrytý)", sheet.Name));
                        continue;
                    }
                    Protocol.Instance.AddMessage(string.Format("Analýza listu: '{0}'", sheet.Name));

                    // Both captions must share one header row.
                    CellCoordinates cellFileName = GetCell(sheet, "Filename", 0, sheet.Rows.Count, 0, sheet.Columns.Count);
                    // Stays null when "Filename" is missing, so the single check below covers a
                    // missing caption of either kind.
                    CellCoordinates cellAmount = null;
                    if (cellFileName != null) {
                        cellAmount = GetCell(sheet, "Calculated Amt",
                            cellFileName.RowIndex, cellFileName.RowIndex, 0, sheet.Columns.Count);
                    }
                    if (cellAmount == null) {
                        Protocol.Instance.AddMessage(" Nepodařilo se identifikovat sloupce se jmény souborů nebo s daty.");
                        continue;
                    }

                    // The trimmed sheet name is the analysis name of every item on this sheet, and
                    // ToCouple later matches it against the quantity list.
                    string componentName = sheet.Name.Trim();
                    _ComponentColl.Add(componentName);
                    // Reported numbers are 1-based, and data start right after the header: a
                    // header at row index 3 is reported as data row 5.
                    Protocol.Instance.AddMessage(
                        string.Format(" Sloupec <Filename>: {0}; Sloupec <Calculated Amt>: {1}; 1.řádek s daty: {2}",
                        cellFileName.ColIndex + 1, cellAmount.ColIndex + 1, cellFileName.RowIndex + 2));

                    // A row with no cell in the Filename column is skipped. Other rows become
                    // items, and these are valid only when the sheet name is non-empty and the
                    // amount cell parses as a number.
                    for (int rowIndex = cellFileName.RowIndex + 1; rowIndex < sheet.Rows.Count; rowIndex++) {
                        XLCell cell = sheet.GetCell(rowIndex, cellFileName.ColIndex);
                        if (cell != null) {
                            AnalyseItem item = new AnalyseItem(Convert.ToString(cell.Value).Trim(), componentName,
                                sheet.GetCell(rowIndex, cellAmount.ColIndex));
                            if (item.IsValid) {
                                _ItemColl.Add(item);
                            }
                        }
                    }
                }
            } finally {
                // Runs in finally, so the book is released even when Load or a sheet read throws.
                book.Dispose();
            }

            Protocol.Instance.AddNewLine();
        }

        #region AnalyseFile Members

        public override AnalyseFileTypeEnum SupportedFileType {
            get { return AnalyseFileTypeEnum.Finnigan; }
        }

        #endregion
    }
}
