// Stand-in for the Append.Blazor.Printing package (served by no registry): a small working
// replacement with only the members this repository calls. Printing is done by the host page's
// JS function printBase64Pdf(base64, type).
using Microsoft.JSInterop;

namespace Append.Blazor.Printing;

public enum PrintType
{
    Pdf,
    Html,
    Image,
    Json,
}

public class PrintOptions
{
    public PrintOptions(string printable)
    {
        Printable = printable;
    }

    /// <summary>The content to print; with Base64 set, the base64 text of the document.</summary>
    public string Printable { get; set; }
    public string ModalMessage { get; set; }
    public bool ShowModal { get; set; }
    public bool Base64 { get; set; }
    public PrintType Type { get; set; } = PrintType.Pdf;
}

public interface IPrintingService
{
    Task Print(PrintOptions options);
}

public class PrintingService : IPrintingService
{
    private readonly IJSRuntime jsRuntime;

    public PrintingService(IJSRuntime jsRuntime)
    {
        this.jsRuntime = jsRuntime;
    }

    /// <summary>
    /// Sends the printable to the host page. The type goes as its lower-case name ("pdf", "html", ...).
    /// </summary>
    public async Task Print(PrintOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        await jsRuntime.InvokeVoidAsync("printBase64Pdf", options.Printable, options.Type.ToString().ToLowerInvariant());
    }
}
