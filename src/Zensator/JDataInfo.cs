/*
 * Turns a workbook, built from bytes or from JSON sheets, into typed row lists. Both entry points
 * run ImportExcelDatas then OnLoad, so OnLoad sees the imported tables. The import maps rows to
 * objects through LoadExcelSheet, which converts each cell by its field's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FlexFramework.Excel;
using Newtonsoft.Json;

namespace Zensator
{
    [Serializable]
    public class JDataInfo
    {
        public virtual void OnDeserialized() { }
    }

    [Serializable]
    public class JNetData { }

    // Loads the data tables from the workbook's bytes, or from JSON text of the same sheets:
    // {"Sheet": [["Key", "Name", ...], ["1", "Tower", ...], ...], ...} (row 0 is the header).
    [Serializable]
    public class JDataInfoManager
    {
        protected static JDataInfoManager _instance;
        public static JDataInfoManager Instance => _instance;

        /// <summary>
        /// Empty defaults; load calls only ImportExcelDatas and OnLoad, which a subclass overrides.
        /// </summary>
        public virtual void Clear() { }
        public virtual void ImportExcelDatas(WorkBook workBook) { }
        public virtual void OnLoad() { }
        public virtual void CloneDataInfos(JDataInfoManager src) { }

        public void ReadAllBinaryDataInfos(byte[] bytes) => load(new WorkBook(bytes));

        public void ReadAllJsonText(string json) =>
            load(new WorkBook(JsonConvert.DeserializeObject<Dictionary<string, List<string[]>>>(json)));

        private void load(WorkBook workBook)
        {
            ImportExcelDatas(workBook);
            OnLoad();
        }

        // One T per row after the header whose first cell is not empty; each [Column(n)] field
        // (inherited and non-public too) takes cell n.
        protected List<T> LoadExcelSheet<T>(WorkBook workBook, string sheetName) where T : new()
        {
            var list = new List<T>();
            // A null sheet is logged and gives an empty list, and the import goes on.
            var rows = workBook[sheetName];
            if (rows == null)
            {
                JLogger.WriteError("No sheet " + sheetName);
                return list;
            }
            var columns = new List<(FieldInfo field, int index)>();
            // Walking BaseType with DeclaredOnly lists each field once and reaches private fields
            // of base classes, which GetFields on T alone leaves out.
            for (var t = typeof(T); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetCustomAttribute<ColumnAttribute>() is ColumnAttribute c)
                        columns.Add((f, c.Index));
            for (var r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Length == 0 || string.IsNullOrWhiteSpace(row[0]))
                    continue;
                var item = new T();
                foreach (var (field, index) in columns)
                {
                    // Missing or null cells read as empty text.
                    var text = index < row.Length ? row[index]?.Trim() ?? "" : "";
                    // A failed conversion ends the whole load; r + 1 numbers rows as the sheet
                    // does, so r = 1 reports row 2.
                    try { field.SetValue(item, parseCell(field.FieldType, text)); }
                    catch (Exception e) { throw new FormatException($"{sheetName} row {r + 1} column {index}: '{text}'", e); }
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// The first matching type wins: bool reads "1" as true, "0" or "" as false and else uses
        /// bool.Parse, so "yes" throws; int[] drops blank entries, so "1, 2,,3" gives [1, 2, 3]; an
        /// empty enum cell gives its zero value.
        /// </summary>
        private static object parseCell(Type type, string text)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(int)) return parseInt(text);
            if (type == typeof(float)) return text == "" ? 0f : float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return text == "1" || (text != "0" && text != "" && bool.Parse(text));
            if (type == typeof(int[])) return text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(parseInt).ToArray();
            if (type.IsEnum) return text == "" ? Activator.CreateInstance(type) : Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parsed as an invariant-culture double, then rounded to even: "2.5" gives 2, "3.5" gives
        /// 4, "1e3" gives 1000, and "" gives 0.
        /// </summary>
        private static int parseInt(string text) =>
            text == "" ? 0 : (int)Math.Round(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
    }
}
