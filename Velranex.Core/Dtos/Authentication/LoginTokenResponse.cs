/*
 * Carries a login token string with its issue time, validity end and maximum validity span, plus
 * ResponseBase's entry fields.
 */
using System;

using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.Authentication
{
    public class LoginTokenResponse : ResponseBase
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public string Value { get; set; } = string.Empty;

        public DateTimeOffset IssuedAt { get; set; }

        public DateTimeOffset ValidBy { get; set; }

        public TimeSpan MaxValidity { get; set; }
    }
}
