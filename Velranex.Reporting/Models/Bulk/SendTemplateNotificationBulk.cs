using System.Collections.Generic;
using Velranex.Core.Dtos.Query.Request;

namespace Velranex.Reporting.Models.Bulk
{
    /// <summary>
    /// Sends a template to every user the target query matches, except the omitted ones.
    /// </summary>
    public class SendTemplateNotificationBulk
    {
        public QueryElementRequest TargetQuery { get; set; }
        public List<string> UserIdColumnSelector { get; set; }
        public List<int> OmitUsers { get; set; } = new List<int>();
        public int TemplateId { get; set; }
        public Dictionary<string, object> ManualParameters { get; set; }
        public bool OverrideCommChannels { get; set; }
        public bool TrackingRequired { get; set; }
    }
}
