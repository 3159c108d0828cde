using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace ElroLor.Tests
{
    /// <summary>PELVAVEL-RingleitungConfig: the header lines read from a sheet whose data does not start at A1.</summary>
    public class RingExcelHeaderTests
    {
        [Fact]
        public void ReadHeaders_ReadsTheLastColumnAndRowOfASheetStartingAtB2()
        {
            Workbook book = new ApplicationClass().Workbooks.Add(Type.Missing);
            try
            {
                Worksheet ws = (Worksheet)book.Worksheets[1];
                ws.Cells[2, 2].Value2 = "Raum";
                ws.Cells[2, 3].Value2 = "Symbol";
                ws.Cells[3, 2].Value2 = "0.01";
                ws.Cells[3, 3].Value2 = "RM";
                var headers = (List<List<string>>)typeof(ElroLor.Tools.Ringleitung.ConfigUI.ExcelReader)
                    .GetMethod("readHeaders", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new ElroLor.Tools.Ringleitung.ConfigUI.ExcelReader(), new object[] { ws });
                Assert.Equal(3, headers.Count);
                Assert.Equal(new[] { "Raum", "Symbol" }, headers[1]);
                Assert.Equal(new[] { "0.01", "RM" }, headers[2]);
            }
            finally { book.Close(false, Type.Missing, Type.Missing); }
        }
    }
}
