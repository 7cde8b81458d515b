/*
 * Holds one popup dialog's identifier, content template, close callback and a two-value minimum
 * size that defaults to 480 and 480.
 */
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Layouts;

public class LayoutPopupDialog
{
    public string Identifier { get; set; }
    public RenderFragment PopupTemplate { get; set; }
    public EventCallback OnClose { get; set; }
    public int[] MinSize { get; set; } = new int[] { 480, 480 };
}
