using System;
using System.Globalization;
using C1.C1Excel;
using Library;

namespace LaborPAHs
{
    /// <summary>
    /// výsledek analýzy jedné veličiny v jednom vzorku
    /// </summary>
    class AnalyseItem
    {
        #region Konstrukce
        /// <summary>
        /// výsledek analýzy z řádku listu Agilent
        /// </summary>
        /// <param name="sheet">list v Excelu</param>
        /// <param name="rowIndex">řádek</param>
        /// <param name="rowCol">sloupce listu</param>
        public AnalyseItem(XLSheet sheet, int rowIndex, RowColAnalysesAgilent rowCol)
            : this(rowCol.FileName,
                   Convert.ToString(sheet.GetCell(rowIndex, rowCol.ColComponentIndex).Value).Trim(),
                   sheet.GetCell(rowIndex, rowCol.ColCalculatedAmountIndex)) {
        }

        /// <summary>
        /// výsledek analýzy
        /// </summary>
        /// <param name="fileName">jméno souboru (vzorek)</param>
        /// <param name="analyseName">název veličiny v analýze</param>
        /// <param name="amountCell">buňka s vypočteným množstvím</param>
        public AnalyseItem(string fileName, string analyseName, XLCell amountCell) {
            _FileName = fileName;
            _AnalyseName = analyseName;
            object amount = amountCell == null ? null : amountCell.Value;
            // A number, or a text holding one, makes the item usable.
            _IsValid = _AnalyseName.Length > 0 &&
                double.TryParse(Convert.ToString(amount, CultureInfo.InvariantCulture), NumberStyles.Float,
                CultureInfo.InvariantCulture, out _CalculatedAmount);
        }
        #endregion

        #region Metody instance
        /// <summary>
        /// koncentrace: množství dělené objemem vzduchu; bez kladného objemu chybový kód
        /// </summary>
        /// <param name="errCode">chybový kód</param>
        public double GetCalculatedValue(int errCode) {
            if (_IncomItem.Objem > 0) {
                return _CalculatedAmount / _IncomItem.Objem;
            }
            return errCode;
        }
        #endregion

        #region Vlastnosti
        /// <summary>
        /// jméno souboru (vzorek)
        /// </summary>
        public string FileName {
            get { return _FileName; }
        }

        /// <summary>
        /// název veličiny v analýze
        /// </summary>
        public string AnalyseName {
            get { return _AnalyseName; }
        }

        /// <summary>
        /// má název i číselné množství
        /// </summary>
        public bool IsValid {
            get { return _IsValid; }
        }

        /// <summary>
        /// řádek příjmu
        /// </summary>
        public IncomItem IncomItem {
            get { return _IncomItem; }
            set { _IncomItem = value; }
        }

        /// <summary>
        /// veličina ze seznamu
        /// </summary>
        public Component Component {
            get { return _Component; }
            set { _Component = value; }
        }
        #endregion

        #region Deklarace a inicializace proměnných
        private string _FileName;
        private string _AnalyseName;
        private double _CalculatedAmount;
        private bool _IsValid;
        private IncomItem _IncomItem;
        private Component _Component;
        #endregion
    }
}
