/*
 * Builds a PrescriptionData snapshot of a cascaded EESZT prescription's header fields when the
 * component first initializes. It exposes a ReadOnly flag and injects mapping, localization and
 * popup services.
 */
using AutoMapper;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using Velranex.Core.Views.Components.Base;
using Velranex.Prescription.Models.Mdp;
using Microsoft.AspNetCore.Components;

namespace Velranex.Prescription.Views.Components.Prescription
{
    public partial class EesztPrescription : FendaRaComponentBase
    {
        private PrescriptionData prescriptionBaseData;
        private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        /// <summary>
        /// Supplied by an ancestor's cascading value; OnInitialized dereferences it, so it must be
        /// present before the component initializes.
        /// </summary>
        [CascadingParameter]
        public Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescription Data { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; }

        [Inject]
        private IMapper mapper { get; set; }

        [Inject]
        private ILocalizationService localizationService { get; set; }

        [Inject]
        private PopupService popupService { get; set; }

        /// <summary>
        /// Blazor runs OnInitialized once per component instance, so a Data value that changes
        /// later does not update prescriptionBaseData. Overriding OnParametersSet instead would
        /// rebuild it on every parameter update.
        /// </summary>
        protected override void OnInitialized() {
            prescriptionBaseData = new() {
                EesztId = Data.EesztId,
                NeakId = Data.NeakId,
                PrescriptionValidFrom = Data.ValidFrom,
                PrescriptionValidTo = Data.ValidTo,
                OutpatientLogNumber = Data.OutpatientLogNumber,
                Bno = Data.Bno,
                PrescriptionTimestamp = Data.PrescriptionTimestamp,
                PrescriptionType = Data.PrescriptionType,
                ProductType = Data.ProductType,
                SpecialistRecommendation = Data.SpecialistRecommendation,
                SpecialistRecommendationObjectId = Data.SpecialistRecommendationObjectId,
            };
        }
    }
}
