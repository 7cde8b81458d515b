using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// A prescribed product line, unless it is marked for deletion: a device (TTT) or an ISO group,
    /// the legal title, a positive amount with its unit, a whole number of days as lifespan, and a
    /// reason when the product may not be substituted. The rules are named by their path from the
    /// line ("Product.Amount.Amount"), as the form's fields ask for them.
    /// </summary>
    public class PrescriptionProductValidator : ValidatorBase<ProductBase<PrescriptionProduct>>
    {
        public PrescriptionProductValidator(ILocalizationService localization) : base(localization)
        {
            When(model => model.Operation != ProductOperation.Delete, () =>
            {
                RuleFor(model => model.Product.Ttt)
                    .Must((model, ttt) => ttt != null || model.Product.Iso != null)
                    .WithMessage(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.RequiredTttOrIso));

                RuleFor(model => model.Product.PrescriptionTitle)
                    .NotNull()
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.LegalType));

                RuleFor(model => model.Product.Amount)
                    .NotNull()
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.General.Amount));

                When(model => model.Product.Amount != null, () =>
                {
                    RuleFor(model => model.Product.Amount.Amount)
                        .NotNull()
                        .GreaterThan(0)
                        .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.General.Amount));

                    RuleFor(model => model.Product.Amount.Unit)
                        .NotEmpty()
                        .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.General.Unit));
                });

                RuleFor(model => model.Product.Lifespan)
                    .IntValidation()
                    .When(model => !string.IsNullOrEmpty(model.Product.Lifespan))
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.Lifespan));

                RuleFor(model => model.Product.ReasonOfNonSubstitutability)
                    .NotEmpty()
                    .When(model => model.Product.Substitutable == false)
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.ReasonOfNonSubstitutability));
            });
        }
    }
}
