using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.DataExchange.Models.ExcelImportPlan;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velranex.DataExchange.Views.Components
{
    /// <summary>
    /// Component für die Stammdaten des Plans.
    /// </summary>
    public partial class PlanDetails
    {
        #region Properties

        [Inject]
        private ILocalizationService localization { get; set; }


        /// <summary>
        /// Der ausgewählte Plan.
        /// </summary>
        [Parameter, EditorRequired]
        public ExcelImportPlan SelectedPlan { get; set; }


        /// <summary>
        /// Der ausgewählte Plan.
        /// </summary>
        private ExcelImportPlan selectedPlan;


        /// <summary>
        /// Die Zellen der Beispieltabelle.
        /// </summary>
        private List<DatasetCell> datasetCells = new List<DatasetCell>();
        
        #endregion

        #region Lifecycyle-Events


        /// <summary>
        /// Event nach dem Initialisieren des Components.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A copy of the plan is kept so that OnParametersSet has a snapshot to compare the
            // next parameter value against.
            this.selectedPlan = ObjectHelper.Clone(this.SelectedPlan);
            this.GenerateExampleTable();
        }

        /// <summary>
        /// Event nach dem Setzen der Parameter.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // The table is rebuilt only when the stored copy no longer equals the incoming
            // parameter. This avoids regenerating the cells on every parameter pass.
            if (this.selectedPlan.Equals(this.SelectedPlan))
            {
                return;
            }

            this.selectedPlan = ObjectHelper.Clone(this.SelectedPlan);
            this.GenerateExampleTable();
        }

        #endregion

        #region Methods


        /// <summary>
        /// Erstellt die Tabelle.
        /// </summary>
        private void GenerateExampleTable()
        {
            // Identifier cells come before source cells, and this order becomes the column order
            // (horizontal) or row order (vertical) of the preview.
            List<DatasetCell> identifierDatasets = this.SelectedPlan.EntityIdentifiers
                .Select(x => new DatasetCell()
                {
                    Index = x.DatasetIndex,
                    Name = x.DatasetName,
                    Data = x.Name,
                })
                .ToList();

            List<DatasetCell> sourceDatasets = this.SelectedPlan.Sources
                .Select(x => new DatasetCell()
                {
                    Index = x.DatasetIndex,
                    Name = x.DatasetName,
                    Data = x.Name,
                })
                .ToList();

            // The list is replaced, not appended to, so that rebuilding after a plan change leaves
            // no stale cells.
            this.datasetCells = identifierDatasets.Concat(sourceDatasets).ToList();
        }


        /// <summary>
        /// Generiert den Excel Column Buchstaben aus der gawünschten Index Nummer
        /// </summary>
        /// <param name="columnNumber">Die gewünschte Nummer</param>
        /// <returns>Die Buchstabenbezeichnung</returns>
        private static string GenerateExcelColumnLetter(int? columnNumber)
        {
            string columnName = "";
            if (!columnNumber.HasValue)
            {
                // A missing index is shown as a placeholder instead of a letter.
                return "?";
            }

            // A value of zero or less skips the loop and returns an empty string.
            while (columnNumber > 0) 
            {
                // Excel column letters count 1-based with no zero digit, so the number is shifted
                // down by one before taking the remainder. For example, 28 gives remainder 1
                // ("B"), then (28 - 1) / 26 = 1 gives "A", so the result is "AB".
                int currentLetterNumber = (columnNumber.Value - 1) % 26;
                char currentLetter = Convert.ToChar(65 + currentLetterNumber);
                columnName = currentLetter.ToString() + columnName;
                // Subtracting the remainder before dividing keeps exact multiples of 26 in one
                // letter. For example, 26 becomes "Z" and not "AZ".
                columnNumber = (columnNumber - currentLetterNumber) / 26;
            }

            return columnName;
        }

        #endregion

        #region Classes


        /// <summary>
        /// Eine Zelle der Beispieltabelle.
        /// </summary>
        private class DatasetCell
        {
            /// <summary>
            /// Der Index des Datensatzes.
            /// </summary>
            public int? Index { get; set; }

            /// <summary>
            /// Der Name des Datensatzes.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Die Daten des Datensatzes.
            /// </summary>
            public LocalizedString Data { get; set; }
        }

        #endregion
    }
}
