/*
 * Code-behind for a Blazor component that holds one optional specialist recommendation from its
 * parent. AddRecommendation creates a new record and DeleteRecommendation clears it. Each reports
 * the new value through DataChanged, so a parent bound to Data stays in sync.
 */
using Velranex.Core.Interfaces.Services;
using SpecialistRecommendationModel = Velranex.Prescription.Models.Mdp.SpecialistRecommendation;
using Microsoft.AspNetCore.Components;

namespace Velranex.Prescription.Views.Components.Prescription
{
    public partial class SpecialistRecommendation : ComponentBase
    {
        [Parameter]
        public EventCallback<SpecialistRecommendationModel> DataChanged { get; set; }

        [Parameter]
        public SpecialistRecommendationModel? Data { get; set; }

        [Parameter]
        public string? SpecialistRecommendationObjectId { get; set; }

        [Parameter]
        public EventCallback<string> SpecialistRecommendationObjectIdChanged { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; }

        private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
        private const string mudCardHeader = $"d-flex pa-2 align-items-center mud-theme-primary";

        [Inject]
        private ILocalizationService localizationService { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public void AddRecommendation()
        {
            // This replaces any existing record rather than editing it. The stamp number starts
            // empty instead of null, and the date is local time, not UTC.
            Data = new SpecialistRecommendationModel()
            {
                StampNumber = String.Empty,
                RecommendationDate = DateTime.Now
            };

            // The callback's task is not awaited, so the parent's handler may still be running
            // when this method returns.
            DataChanged.InvokeAsync(Data);
        }

        private void DeleteRecommendation()
        {
            Data = null;

            // This sends null so that a bound parent also drops its copy.
            DataChanged.InvokeAsync(Data);
        }


    }
}
