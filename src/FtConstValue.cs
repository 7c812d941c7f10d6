/*
 * Holds fixed project-relative paths to the spreadsheet and text data files, exposed as read-only
 * properties over private static fields.
 */
namespace Zensator.DreamTower
{
    public static class FtConstValue
    {
        private static string            _excelPath        = "Resources/99. DataInfo/DreamTowerExcel.xlsx";
        public static string             ExcelPath         => _excelPath;

        private static string            _textDataPath     = "Resources/99. DataInfo/DreamTowerText.txt";
        public static string             TextDataPath      => _textDataPath;
    }
}
