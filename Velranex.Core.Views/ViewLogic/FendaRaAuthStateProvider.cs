/*
 * Derives Blazor authentication state from the authentication service's login token: anonymous
 * without a valid token, otherwise authenticated with no claims. Each evaluation also notifies
 * subscribers, and login changes re-run it.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using static Velranex.Core.Interfaces.Services.IAuthenticationService;

namespace Velranex.Core.Views.ViewLogic
{
  public class FendaRaAuthStateProvider : AuthenticationStateProvider
  {
    private readonly IAuthenticationService authentication;
    private readonly AuthenticationState anonymousState = new(new(new ClaimsIdentity()));

    public FendaRaAuthStateProvider(IAuthenticationService authentication)
    {
      this.authentication = authentication;

      // The returned task is discarded, so the re-check runs without being awaited.
      authentication.LoginStateChanged += x => GetAuthenticationStateAsync();
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
      var loginToken = await authentication.GetLoginToken();

      if (loginToken is null || !loginToken.IsValid())
      {
        NotifyAuthenticationStateChanged(Task.FromResult(anonymousState));

        return anonymousState;
      }

      // Passing "User" as the authentication type makes IsAuthenticated true even though the claim
      // list is empty.
      var state = new AuthenticationState(new(new ClaimsIdentity(new List<Claim>(), "User")));

      NotifyAuthenticationStateChanged(Task.FromResult(state));

      return state;
    }
  }
}
