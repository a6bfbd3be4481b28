/*
 * Builds .xls test inputs with NPOI and reads exports back with C1Excel. Write creates one sheet
 * per tuple and one cell per value, choosing the cell type from the runtime type. Read copies the
 * first sheet into a rectangular array. Row only returns its argument array, so each row can be
 * written inline. The assembly attribute makes the tests in this assembly run one at a time.
 */
using System;
using System.IO;
using C1.C1Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LaborPAHs.Tests
{
    /// <summary>
    /// Writes the test inputs as real .xls files and reads an export back.
    /// </summary>
    internal static class Xls
    {
        public static void Write(string file, params (string Name, bool Hidden, object[][] Rows)[] sheets)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ICellStyle date = book.CreateCellStyle();
            // DateTime cells get the "d.M.yyyy" format. Without it, a spreadsheet would show them
            // as plain serial numbers.
            date.DataFormat = book.CreateDataFormat().GetFormat("d.M.yyyy");
            foreach (var s in sheets)
            {
                ISheet sheet = book.CreateSheet(s.Name);
                if (s.Hidden)
                    book.SetSheetHidden(book.GetSheetIndex(sheet), SheetState.Hidden);
                for (int r = 0; r < s.Rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < s.Rows[r].Length; c++)
                    {
                        object value = s.Rows[r][c];
                        ICell cell = row.CreateCell(c);
                        if (value is string)
                            cell.SetCellValue((string)value);
                        else if (value is DateTime)
                        {
                            cell.SetCellValue((DateTime)value);
                            cell.CellStyle = date;
                        }
                        else
                            cell.SetCellValue(Convert.ToDouble(value));
                    }
                }
            }
            // File.Create replaces an existing file, so writing twice to the same path keeps only
            // the last workbook.
            using (FileStream fs = File.Create(file))
                book.Write(fs);
        }

        public static object[][] Read(string file)
        {
            C1XLBook book = new C1XLBook();
            book.Load(file);
            XLSheet sheet = book.Sheets[0];
            // The size comes from the sheet's row and column counts, so every row array has the
            // same length, even where the sheet has empty cells.
            object[][] rows = new object[sheet.Rows.Count][];
            for (int r = 0; r < rows.Length; r++)
            {
                rows[r] = new object[sheet.Columns.Count];
                for (int c = 0; c < rows[r].Length; c++)
                    rows[r][c] = sheet[r, c].Value;
            }
            return rows;
        }

        public static object[] Row(params object[] cells)
        {
            return cells;
        }
    }
}
