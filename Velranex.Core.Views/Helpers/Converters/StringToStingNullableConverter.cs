using MudBlazor;
using System;

namespace Velranex.Core.Views.Helpers.Converters
{
    // This sets null string value when string was empty, otherwise unexpected error occur.
    public class StringToStingNullableConverter : Converter<string>
    {
        public StringToStingNullableConverter()
        {
            SetFunc = value => value;
            // An empty input is stored as null, so a blank field never ends up as "".
            GetFunc = text => string.IsNullOrEmpty(text) ? null : text;
        }
    }
}
