namespace Velranex.DataExchange.Shared
{
    /// <summary>
    /// How a plan's sheet holds its items: Horizontal (Row) is one item per row with the datasets
    /// in columns, Vertical (Column) is one item per column with the datasets in rows.
    /// </summary>
    public enum OrientationType
    {
        Horizontal,
        Row = Horizontal,
        Vertical,
        Column = Vertical
    }
}
