using System;
using System.Collections.Generic;
using C1.C1Excel;
using Library;

namespace LaborPAHs
{
    /// <summary>
    /// datový soubor s výsledky analýz
    /// </summary>
    abstract class AnalyseFile
    {
        #region Typy
        /// <summary>
        /// typ analyzátoru; pořadí určuje pořadí v masce souborů
        /// </summary>
        public enum AnalyseFileTypeEnum
        {
            Finnigan,
            Agilent
        }

        /// <summary>
        /// souřadnice buňky v listu
        /// </summary>
        public class CellCoordinates
        {
            public CellCoordinates(int rowIndex, int colIndex) {
                _RowIndex = rowIndex;
                _ColIndex = colIndex;
            }

            /// <summary>
            /// řádek
            /// </summary>
            public int RowIndex {
                get { return _RowIndex; }
            }

            /// <summary>
            /// sloupec
            /// </summary>
            public int ColIndex {
                get { return _ColIndex; }
            }

            private int _RowIndex;
            private int _ColIndex;
        }
        #endregion

        #region Konstrukce
        /// <summary>
        /// datový soubor s výsledky analýz
        /// </summary>
        /// <param name="fileName">soubor</param>
        public AnalyseFile(string fileName) {
            Protocol.Instance.AddMessage(string.Format("Načítání souboru s analýzou: '{0}'", fileName));
        }
        #endregion

        #region Statické metody
        /// <summary>
        /// první buňka v rozsahu (včetně mezí), jejíž text se bez ohledu na velikost písmen rovná popisku
        /// </summary>
        public static CellCoordinates GetCell(XLSheet sheet, string text, int firstRow, int lastRow, int firstCol, int lastCol) {
            return GetCell(sheet, new string[] { text }, firstRow, lastRow, firstCol, lastCol);
        }

        /// <summary>
        /// první buňka v rozsahu (včetně mezí), jejíž text se bez ohledu na velikost písmen rovná některému z popisků
        /// </summary>
        public static CellCoordinates GetCell(XLSheet sheet, string[] texts, int firstRow, int lastRow, int firstCol, int lastCol) {
            for (int rowIndex = firstRow; rowIndex <= lastRow; rowIndex++) {
                for (int colIndex = firstCol; colIndex <= lastCol; colIndex++) {
                    // A cell outside the sheet comes back as null and counts as empty.
                    XLCell cell = sheet.GetCell(rowIndex, colIndex);
                    string value = cell == null ? string.Empty : Convert.ToString(cell.Value).Trim();
                    foreach (string text in texts) {
                        if (string.Equals(value, text, StringComparison.OrdinalIgnoreCase)) {
                            return new CellCoordinates(rowIndex, colIndex);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// maska pro dialog otevření souboru, jedna položka pro každý typ analyzátoru
        /// </summary>
        public static string GetFileMask() {
            List<string> masks = new List<string>();
            foreach (AnalyseFileTypeEnum fileType in Enum.GetValues(typeof(AnalyseFileTypeEnum))) {
                masks.Add(string.Format("{0} (*.xls)|*.xls", fileType));
            }
            return string.Join("|", masks);
        }

        /// <summary>
        /// index položky masky (od 1) pro typ analyzátoru
        /// </summary>
        public static int GetFileMaskIndex(AnalyseFileTypeEnum fileType) {
            return (int)fileType + 1;
        }
        #endregion

        #region Metody instance
        /// <summary>
        /// spáruje položky s řádky příjmu (podle vzorku) a se seznamem veličin (podle názvu analýzy)
        /// </summary>
        /// <param name="incomFile">soubor příjmu</param>
        /// <param name="componentColl">seznam veličin</param>
        public void ToCouple(IncomFile incomFile, ComponentColl componentColl) {
            Protocol.Instance.AddMessage("Párování:");
            foreach (AnalyseItem item in _ItemColl) {
                item.IncomItem = incomFile.GetItem(item.FileName);
                item.Component = componentColl.GetItemByAnalyseName(item.AnalyseName);
                if (item.IncomItem == null) {
                    Protocol.Instance.AddMessage(string.Format(" Vzorek '{0}' ({1}) není v příjmu.", item.FileName, item.AnalyseName));
                }
                if (item.Component == null || !item.Component.IsValid) {
                    Protocol.Instance.AddMessage(string.Format(" Veličina '{0}' ({1}) nemá platnou položku v seznamu veličin.", item.AnalyseName, item.FileName));
                }
            }
            Protocol.Instance.AddNewLine();
        }
        #endregion

        #region Vlastnosti
        /// <summary>
        /// názvy veličin nalezené v souboru
        /// </summary>
        public ComponentColl ComponentColl {
            get { return _ComponentColl; }
        }

        /// <summary>
        /// typ analyzátoru, jehož soubor třída čte
        /// </summary>
        public abstract AnalyseFileTypeEnum SupportedFileType {
            get;
        }

        /// <summary>
        /// platné položky spárované s příjmem i s platnou veličinou
        /// </summary>
        public IEnumerable<AnalyseItem> ValidItems {
            get {
                foreach (AnalyseItem item in _ItemColl) {
                    if (item.IsValid && item.IncomItem != null && item.Component != null && item.Component.IsValid) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// veličiny seznamu, které používá alespoň jedna platná položka, v pořadí seznamu
        /// </summary>
        public ComponentColl UsedComponentColl {
            get {
                ComponentColl usedComponentColl = new ComponentColl();
                foreach (AnalyseItem item in ValidItems) {
                    if (!usedComponentColl.IsExists(item.Component.AnalyseName)) {
                        usedComponentColl.Add(item.Component);
                    }
                }
                return usedComponentColl;
            }
        }
        #endregion

        #region Deklarace a inicializace proměnných
        protected List<AnalyseItem> _ItemColl;
        protected ComponentColl _ComponentColl;
        #endregion
    }
}
