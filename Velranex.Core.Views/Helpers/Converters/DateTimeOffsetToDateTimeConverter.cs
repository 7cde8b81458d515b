using MudBlazor;
using System;

namespace Velranex.Core.Views.Helpers.Converters
{
    // This class allows MudDatePicker to work with DateTimeOffset instead of DateTime datatype.
    public class DateTimeOffsetToDateTimeConverter : MudBlazor.Converter<DateTimeOffset?, DateTime?>
    {
        public DateTimeOffsetToDateTimeConverter()
        {
            // The offset is dropped and the clock time is kept, so 10:00+02:00 becomes 10:00 with
            // an unspecified kind.
            SetFunc = dateOffset => dateOffset is null ? null : dateOffset.Value.DateTime;
            // A DateTime with unspecified kind is read as local time and gets the local offset.
            GetFunc = date => date is null ? null : new DateTimeOffset(date.Value);
        }
    }
}
