/*
 * Settings of one module: enabled flag, order number, color code and an on or off switch per
 * function.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.User.Response;

public class ModuleSettingsResponse
{
    public bool Enabled { get; set; }
    public int OrderNumber { get; set; }
    public string ColorCode { get; set; }
    public Dictionary<FunctionName, bool>? Functions { get; set; }
}
