// Stand-in for Syncfusion.Blazor (served by no registry): the dialog resize handles.
namespace Syncfusion.Blazor.Popups;

public enum ResizeDirection
{
    All,
    North,
    South,
    East,
    West,
    NorthEast,
    NorthWest,
    SouthEast,
    SouthWest,
}
