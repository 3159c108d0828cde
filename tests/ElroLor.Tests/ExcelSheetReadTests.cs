using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace ElroLor.Tests
{
    /// <summary>The Excel lists of the ring and patch plan tools: a sheet whose data starts at B2 and has an empty row.</summary>
    public class ExcelSheetReadTests
    {
        [Fact]
        public void GetDaten_KeysSheetRowsAndColumnsAndReadsPastAnEmptyRowWithoutLimit()
        {
            string file = Path.Combine(Path.GetTempPath(), "ElroLorB2.xlsx");
            Workbook book = new ApplicationClass().Workbooks.Add(Type.Missing);
            Worksheet ws = (Worksheet)book.Worksheets[1];
            ws.Cells[2, 2].Value2 = "Raum";
            ws.Cells[2, 3].Value2 = "Symbol";
            ws.Cells[3, 2].Value2 = "0.01";
            ws.Cells[3, 3].Value2 = "RM";
            ws.Cells[5, 2].Value2 = "0.02";
            ws.Cells[5, 3].Value2 = "SD";
            book.Close(true, file, Type.Missing);
            try
            {
                Hashtable sheet = (Hashtable)new ElroLor.Tools.SUBs.clExcel(file).GetDatenAsHashTableTarget(1, 2, null, null, 0, false)[ws.Name];
                Hashtable header = (Hashtable)sheet["HEADER"], data = (Hashtable)sheet["DATA"];
                Assert.Equal("|Raum|Symbol", header[1] + "|" + header[2] + "|" + header[3]);
                Assert.Equal(new[] { 3, 5 }, data.Keys.Cast<int>().OrderBy(k => k));
                Assert.Equal("0.02|SD", ((Hashtable)data[5])[2] + "|" + ((Hashtable)data[5])[3]);
            }
            finally
            {
                foreach (Workbook b in new ApplicationClass().Workbooks) if (b.FullName == Path.GetFullPath(file)) b.Close(false, Type.Missing, Type.Missing);
            }
        }
    }
}
