/*
 * Sanitizes HTML held in a MarkupString: the value is unwrapped, filtered by HtmlSanitizer and
 * rewrapped.
 */
using Ganss.Xss;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Helpers;

public static class MarkupStringExtensions
{
    public static MarkupString Sanitize(this MarkupString markupString)
    {
        return new MarkupString(SanitizeInput(markupString.Value));
    }

    private static string SanitizeInput(string value)
    {
        // Built per call; data: is added to the default allowed schemes, and data- attributes are
        // kept.
        var sanitizer = new HtmlSanitizer
        {
            AllowDataAttributes = true,
            AllowedSchemes = { "data" }
        };

        return sanitizer.Sanitize(value);
    }
}
