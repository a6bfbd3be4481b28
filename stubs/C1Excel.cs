// Stand-in written for this project: it replaces ComponentOne's C1.C1Excel, which no registry
// serves. It holds only the members that LaborPAHs calls and hands the .xls work on to NPOI.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace C1.C1Excel
{
    /// <summary>
    /// sešit .xls
    /// </summary>
    public class C1XLBook : IDisposable
    {
        internal HSSFWorkbook _Workbook;
        private List<XLSheet> _Sheets = new List<XLSheet>();

        /// <summary>
        /// nový sešit s jedním prázdným listem
        /// </summary>
        public C1XLBook()
        {
            _Workbook = new HSSFWorkbook();
            _Workbook.CreateSheet("Sheet1");
            ReadSheets();
        }

        public IReadOnlyList<XLSheet> Sheets
        {
            get { return _Sheets; }
        }

        public void Load(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                _Workbook = new HSSFWorkbook(fs);
            }
            ReadSheets();
        }

        public void Save(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                _Workbook.Write(fs);
            }
        }

        public void Dispose()
        {
            _Sheets.Clear();
        }

        private void ReadSheets()
        {
            _Sheets.Clear();
            for (int i = 0; i < _Workbook.NumberOfSheets; i++)
            {
                _Sheets.Add(new XLSheet(_Workbook, i));
            }
        }
    }

    /// <summary>
    /// list sešitu
    /// </summary>
    public class XLSheet
    {
        private readonly HSSFWorkbook _Workbook;
        private readonly int _Index;
        internal readonly ISheet _Sheet;

        internal XLSheet(HSSFWorkbook workbook, int index)
        {
            _Workbook = workbook;
            _Index = index;
            _Sheet = workbook.GetSheetAt(index);
            Rows = new XLRowCollection(this);
            Columns = new XLColumnCollection(this);
        }

        public string Name
        {
            get { return _Sheet.SheetName; }
        }

        public bool Visible
        {
            get { return !_Workbook.IsSheetHidden(_Index) && !_Workbook.IsSheetVeryHidden(_Index); }
        }

        public XLRowCollection Rows { get; private set; }

        public XLColumnCollection Columns { get; private set; }

        /// <summary>
        /// buňka, nebo null, pokud neexistuje
        /// </summary>
        public XLCell GetCell(int row, int col)
        {
            IRow sheetRow = _Sheet.GetRow(row);
            ICell cell = sheetRow == null ? null : sheetRow.GetCell(col);
            return cell == null ? null : new XLCell(cell);
        }

        /// <summary>
        /// buňka; chybějící se vytvoří
        /// </summary>
        public XLCell this[int row, int col]
        {
            get
            {
                IRow sheetRow = _Sheet.GetRow(row) ?? _Sheet.CreateRow(row);
                return new XLCell(sheetRow.GetCell(col) ?? sheetRow.CreateCell(col));
            }
        }
    }

    public class XLRowCollection
    {
        private readonly XLSheet _Owner;

        internal XLRowCollection(XLSheet owner)
        {
            _Owner = owner;
        }

        /// <summary>
        /// o jednu víc než index posledního řádku
        /// </summary>
        public int Count
        {
            get { return _Owner._Sheet.PhysicalNumberOfRows == 0 ? 0 : _Owner._Sheet.LastRowNum + 1; }
        }

        public void Add()
        {
            _Owner._Sheet.CreateRow(Count);
        }
    }

    public class XLColumnCollection
    {
        private readonly XLSheet _Owner;

        internal XLColumnCollection(XLSheet owner)
        {
            _Owner = owner;
        }

        /// <summary>
        /// o jednu víc než index posledního sloupce ve všech řádcích
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (IRow row in _Owner._Sheet)
                {
                    count = Math.Max(count, row.LastCellNum);
                }
                return count;
            }
        }

        public XLColumn this[int index]
        {
            get { return new XLColumn(_Owner._Sheet, index); }
        }
    }

    public class XLColumn
    {
        // Widths are given in twips; NPOI counts 1/256 of a character, about 105 twips wide.
        private const int TwipsPerChar = 105;
        private readonly ISheet _Sheet;
        private readonly int _Index;

        internal XLColumn(ISheet sheet, int index)
        {
            _Sheet = sheet;
            _Index = index;
        }

        public int Width
        {
            get { return _Sheet.GetColumnWidth(_Index) * TwipsPerChar / 256; }
            // C1Excel gives column widths in twips. This stub converts them to NPOI's
            // 1/256-character units at a fixed 105 twips per character, with integer division both
            // ways, so a width can come back smaller than it was set: 1440 is stored as 3510 and
            // read back as 1439.
            set { _Sheet.SetColumnWidth(_Index, value * 256 / TwipsPerChar); }
        }
    }

    /// <summary>
    /// buňka listu
    /// </summary>
    public class XLCell
    {
        private readonly ICell _Cell;

        internal XLCell(ICell cell)
        {
            _Cell = cell;
        }

        /// <summary>
        /// číslo jako double, datum jako DateTime, text jako string, logická hodnota jako bool;
        /// vzorec dává svůj uložený výsledek
        /// </summary>
        public object Value
        {
            get
            {
                CellType type = _Cell.CellType == CellType.Formula ? _Cell.CachedFormulaResultType : _Cell.CellType;
                switch (type)
                {
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(_Cell))
                            return _Cell.DateCellValue;
                        return _Cell.NumericCellValue;
                    case CellType.String:
                        return _Cell.StringCellValue;
                    case CellType.Boolean:
                        return _Cell.BooleanCellValue;
                    default:
                        return null;
                }
            }
            set
            {
                if (value == null || value is DBNull)
                    _Cell.SetCellType(CellType.Blank);
                else if (value is DateTime)
                    _Cell.SetCellValue((DateTime)value);
                else if (value is bool)
                    _Cell.SetCellValue((bool)value);
                else if (value is string)
                    _Cell.SetCellValue((string)value);
                else if (value is IConvertible)
                    _Cell.SetCellValue(Convert.ToDouble(value));
                else
                    _Cell.SetCellValue(value.ToString());
            }
        }

        public XLStyle Style
        {
            // Only a setter exists here, while the public XLCell.Style can also be read.
            set { _Cell.CellStyle = value._Style; }
        }
    }

    /// <summary>
    /// styl buňky
    /// </summary>
    public class XLStyle
    {
        private readonly C1XLBook _Book;
        internal readonly ICellStyle _Style;

        public XLStyle(C1XLBook book)
        {
            _Book = book;
            _Style = book._Workbook.CreateCellStyle();
        }

        /// <summary>
        /// formát čísla, např. "d.M.yyyy"
        /// </summary>
        public string Format
        {
            // Write-only here, while the public XLStyle.Format can also be read back.
            set { _Style.DataFormat = _Book._Workbook.CreateDataFormat().GetFormat(value); }
        }
    }
}
