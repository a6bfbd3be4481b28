/*
 * Finds where one Agilent result sheet keeps its data, so that AnalyseFileAgilent can read rows
 * StartRow up to EndRow from the name column. Hidden sheets are skipped. For a visible sheet, the
 * constructor first looks for an AMOUNT header anywhere in the sheet. It then looks for a NAME or
 * COMPOUND NAME header in that same row. Each outcome is written to the Protocol log.
 */
using System;
using C1.C1Excel;

namespace LaborPAHs
{
    /// <summary>
    /// sloupce různých výsledků analýz ze sítě analytických stanic Agilent
    /// </summary>
    class RowColAnalysesAgilent
    {
        /// <summary>
        /// sloupce různých výsledků analýz ze sítě analytických stanic Agilent
        /// </summary>
        /// <param name="sheet">list v Excelu</param>
        public RowColAnalysesAgilent(XLSheet sheet) {
            // The sheet stays invalid unless both headers are found; hidden sheets and caught
            // exceptions also leave it false.
            _IsValid = false;
            if (sheet.Visible) {
                Protocol.Instance.AddMessage(
                    string.Format("Analýza listu: '{0}'", sheet.Name));
                try {
                    _FileName = sheet.Name.Trim();
                    // EndRow is exclusive: it is the row count, used as the loop's upper bound by
                    // the Agilent file reader.
                    _EndRow = sheet.Rows.Count;

                    AnalyseFile.CellCoordinates cellAmount =
                        AnalyseFile.GetCell(sheet, "AMOUNT",
                        0, _EndRow, 0, sheet.Columns.Count);
                    AnalyseFile.CellCoordinates cellName =
                        null;
                    // The name header is searched only in the AMOUNT header's own row (start and
                    // end row are both its index), so both headers must share one row.
                    if (cellAmount != null) {
                        cellName =
                            AnalyseFile.GetCell(sheet, new string[]{"NAME", "COMPOUND NAME"},
                            cellAmount.RowIndex, cellAmount.RowIndex, 0, sheet.Columns.Count);
                    }

                    if (cellAmount != null && cellName != null) {
                        _ColCalculatedAmountIndex = cellAmount.ColIndex;
                        _ColComponentIndex = cellName.ColIndex;

                        // Data begins just below the header row: an AMOUNT header at zero-based
                        // row 4 gives StartRow 5.
                        _StartRow = cellAmount.RowIndex + 1;

                        _IsValid = true;

                        // One is added to each index so the log shows one-based rows and columns,
                        // as Excel users see them.
                        Protocol.Instance.AddMessage(
                            string.Format(" Sloupec <NAME|COMPOUND NAME>: {0}; " +
                            "Sloupce <AMOUNT>: {1}; 1.řádek s daty: {2}",
                            _ColComponentIndex + 1, _ColCalculatedAmountIndex + 1,
                            _StartRow + 1));
                    }
                    else {
                        // A value of -1 marks a column or row that was not found; callers rely on
                        // IsValid before using these.
                        _ColCalculatedAmountIndex = -1;
                        _ColComponentIndex = -1;
                        _StartRow = -1;

                        _IsValid = false;

                        Protocol.Instance.AddMessage(" Nepodařilo se identifikovat sloupce s názvy veličin nebo s daty.");
                    }
                }
                catch (Exception ex) {
                    // After an exception IsValid stays false, and any fields set before the
                    // failure keep their values.
                    Protocol.Instance.AddMessage(string.Format(" Chyba: {0}", ex.Message));
                }
            }
            else {
                Protocol.Instance.AddMessage(
                    string.Format("Přeskočen list: '{0}' (skrytý)", sheet.Name));
            }
        }

        /// <summary>
        /// jsou řádky, jejichž data je nutné vzít v úvahu
        /// </summary>
        public bool IsValid {
            get { return _IsValid; }
        }

        /// <summary>
        /// první řádek, jehož data je nutné vzít v úvahu
        /// </summary>
        public int StartRow {
            get { return _StartRow; }
        }

        /// <summary>
        /// 1.neexistující řádek za poslední
        /// </summary>
        public int EndRow {
            get { return _EndRow; }
        }

        /// <summary>
        /// jméno souboru
        /// </summary>
        public string FileName {
            get { return _FileName; }
        }

        /// <summary>
        /// sloupec obsahující název veličiny
        /// </summary>
        public int ColComponentIndex {
            get { return _ColComponentIndex; }
        }

        /// <summary>
        /// sloupec obsahující výsledky
        /// </summary>
        public int ColCalculatedAmountIndex {
            get { return _ColCalculatedAmountIndex; }
        }

        #region Deklarace a inicializace proměnných
        private int _ColCalculatedAmountIndex;
        private int _ColComponentIndex;
        private int _StartRow;
        private int _EndRow;
        private bool _IsValid;
        private string _FileName;
        #endregion
    }
}
