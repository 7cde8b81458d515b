/*
 * Backs a dialog that edits one procedure entry. On start it works on a clone of the given Value,
 * or on a new Procedure when none is given. Search looks up base procedures by name in the chosen
 * language. SelectBaseProcedure copies the picked base entry's id, localized name and code into a
 * working procedure.
 */
using Velranex.Core.Interfaces.Services;
using Bases = Velranex.Core.Models.Bases;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs
{
    public partial class ProcedureDialog
    {
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        [Parameter] public Procedure Value { get; set; }
        
        private Procedure selectedPreviousProcedure;
        private Procedure tempPreviousProcedure = new ();
        private Bases.Procedure selectedBaseProcedure;
        
        protected override void OnInitialized()
        {
            // A non-null Value stays referenced by selectedPreviousProcedure, while
            // tempPreviousProcedure holds a separate clone for editing.
            if (this.Value != null)
            {
                selectedPreviousProcedure = Value;
                tempPreviousProcedure = this.Value.Clone<Procedure>();
                
            }
            else
            {
                this.tempPreviousProcedure = new Procedure();
                selectedPreviousProcedure = null;
            }
        }

        private async Task<IEnumerable<Bases.Procedure>> Search(string value, CancellationToken token)
        {
            // At most 100 base entries come back; a null or empty search term adds no filter, so
            // up to 100 unfiltered entries are returned.
            QueryObject query = new QueryObject().AddLimit(100);
            if (!string.IsNullOrEmpty(value))
            {
                // The field name carries the language key, for example Name.de when the chosen
                // culture is German, matched with Contains against the typed text.
                query.AddFilter("Name." + localization.ChoseLanguage().TwoLetterISOLanguageName, value, FilterType.Contains);
            }

            return await baseService.GetBase<Bases.Procedure>(query);
        }

        /// <summary>
        /// Writes go to the procedure passed in, which hides the field of the same name; a null
        /// selection clears selectedBaseProcedure but leaves that procedure's id, name and code
        /// unchanged.
        /// </summary>
        private void SelectBaseProcedure(Bases.Procedure selectedValue, Procedure tempPreviousProcedure)
        {
            selectedBaseProcedure = selectedValue;
            if (selectedValue != null)
            {
                tempPreviousProcedure.ProcedureId = selectedValue.EntryId;
                tempPreviousProcedure.Name = localization.GetString(selectedValue.Name);
                tempPreviousProcedure.Code = selectedValue.Code;
            }
        }
    }
}
