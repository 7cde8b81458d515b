/*
 * Shows a single prescription inside a MudBlazor dialog, either read-only or editable according to
 * the ReadOnly flag. The title comes from the localization service. The body cascades Data to a
 * prescription component that sits in a scrollable container. The one action button cancels the
 * dialog. Dialog options are pushed to the enclosing dialog instance once, during initialization,
 * so they only take effect when a real dialog cascades its instance.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp.Eeszt;

namespace Velranex.Prescription.Views.Components.Prescription.Dialogs;

public class EesztPrescriptionDialog : FendaRaComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudDialog>(0);
        // Turns off the dialog's default side padding, so the container below controls the
        // spacing.
        __builder.AddAttribute(1, "Gutters", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
        __builder.AddAttribute(2, "TitleContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Velranex.Core.Views.Components.General.ContentHeader>(3);
            __builder2.AddAttribute(4, "HeaderText", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(localization.GetString((global::System.Linq.Expressions.Expression<global::System.Func<PrescriptionLanguageModel, string>>)(x => x.Dialogs.PrescriptionDialog.EesztPrescription.Title))));
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(5, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MudBlazor.MudContainer>(6);
            // Caps the body at 70% of the viewport height and scrolls anything longer, which keeps
            // the action button visible for long prescriptions.
            __builder2.AddAttribute(7, "Style", (object)"max-height: 70vh; overflow-y: scroll");
            __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Data reaches the nested component only as a cascading value of this type, not as
                // a direct parameter. Any descendant with a matching cascading parameter gets the
                // same instance, and a null Data is cascaded as null.
                __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<global::Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescription>>(9);
                __builder3.AddAttribute(10, "Value", Data);
                __builder3.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::Velranex.Prescription.Views.Components.Prescription.EesztPrescription>(12);
                    __builder4.AddAttribute(13, "ReadOnly", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ReadOnly));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(14, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MudBlazor.MudButton>(15);
            // The only action button, labelled with the localized close text, routes through
            // Cancel.
            __builder2.AddAttribute(16, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                        Cancel
            )));
            __builder2.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(18, localization.GetString((global::System.Linq.Expressions.Expression<global::System.Func<Core.Models.Language.CoreLanguageModel, string>>)(x => x.General.Close)));
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
#pragma warning restore 1998

    [Parameter] public global::Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescription Data { get; set; }
    
    [Parameter] public bool ReadOnly { get; set; }
    
    [Inject] private ILocalizationService localization { get; set; }
    
    /// <summary>
    /// The initializer gives a non-null instance when nothing cascades one. When the component is
    /// hosted by the dialog service, the cascaded instance replaces it before OnInitialized runs.
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = new MudDialogInstance();

    private void Cancel()
    {
        // Closes the dialog with a cancelled result, so a caller awaiting the dialog's result sees
        // it as cancelled rather than confirmed.
        MudDialog.Cancel();
    }
    
    protected override void OnInitialized()
    {
        // Escape does not close the dialog, but a click on the backdrop does. The large maximum
        // width leaves room for the prescription layout.
        MudDialog.SetOptions(new DialogOptions()
        {
            CloseOnEscapeKey = false,
            MaxWidth = MaxWidth.Large,
            BackdropClick = true
        });
    }
}
