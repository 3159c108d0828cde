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

        [Fact]
        public void WriteDaten_PutsRowsAndCellsInKeyOrderUnderTheirHeaders()
        {
            string file = Path.Combine(Path.GetTempPath(), "ElroLorWrite.xlsx");
            new ApplicationClass().Workbooks.Add(Type.Missing).Close(true, file, Type.Missing);
            try
            {
                var excel = new ElroLor.Tools.SUBs.clExcel(file);
                Hashtable data = new Hashtable { { 2, new Hashtable { { 1, "0.01" }, { 2, "RM" } } }, { 3, new Hashtable { { 1, "0.02" }, { 2, "SD" } } }, { 4, new Hashtable { { 1, "0.03" }, { 2, "TV" } } } };
                excel.WriteDatenFromHashTable(null, "Liste", new Hashtable { { "HEADER", new Hashtable { { 1, "Raum" }, { 2, "Symbol" } } }, { "DATA", data } }, 1, 1, null);
                Hashtable rows = (Hashtable)((Hashtable)excel.GetDatenAsHashTable("Liste", false, 0, false)["Liste"])["DATA"];
                Assert.Equal(new[] { "Raum|Symbol", "0.01|RM", "0.02|SD", "0.03|TV" }, new[] { 1, 2, 3, 4 }.Select(r => ((Hashtable)rows[r])[1] + "|" + ((Hashtable)rows[r])[2]));
            }
            finally
            {
                foreach (Workbook b in new ApplicationClass().Workbooks) if (b.FullName == Path.GetFullPath(file)) b.Close(false, Type.Missing, Type.Missing);
            }
        }
    }
}
