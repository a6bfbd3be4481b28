/*
 * Loads the sample-intake workbook into a dictionary keyed by the sample id, ignoring case. Only
 * the first visible sheet is read. "Vzorek" is searched anywhere on it, and the five other
 * captions only in its row; any missing caption throws InvalidDataException. Each later row with a
 * non-empty sample id becomes an IncomItem, which is a read-only record of that row. GetItem is
 * the lookup that ToCouple uses to pair analysis items with their samples.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using C1.C1Excel;
using LaborPAHs;

namespace Library
{
    /// <summary>
    /// soubor s příjmem vzorků
    /// </summary>
    class IncomFile
    {
        #region Konstrukce
        /// <summary>
        /// soubor s příjmem vzorků: na prvním viditelném listu řádek s popisky sloupců a pod ním vzorky
        /// </summary>
        /// <param name="fileName">soubor</param>
        public IncomFile(string fileName) {
            Protocol.Instance.AddMessage(string.Format("Načítání souboru s příjmem: '{0}'", fileName));
            C1XLBook book = new C1XLBook();
            try {
                book.Load(fileName);

                // If no sheet is visible, sheet stays null, and the caption search below throws
                // NullReferenceException on it.
                XLSheet sheet = null;
                foreach (XLSheet sht in book.Sheets) {
                    if (sht.Visible) {
                        sheet = sht;
                        break;
                    }
                }

                // The other captions are searched only in the row of "Vzorek".
                AnalyseFile.CellCoordinates cellVzorek = GetCaption(sheet, CaptionVzorek, 0, sheet.Rows.Count);
                int headerRow = cellVzorek.RowIndex;
                int colVzorek = cellVzorek.ColIndex;
                int colStanice = GetCaption(sheet, CaptionStanice, headerRow, headerRow).ColIndex;
                int colParalelka = GetCaption(sheet, CaptionParalelka, headerRow, headerRow).ColIndex;
                int colZacatekExpozice = GetCaption(sheet, CaptionZacatekExpozice, headerRow, headerRow).ColIndex;
                int colTypVzorku = GetCaption(sheet, CaptionTypVzorku, headerRow, headerRow).ColIndex;
                int colObjem = GetCaption(sheet, CaptionObjem, headerRow, headerRow).ColIndex;

                // Rows whose sample cell is missing or blank are skipped. Reading runs to the last
                // row NPOI knows of.
                for (int rowIndex = headerRow + 1; rowIndex < sheet.Rows.Count; rowIndex++) {
                    string vzorek = Convert.ToString(GetValue(sheet, rowIndex, colVzorek)).Trim();
                    if (vzorek.Length > 0) {
                        double objem;
                        // The parse result is ignored, so a missing or unreadable volume leaves
                        // objem at 0. GetCalculatedValue then returns the error code. A numeric
                        // cell 12.5 parses, but the text "12,5" fails under the invariant culture
                        // and gives 0.
                        double.TryParse(Convert.ToString(GetValue(sheet, rowIndex, colObjem), CultureInfo.InvariantCulture),
                            NumberStyles.Float, CultureInfo.InvariantCulture, out objem);
                        // The indexer lets a repeated sample id replace the earlier row, so the
                        // last row wins. An empty Paralelka cell gives 0 and an empty date gives
                        // DateTime.MinValue, but text that cannot be converted throws and aborts
                        // the whole load.
                        m_ItemColl[vzorek] = new IncomItem(
                            Convert.ToString(GetValue(sheet, rowIndex, colStanice)).Trim(),
                            Convert.ToInt32(GetValue(sheet, rowIndex, colParalelka)),
                            Convert.ToDateTime(GetValue(sheet, rowIndex, colZacatekExpozice)),
                            Convert.ToString(GetValue(sheet, rowIndex, colTypVzorku)).Trim(),
                            objem);
                    }
                }
            } finally {
                // Runs in finally, so the book is released even when a missing caption or a bad
                // cell throws.
                book.Dispose();
            }

            // Counts distinct ids, so duplicates and blank rows are not included.
            Protocol.Instance.AddMessage(string.Format(" Počet vzorků v příjmu: {0}", m_ItemColl.Count));
            Protocol.Instance.AddNewLine();
        }
        #endregion

        #region Metody
        /// <summary>
        /// vzorek podle identifikátoru (bez ohledu na mezery okolo a velikost písmen), nebo null
        /// </summary>
        public IncomItem GetItem(string vzorek) {
            IncomItem item;
            // The key is trimmed, and the dictionary's comparer ignores case, so " s12 " finds the
            // row stored as "S12". An absent id leaves item null. A null vzorek throws at Trim.
            m_ItemColl.TryGetValue(vzorek.Trim(), out item);
            return item;
        }

        /// <summary>
        /// Wraps AnalyseFile.GetCell so that a missing caption stops the load with a message naming
        /// the caption, instead of returning null.
        /// </summary>
        private static AnalyseFile.CellCoordinates GetCaption(XLSheet sheet, string caption, int firstRow, int lastRow) {
            AnalyseFile.CellCoordinates cell = AnalyseFile.GetCell(sheet, caption, firstRow, lastRow, 0, sheet.Columns.Count);
            if (cell == null) {
                throw new InvalidDataException(string.Format("V souboru s příjmem chybí sloupec '{0}'.", caption));
            }
            return cell;
        }

        private static object GetValue(XLSheet sheet, int rowIndex, int colIndex) {
            XLCell cell = sheet.GetCell(rowIndex, colIndex);
            // A missing cell gives null, and Convert.ToString turns that into an empty string, so
            // such cells read as blank.
            return cell == null ? null : cell.Value;
        }
        #endregion

        #region Deklarace a inicializace proměnných
        private const string CaptionVzorek = "Vzorek";
        private const string CaptionStanice = "Stanice";
        private const string CaptionParalelka = "Paralelka";
        private const string CaptionZacatekExpozice = "Začátek expozice";
        private const string CaptionTypVzorku = "Typ vzorku";
        private const string CaptionObjem = "Objem";
        private Dictionary<string, IncomItem> m_ItemColl = new Dictionary<string, IncomItem>(StringComparer.OrdinalIgnoreCase);
        #endregion
    }

    /// <summary>
    /// jeden vzorek z příjmu
    /// </summary>
    class IncomItem
    {
        public IncomItem(string iSKOKodStanice, int paralelka, DateTime zacatekExpozice, string typVzorku, double objem) {
            m_ISKOKodStanice = iSKOKodStanice;
            m_Paralelka = paralelka;
            m_ZacatekExpozice = zacatekExpozice;
            m_TypVzorku = typVzorku;
            m_Objem = objem;
        }

        /// <summary>
        /// kód stanice ISKO
        /// </summary>
        public string ISKOKodStanice {
            get { return m_ISKOKodStanice; }
        }

        /// <summary>
        /// pořadí paralelního vzorku
        /// </summary>
        public int Paralelka {
            get { return m_Paralelka; }
        }

        /// <summary>
        /// začátek expozice
        /// </summary>
        public DateTime ZacatekExpozice {
            get { return m_ZacatekExpozice; }
        }

        /// <summary>
        /// zkratka typu vzorku
        /// </summary>
        public string TypVzorku {
            get { return m_TypVzorku; }
        }

        /// <summary>
        /// objem prosátého vzduchu v m³
        /// </summary>
        public double Objem {
            get { return m_Objem; }
        }

        private string m_ISKOKodStanice;
        private int m_Paralelka;
        private DateTime m_ZacatekExpozice;
        private string m_TypVzorku;
        private double m_Objem;
    }
}
