namespace Velranex.Core.Models.General
{
    /// <summary>
    /// One page of a spreadsheet: the header columns and the rows, each row one cell per column in header order.
    /// </summary>
    public class SpreadsheetModel
    {
        public List<SpreadsheetColumn> Header { get; set; } = new();

        public List<List<object>> Rows { get; set; } = new();
    }
}
