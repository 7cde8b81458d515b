/*
 * Display settings for one chart: whether it is on, its order number and its size.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.User.Response;

public class ChartSettingsResponse 
{
    public bool Enabled { get; set; }
    public int OrderNumber { get; set; }
    public ChartSize Size { get; set; }
}
