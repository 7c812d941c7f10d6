// Stand-in for the FlexFramework.Excel plug-in (workbook reading and its table/column attributes), over ExcelDataReader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace FlexFramework.Excel
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(int index) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public class ColumnAttribute : Attribute
    {
        public readonly int Index;
        public ColumnAttribute(int index) { Index = index; }
    }

    // Sheets by name, each a list of rows of cell texts (row 0 is the header).
    public class WorkBook
    {
        static WorkBook() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        readonly IDictionary<string, List<string[]>> _sheets;

        public WorkBook(IDictionary<string, List<string[]>> sheets) { _sheets = sheets; }

        public WorkBook(byte[] bytes)
        {
            _sheets = new Dictionary<string, List<string[]>>();
            using var reader = ExcelReaderFactory.CreateReader(new MemoryStream(bytes));
            do
            {
                var rows = new List<string[]>();
                while (reader.Read())
                {
                    var row = new string[reader.FieldCount];
                    for (var i = 0; i < row.Length; i++)
                        row[i] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture) ?? "";
                    rows.Add(row);
                }
                _sheets[reader.Name] = rows;
            } while (reader.NextResult());
        }

        public List<string[]> this[string sheet] => _sheets.TryGetValue(sheet, out var rows) ? rows : null;
    }
}
