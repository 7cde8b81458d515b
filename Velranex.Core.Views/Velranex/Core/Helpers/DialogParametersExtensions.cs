using MudBlazor;
using System.Collections.Generic;

namespace Velranex.Core.Helpers;

/// <summary>
/// Bridges dictionary-built parameters into MudBlazor dialog parameters.
/// </summary>
public static class DialogParametersExtensions
{
    /// <summary>
    /// Adds the entries of a dictionary to the dialog parameters
    /// </summary>
    /// <param name="obj">DialogParameters</param>
    /// <param name="parameters">Dictionary containing the parameters</param>
    public static DialogParameters FromDictionary(this DialogParameters obj, Dictionary<string, object> parameters)
    {
        // A null dictionary leaves the parameters unchanged and returns the same instance for
        // chaining.
        if (parameters == null) return obj;

        foreach (var parameter in parameters)
        {
            // Keys are added one by one in dictionary order onto the existing object, which is
            // returned.
            obj.Add(parameter.Key, parameter.Value);
        }

        return obj;
    }
}
