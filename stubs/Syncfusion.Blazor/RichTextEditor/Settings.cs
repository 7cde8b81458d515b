// Stand-in for Syncfusion.Blazor's rich text editor settings (served by no registry): the child
// setting components render nothing and are kept only so callers compile and run.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.RichTextEditor;

public class RichTextEditorToolbarSettings : ComponentBase
{
    [Parameter] public List<ToolbarItemModel> Items { get; set; }
    [Parameter] public ToolbarType Type { get; set; }
}

public class RichTextEditorImageSettings : ComponentBase
{
    [Parameter] public SaveFormat SaveFormat { get; set; }
}

public class ToolbarItemModel
{
    public ToolbarCommand Command { get; set; }
}

public enum ToolbarCommand
{
    Bold,
    Italic,
    Underline,
    StrikeThrough,
    OrderedList,
    UnorderedList,
    CreateLink,
    Image,
    Undo,
    Redo,
}

public enum ToolbarType
{
    Expand,
    MultiRow,
}

public enum SaveFormat
{
    Base64,
    Blob,
}
