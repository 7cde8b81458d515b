/*
 * Sets up FluentValidation validators by setting the global message culture from the localization
 * service when each one is built, and exposes an async delegate that checks a single named
 * property. The delegate casts the given object to T, limits validation to that property, and
 * returns its error messages or an empty sequence.
 */
using Velranex.Core.Interfaces.Services;
using FluentValidation;
using FluentValidation.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Core.Validators.Base
{
    public abstract class ValidatorBase<T>: AbstractValidator<T>
    {
        protected ValidatorBase(ILocalizationService localization)
        {
            // ValidatorOptions.Global is shared, so each validator built here overwrites the
            // culture used by every validator.
            ValidatorOptions.Global.LanguageManager.Culture = localization.ChoseLanguage();
        }

        public Func<object, string, Task<IEnumerable<string>>> ValidateValue
        {
            get
            {
                return async (model, propertyName) =>
                {
                    // The model must be a T, because the cast throws otherwise; IncludeProperties
                    // runs only the rules for propertyName.
                    var result = await ValidateAsync(ValidationContext<T>.CreateWithOptions((T)model, options => options.IncludeProperties(propertyName)));
                    if (result.IsValid)
                        return Array.Empty<string>();
                    return result.Errors.Select(e => e.ErrorMessage);
                };
            }
        }
    }
}
