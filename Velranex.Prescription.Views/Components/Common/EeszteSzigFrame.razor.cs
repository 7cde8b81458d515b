/*
 * Runs a card-reader login inside a hidden iframe and reports the resulting user token to the
 * parent. When the component initializes, it asks the authentication service for an authorization
 * URI that redirects back to this app, resolves that URI against the local card client address,
 * and stores the result in AuthorizationUrl. While that URL is set, the component shows a status
 * text, an indeterminate progress bar and the hidden iframe. Each time the iframe loads, it polls
 * through JavaScript for a token element inside the frame, reads the token's text and passes it to
 * the login service. The success and error callbacks then forward the token, or null, to the
 * parent. The shared CancellationTokenSource ties polling to the latest frame load and to
 * disposal.
 */
using System.Web;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Models.General;
using Velranex.Core.Views.Components.Base;
using Velranex.Prescription.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Microsoft.Extensions.Configuration;
using Velranex.Prescription.Implementations.Settings;

namespace Velranex.Prescription.Views.Components.Common;

public class EeszteSzigFrame : FendaRaComponentBase
{
    #region Private constants

    /// <summary>
    /// Used only when configuration supplies no card client address.
    /// </summary>
    private const string ESZIG_CLIENT_ADDRESS = "http://localhost:19750/";
    private const string EESZT_TOKEN_FRAME = "eeszt_token_frame";
    private const string ESZIG_REDIRECT_URL = "./eSzigRedirect";

    #endregion

    #region Injections

    [Inject] private ILocalizationService localization { get; set; } = default!;
    [Inject] private NavigationManager navigationManager { get; set; } = default!;
    [Inject] private IEesztAuthenticationService eesztAuthenticationService { get; set; } = default!;
    [Inject] private IJavaScriptService javaScriptService { get; set; } = default!;
    [Inject] private IConfiguration config { get; set; } = default!;

    #endregion

    #region Private fields

    /// <summary>
    /// Replaced on every iframe load, so only the newest load keeps polling. Dispose cancels and
    /// disposes it.
    /// </summary>
    private CancellationTokenSource source = new CancellationTokenSource();

    #endregion

    #region Public parameters

    [Parameter]
    public string? AuthorizationUrl { get; set; }

    [Parameter]
    public string LoginProcessStatusMessage { get; set; } = string.Empty;

    /// <summary>
    /// Passed to EszigLoginInit during initialization to start the login.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public string? OrganizationAndUnitNickname { get; set; }

    [Parameter]
    public EventCallback<EesztUserToken?> EesztUserTokenReceived { get; set; }

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Class", "mx-1 mb-2");
        builder.AddAttribute(2, "Justify", Justify.Center);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            // Until OnInitializedAsync has stored the URL, the grid renders empty, without a
            // progress bar or iframe.
            if (!string.IsNullOrEmpty(AuthorizationUrl))
            {
                gridBuilder.OpenComponent<MudItem>(4);
                gridBuilder.AddAttribute(5, "Class", "mt-5");
                gridBuilder.AddAttribute(6, "xs", 12);
                gridBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudText>(8);
                    itemBuilder.AddAttribute(9, "Typo", Typo.subtitle2);
                    itemBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(11, LoginProcessStatusMessage)));
                    itemBuilder.CloseComponent();

                    itemBuilder.OpenComponent<MudProgressLinear>(13);
                    itemBuilder.AddAttribute(14, "Color", Color.Info);
                    itemBuilder.AddAttribute(15, "Indeterminate", true);
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(16);
                // Hidden, because the frame only carries the token page and is never shown to the
                // user.
                gridBuilder.AddAttribute(17, "Style", "display: none");
                gridBuilder.AddAttribute(18, "xs", 12);
                gridBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenElement(20, "iframe");
                    itemBuilder.AddAttribute(21, "id", EESZT_TOKEN_FRAME);
                    itemBuilder.AddAttribute(22, "width", "0");
                    itemBuilder.AddAttribute(23, "height", "0");
                    // Every load of the frame, including loads after redirects, starts a new token
                    // wait.
                    itemBuilder.AddAttribute(24, "onload", EventCallback.Factory.Create<ProgressEventArgs>(this, IFrameLoaded));
                    itemBuilder.AddAttribute(25, "tabindex", "-1");
                    itemBuilder.AddAttribute(26, "src", AuthorizationUrl);
                    itemBuilder.AddAttribute(27, "frameborder", "0");
                    itemBuilder.CloseElement();
                }));
                gridBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    #endregion

    #region Lifecycles

    protected override async Task OnInitializedAsync()
    {
        LoginProcessStatusMessage = localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.EeszteSzigFrame.FollowInstructions);

        // Resolves against the app base, so a base path ending in a slash keeps its last segment.
        // Without that slash, "./eSzigRedirect" would replace the last segment instead.
        string redirectUrl = CombineUriToString(navigationManager.BaseUri, ESZIG_REDIRECT_URL);
        string authorizationUri = await eesztAuthenticationService.EszigLoginInit(OrganizationAndUnitNickname!, redirectUrl
                                                                                , null
                                                                                , null
                                                                                , null
                                                                                , null);

        // If authorizationUri is absolute, the Uri constructor takes it as it is and the local
        // client address is ignored. Only a relative result is sent to the local card client,
        // whose address the Mdp:EszigClientAddress setting may give instead of the default.
        string clientAddress = config.GetSection(MdpSettings.CONFIG_MDP_SECTION_NAME).Get<MdpSettings>()?.EszigClientAddress ?? ESZIG_CLIENT_ADDRESS;
        AuthorizationUrl = CombineUriToString(clientAddress, authorizationUri);
    }

    #endregion

    #region Handle events

    /// <summary>
    /// Updates the status text, then waits for the token element, reads it and submits it for
    /// login.
    /// </summary>
    private async Task IFrameLoaded(ProgressEventArgs e)
    {
        LoginProcessStatusMessage = localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.EeszteSzigFrame.EesztLogin);

        // A newer frame load replaces the polling of an earlier one.
        Cancel();
        source.Dispose();
        source = new CancellationTokenSource();
        CancellationToken cancellationToken = source.Token;

        try
        {
            await WaitForTokenValue(TimeSpan.FromSeconds(1), cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }
        // The loop can also end through its own cancellation check without throwing, so this check
        // is needed as well.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }
        // If no text comes back, nothing is submitted and the parent receives no callback.
        string? token = await javaScriptService.GetElementContentAsText("eeszt_eszig_token_value", EESZT_TOKEN_FRAME);

        if (token != null)
        {
            await eesztAuthenticationService.EszigLogin(token, OnSuccess, OnLogicError, null, null);
        }
    }

    /// <summary>
    /// Forwards the token, or null, to the parent's EesztUserTokenReceived callback.
    /// </summary>
    private async Task OnEesztUserTokenReceived(EesztUserToken? eesztUserToken) =>
      await EesztUserTokenReceived.InvokeAsync(eesztUserToken);

    /// <summary>
    ///     Waiting for the token value. The token value appears after redirecting from the identification service.
    /// </summary>
    private async Task WaitForTokenValue(TimeSpan interval, CancellationToken cancellationToken)
    {
        bool exists = false;
        // The check runs before each delay, so even a token that is found at once returns only
        // after one full interval. For example, with one second, a token present on the first
        // check is read after one second. There is no time limit: only cancellation stops the
        // loop.
        while (!exists && !cancellationToken.IsCancellationRequested)
        {
            exists = await javaScriptService.ElementExists("eeszt_eszig_token_value", EESZT_TOKEN_FRAME);

            await Task.Delay(interval, cancellationToken);
        }
    }

    /// <summary>
    /// Handling the login process result. The received user token is passed on.
    /// </summary>
    private async Task OnSuccess(BackendResult response)
    {
        // Only a result that carries an EesztUserToken is forwarded. Any other success result is
        // ignored.
        if (response is BackendResult<EesztUserToken> res)
        {
            await OnEesztUserTokenReceived(res.Data);
        }
    }

    /// <summary>
    /// A logic error is reported to the parent as a null token.
    /// </summary>
    private async Task OnLogicError(BackendResult response)
    {
        await OnEesztUserTokenReceived(null);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// baseUri must be absolute, otherwise the Uri constructor throws. An absolute second argument
    /// replaces the base completely.
    /// </summary>
    public static string CombineUriToString(string baseUri, string relativeOrAbsoluteUri)
    {
        return new Uri(new Uri(baseUri), relativeOrAbsoluteUri).ToString();
    }

    private void Cancel()
    {
        source.Cancel();
    }

    /// <summary>
    /// Cancelling first stops any polling loop before its source is disposed.
    /// </summary>
    public override void Dispose()
    {
        Cancel();
        source.Dispose();
        base.Dispose();
    }
    #endregion
}
