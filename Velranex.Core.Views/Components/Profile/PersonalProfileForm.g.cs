#pragma warning disable 1591

namespace Velranex.Core.Views.Components.Profile
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Numerics;
    using System.Text;
    using System.Threading.Tasks;
    using System.ComponentModel.DataAnnotations;
    using System.Security.Claims;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.JSInterop;
    using MudBlazor;
    using Velranex.Core.Views;
    using Microsoft.Extensions.Configuration;
    using Velranex.Core.Validators.User.Profile;
    using Velranex.Core.Models.Language;
    using Velranex.Core.Shared.Helpers;

    public partial class PersonalProfileForm : Velranex.Core.Views.Components.Base.UiElement
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Velranex.Core.Views.Components.General.PageLoad>(0);
            __builder.AddAttribute(1, "IsLoading", 
#nullable restore
#line 1 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        isLoading

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(2, "IsLoadingChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 1 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                            __value => isLoading = __value, isLoading))
#nullable disable
#line default
#line hidden
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n\r\n");
            __builder.OpenComponent<MudForm>(4);
            __builder.AddAttribute(5, "Model", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(
#nullable restore
#line 3 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                      UserProfile.PersonalProfile

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(6, "Validation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(
#nullable restore
#line 3 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                    personalProfileValidator.ValidateValue

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(7, "ValidationDelay", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(
#nullable restore
#line 3 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                               0

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(8, "Errors", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String[]>(
#nullable restore
#line 3 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                    Errors

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(9, "ErrorsChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String[]>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 3 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                __value => Errors = __value

#line default
#line hidden
#nullable disable
            , Errors)));
            __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudPaper>(11);
                __builder2.AddAttribute(12, "Class", "d-flex flex-column mud-width-full pa-3 my-2");
                __builder2.AddAttribute(13, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(
#nullable restore
#line 5 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                      0

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudItem>(15);
                    __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudGrid>(17);
                        __builder4.AddAttribute(18, "Class", "d-flex flex-column");
                        __builder4.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<MudItem>(20);
                            __builder5.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<ProfilePicture>(22);
                                __builder6.AddAttribute(23, "ReadOnly", 
#nullable restore
#line 9 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                        ReadOnly

#line default
#line hidden
#nullable disable
                                );
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
#nullable restore
#line 16 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            
                            if (ownUser != null && ownUser.Any())
                            {

#line default
#line hidden
#nullable disable
                            __builder5.OpenComponent<MudText>(24);
                            __builder5.AddAttribute(25, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.h6));
                            __builder5.AddAttribute(26, "Align", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Align>(MudBlazor.Align.Center));
                            __builder5.AddAttribute(27, "Class", "pa-5");
                            __builder5.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenElement(29, "ul");
                                foreach (var role in ownUser.First().Roles.Values)
                                {
                                    __builder6.OpenElement(30, "li");
                                    __builder6.AddContent(31, 
#nullable restore
#line 19 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                           localization.GetStringOrDefault(role)

#line default
#line hidden
#nullable disable
                                    );
                                    __builder6.CloseElement();
#nullable restore
#line 20 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                }

#line default
#line hidden
#nullable disable
                                __builder6.CloseElement();
                            }
                            ));
                            __builder5.CloseComponent();
#nullable restore
#line 22 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                 
                            }

#line default
#line hidden
#nullable disable
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
#nullable restore
#line 26 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                     
                if (!ReadOnly)
                {

#line default
#line hidden
#nullable disable
                __builder2.OpenComponent<MudPaper>(32);
                __builder2.AddAttribute(33, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                __builder2.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudStack>(35);
                    __builder3.AddAttribute(36, "Spacing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(2));
                    __builder3.AddAttribute(37, "Row", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                    __builder3.AddAttribute(38, "Justify", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Justify>>(MudBlazor.Justify.FlexStart));
                    __builder3.AddAttribute(39, "Class", "pa-2");
                    __builder3.AddAttribute(40, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
#nullable restore
#line 30 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                         if (this.IsOperationAvailable<Velranex.Core.Models.UI.CoreUiSettingsModel>(x => IsOwnProfile ? x.Users?.OwnProfile?.Operations : x.Users?.OthersProfile?.Operations, Velranex.Core.Shared.UI.UiOperation.ChangePassword) && IsOwnProfile)
                        {

#line default
#line hidden
#nullable disable
                        __builder4.OpenComponent<MudButton>(41);
                        __builder4.AddAttribute(42, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 32 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                                    async () => await ChangePassword()

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(43, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                        __builder4.AddAttribute(44, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Tertiary));
                        __builder4.AddAttribute(45, "DisableElevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                        __builder4.AddAttribute(46, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddContent(47, 
#nullable restore
#line 33 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePassword)

#line default
#line hidden
#nullable disable
                            );
                        }
                        ));
                        __builder4.CloseComponent();
#nullable restore
#line 34 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        }

#line default
#line hidden
#nullable disable
#nullable restore
#line 35 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                         if(this.IsOperationAvailable<Velranex.Core.Models.UI.CoreUiSettingsModel>(x => IsOwnProfile ? x.Users?.OwnProfile?.Operations : x.Users?.OthersProfile?.Operations, Velranex.Core.Shared.UI.UiOperation.EditUsername))
                        {

#line default
#line hidden
#nullable disable
                        __builder4.OpenComponent<MudButton>(48);
                        __builder4.AddAttribute(49, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 37 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                                    async () => await EditUsernameMethod()

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(50, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                        __builder4.AddAttribute(51, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Tertiary));
                        __builder4.AddAttribute(52, "DisableElevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                        __builder4.AddAttribute(53, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddContent(54, 
#nullable restore
#line 38 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EditUsernameComponent.EditUsername)

#line default
#line hidden
#nullable disable
                            );
                        }
                        ));
                        __builder4.CloseComponent();
#nullable restore
#line 39 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        
                        }

#line default
#line hidden
#nullable disable
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
#nullable restore
#line 42 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                }

#line default
#line hidden
#nullable disable
#nullable restore
#line 43 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                 

                if (NotificationPreferences != null)
                {

#line default
#line hidden
#nullable disable
                __builder2.OpenComponent<MudPaper>(55);
                __builder2.AddAttribute(56, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 44 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                  fieldElementPaperClass

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(57, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                __builder2.AddAttribute(58, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(59);
                    __builder3.AddAttribute(60, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 46 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                  localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Communication)

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(61, "\r\n\r\n            ");
                    __builder3.OpenComponent<MudPaper>(62);
                    __builder3.AddAttribute(63, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder3.AddAttribute(64, "Class", "d-flex align-center justify-center mud-width-full mt-3");
                    __builder3.AddAttribute(65, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudIcon>(66);
                        __builder4.AddAttribute(67, "Class", "mr-5");
                        __builder4.AddAttribute(68, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 48 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Sms)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(69, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Default));
                        __builder4.AddAttribute(70, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 2H4c-1.1 0-1.99.9-1.99 2L2 22l4-4h14c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zM9 11H7V9h2v2zm4 0h-2V9h2v2zm4 0h-2V9h2v2z\"/>"));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(71, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudSwitch<System.Boolean>>(72);
                        __builder4.AddAttribute(73, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Success));
                        __builder4.AddAttribute(74, "LabelPosition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.LabelPosition>(MudBlazor.LabelPosition.Start));
                        __builder4.AddAttribute(75, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 51 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Sms)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(76, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(() => NotificationPreferences.Sms));
                        __builder4.AddAttribute(77, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 54 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                           ReadOnly

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(78, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 55 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                           NotificationPreferences.Sms

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(79, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 55 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                             __value => NotificationPreferences.Sms = __value, NotificationPreferences.Sms))
#nullable disable
#line default
#line hidden
                        );
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(80, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudIcon>(81);
                        __builder4.AddAttribute(82, "Class", "mr-5");
                        __builder4.AddAttribute(83, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 58 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Push)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(84, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Default));
                        __builder4.AddAttribute(85, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M7 7.07L8.43 8.5c.91-.91 2.18-1.48 3.57-1.48s2.66.57 3.57 1.48L17 7.07C15.72 5.79 13.95 5 12 5s-3.72.79-5 2.07zM12 1C8.98 1 6.24 2.23 4.25 4.21l1.41 1.41C7.28 4 9.53 3 12 3s4.72 1 6.34 2.62l1.41-1.41C17.76 2.23 15.02 1 12 1zm2.86 9.01L9.14 10C8.51 10 8 10.51 8 11.14v9.71c0 .63.51 1.14 1.14 1.14h5.71c.63 0 1.14-.51 1.14-1.14v-9.71c.01-.63-.5-1.13-1.13-1.13zM15 20H9v-8h6v8z\"/>"));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(86, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudSwitch<System.Boolean>>(87);
                        __builder4.AddAttribute(88, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Success));
                        __builder4.AddAttribute(89, "LabelPosition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.LabelPosition>(MudBlazor.LabelPosition.Start));
                        __builder4.AddAttribute(90, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 61 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Push)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(91, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(() => NotificationPreferences.Push));
                        __builder4.AddAttribute(92, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 64 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                            ReadOnly

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(93, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 65 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                            NotificationPreferences.Push

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(94, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 65 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                              __value => NotificationPreferences.Push = __value, NotificationPreferences.Push))
#nullable disable
#line default
#line hidden
                        );
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(95, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudIcon>(96);
                        __builder4.AddAttribute(97, "Class", "mr-5");
                        __builder4.AddAttribute(98, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 68 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Email)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(99, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Default));
                        __builder4.AddAttribute(100, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 4l-8 5-8-5V6l8 5 8-5v2z\"/>"));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(101, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudSwitch<System.Boolean>>(102);
                        __builder4.AddAttribute(103, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Success));
                        __builder4.AddAttribute(104, "LabelPosition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.LabelPosition>(MudBlazor.LabelPosition.Start));
                        __builder4.AddAttribute(105, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 70 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Notification.Email)

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(106, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(() => NotificationPreferences.Email));
                        __builder4.AddAttribute(107, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 73 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                             ReadOnly

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(108, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 74 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                             NotificationPreferences.Email

#line default
#line hidden
#nullable disable
                        ));
                        __builder4.AddAttribute(109, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 74 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                               __value => NotificationPreferences.Email = __value, NotificationPreferences.Email))
#nullable disable
#line default
#line hidden
                        );
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
#nullable restore
#line 77 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                }

#line default
#line hidden
#nullable disable
                    __builder2.OpenComponent<MudPaper>(110);
                    __builder2.AddAttribute(111, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 79 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(112, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(113, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(114);
                        __builder3.AddAttribute(115, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 81 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                   localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalData)

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(116, "\r\n\r\n        ");
                        __builder3.OpenComponent<MudGrid>(117);
                        __builder3.AddAttribute(118, "Class", "mt-3");
                        __builder3.AddAttribute(119, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudItem>(120);
                            __builder4.AddAttribute(121, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(122, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(123, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(124, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(125);
                                __builder5.AddAttribute(126, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 85 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(127, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 85 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                            ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(128, "Required", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 86 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          true

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(129, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.Name));
                                __builder5.AddAttribute(130, "RequiredError", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 88 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                       localization.GetString<CoreLanguageModel>(x => x.General.RequiredField)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(131, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(132, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 90 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(
                                    x => x.General.Example, UserProfile.PersonalProfile.Sex == Velranex.Core.Shared.General.Sex.Female
                                            ? localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderNameFemale)
                                            : localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderNameMale))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(133, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 92 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(134, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 93 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.Name

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(135, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 93 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.Name = __value, UserProfile.PersonalProfile.Name))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(136, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(137);
                            __builder4.AddAttribute(138, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(139, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(140, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(141, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Velranex.Core.Views.Components.General.EnumSelect.NullableEnumSelect<Velranex.Core.Shared.General.Sex, Velranex.Core.Models.Language.CoreLanguageModel>>(142);
                                __builder5.AddAttribute(143, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 100 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(144, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 101 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.Sex)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(145, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 102 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(146, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 103 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(147, "SelectedValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<Velranex.Core.Shared.General.Sex>>(
#nullable restore
#line 104 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                      UserProfile.PersonalProfile.Sex

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(148, "SelectedValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<Velranex.Core.Shared.General.Sex>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 104 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                   __value => UserProfile.PersonalProfile.Sex = __value, UserProfile.PersonalProfile.Sex))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(149, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(150);
                            __builder4.AddAttribute(151, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(152, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(153, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(154, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(155);
                                __builder5.AddAttribute(156, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 110 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.MotherName)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(157, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 111 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(158, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 112 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(159, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.MotherName));
                                __builder5.AddAttribute(160, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(161, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 115 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderNameFemale))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(162, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 117 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                        ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(163, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 118 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.MotherName

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(164, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 118 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.MotherName = __value, UserProfile.PersonalProfile.MotherName))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(165, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(166);
                            __builder4.AddAttribute(167, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(168, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(169, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(170, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Velranex.Core.Views.Components.General.VelranexDateTimePicker>(171);
                                __builder5.AddAttribute(172, "ControlType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType>(
#nullable restore
#line 125 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                  Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType.Date

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(173, "LabelText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 126 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.BirthDate)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(174, "ForDate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.DateTime>>>>(
#nullable restore
#line 127 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                () => UserProfile.PersonalProfile.Birthday

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(175, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 128 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(176, "Clearable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 129 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                       true

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(177, "DateValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.DateTime>>(
#nullable restore
#line 130 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                UserProfile.PersonalProfile.Birthday

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(178, "DateValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.DateTime>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 130 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                  __value => UserProfile.PersonalProfile.Birthday = __value, UserProfile.PersonalProfile.Birthday))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(179, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(180);
                            __builder4.AddAttribute(181, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(182, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(183, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(184, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(185);
                                __builder5.AddAttribute(186, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 136 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.BirthPlace)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(187, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 137 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(188, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 138 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(189, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.Birthplace));
                                __builder5.AddAttribute(190, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 141 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PlaceholderBirthPlace))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(191, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(192, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 143 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(193, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 144 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.Birthplace

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(194, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 144 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.Birthplace = __value, UserProfile.PersonalProfile.Birthplace))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(195, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(196);
                            __builder4.AddAttribute(197, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(198, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(199, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(200, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(201);
                                __builder5.AddAttribute(202, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 151 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.Nationality)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(203, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 152 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(204, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 153 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(205, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.Nationality));
                                __builder5.AddAttribute(206, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 156 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PlaceholderNationality))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(207, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(208, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 158 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(209, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 159 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.Nationality

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(210, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 159 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.Nationality = __value, UserProfile.PersonalProfile.Nationality))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(211, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(212);
                            __builder4.AddAttribute(213, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(214, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(215, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(216, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Velranex.Core.Views.Components.General.EnumSelect.NullableEnumSelect<Velranex.Core.Shared.User.MaritalStatus, Velranex.Core.Models.Language.CoreLanguageModel>>(217);
                                __builder5.AddAttribute(218, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 165 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.MaritalStatus)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(219, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 166 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(220, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 167 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(221, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 168 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(222, "SelectedValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<Velranex.Core.Shared.User.MaritalStatus>>(
#nullable restore
#line 169 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                      UserProfile.PersonalProfile.MaritalStatus

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(223, "SelectedValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<Velranex.Core.Shared.User.MaritalStatus>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 169 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                   __value => UserProfile.PersonalProfile.MaritalStatus = __value, UserProfile.PersonalProfile.MaritalStatus))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(224, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(225);
                            __builder4.AddAttribute(226, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(227, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(228, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(229, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(230);
                                __builder5.AddAttribute(231, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 175 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PartnerSystemIdentifier)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(232, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 176 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(233, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 177 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(234, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.PartnerSystemIdentifier));
                                __builder5.AddAttribute(235, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 180 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PlaceholderPartnerSystemIdentifier))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(236, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(237, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 182 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(238, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 183 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.PartnerSystemIdentifier

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(239, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 183 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.PartnerSystemIdentifier = __value, UserProfile.PersonalProfile.PartnerSystemIdentifier))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(240, "\r\n\r\n    ");
                    __builder2.OpenComponent<MudPaper>(241);
                    __builder2.AddAttribute(242, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 190 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(243, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(244, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(245);
                        __builder3.AddAttribute(246, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 192 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                   localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.IdCards)

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(247, "\r\n\r\n        ");
                        __builder3.OpenComponent<MudGrid>(248);
                        __builder3.AddAttribute(249, "Class", "mt-3");
                        __builder3.AddAttribute(250, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudItem>(251);
                            __builder4.AddAttribute(252, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(253, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(254, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(255, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(256);
                                __builder5.AddAttribute(257, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 196 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.IdCardNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(258, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 197 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(259, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 198 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(260, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.IdentityCardNumber));
                                __builder5.AddAttribute(261, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 200 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PlaceholderIdCardNumber))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(262, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(263, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 202 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(264, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 203 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.IdentityCardNumber

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(265, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 203 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.IdentityCardNumber = __value, UserProfile.PersonalProfile.IdentityCardNumber))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(266, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(267);
                            __builder4.AddAttribute(268, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(269, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(270, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(271, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(272);
                                __builder5.AddAttribute(273, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 209 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(274, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 210 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(275, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 211 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(276, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => PersonalProfile.SocialSecurityNumber));
                                __builder5.AddAttribute(277, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 213 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PlaceholderSsnNumber))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(278, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(279, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 215 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(280, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 216 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              PersonalProfile.SocialSecurityNumber

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(281, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 216 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => PersonalProfile.SocialSecurityNumber = __value, PersonalProfile.SocialSecurityNumber))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(282, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(283);
                            __builder4.AddAttribute(284, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(285, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(286, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(287, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(288);
                                __builder5.AddAttribute(289, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 222 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.EuSsnNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(290, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 223 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(291, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 224 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(292, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.EuSocialSecurityNumber));
                                __builder5.AddAttribute(293, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 226 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, "12345678901324567890")

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(294, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(295, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 228 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(296, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 229 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.EuSocialSecurityNumber

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(297, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 229 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.EuSocialSecurityNumber = __value, UserProfile.PersonalProfile.EuSocialSecurityNumber))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(298, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(299);
                            __builder4.AddAttribute(300, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(301, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(302, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(303, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(304);
                                __builder5.AddAttribute(305, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 235 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PublicHealthcareCardNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(306, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 236 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(307, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 237 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(308, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.PublicHealthcareCardNumber));
                                __builder5.AddAttribute(309, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 239 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, "123456788")

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(310, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(311, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 241 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(312, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 242 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.PublicHealthcareCardNumber

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(313, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 242 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.PublicHealthcareCardNumber = __value, UserProfile.PersonalProfile.PublicHealthcareCardNumber))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(314, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(315);
                            __builder4.AddAttribute(316, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(317, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(318, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(319, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Velranex.Core.Views.Components.General.VelranexDateTimePicker>(320);
                                __builder5.AddAttribute(321, "ControlType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType>(
#nullable restore
#line 249 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                  Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType.Date

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(322, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 250 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(323, "ForDate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.DateTime>>>>(
#nullable restore
#line 251 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                () => UserProfile.PersonalProfile.PublicHealthcareCardValidBy

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(324, "LabelText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 252 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PublicHealthcareCardValidBy)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(325, "DateValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.DateTime>>(
#nullable restore
#line 253 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                UserProfile.PersonalProfile.PublicHealthcareCardValidBy

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(326, "DateValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.DateTime>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 253 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                   __value => UserProfile.PersonalProfile.PublicHealthcareCardValidBy = __value, UserProfile.PersonalProfile.PublicHealthcareCardValidBy))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(327, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(328);
                            __builder4.AddAttribute(329, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(330, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(331, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(332, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(333);
                                __builder5.AddAttribute(334, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 259 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.EuDocumentCode)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(335, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 260 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(336, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 261 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(337, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.EuDocumentCode));
                                __builder5.AddAttribute(338, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 263 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, "XXXXXXXX")

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(339, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(340, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 265 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(341, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 266 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.EuDocumentCode

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(342, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 266 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.EuDocumentCode = __value, UserProfile.PersonalProfile.EuDocumentCode))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(343, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(344);
                            __builder4.AddAttribute(345, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(346, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(347, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(348, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Velranex.Core.Views.Components.General.VelranexDateTimePicker>(349);
                                __builder5.AddAttribute(350, "ControlType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType>(
#nullable restore
#line 272 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                  Velranex.Core.Views.Components.General.VelranexDateTimePicker.VelranexDateTimeType.Date

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(351, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 273 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(352, "ForDate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.DateTime>>>>(
#nullable restore
#line 274 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                () => UserProfile.PersonalProfile.StudentIdCardValidBy

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(353, "LabelText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 275 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                         localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.StudentIdCardValidBy)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(354, "DateValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.DateTime>>(
#nullable restore
#line 276 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                UserProfile.PersonalProfile.StudentIdCardValidBy

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(355, "DateValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.DateTime>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 276 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                  __value => UserProfile.PersonalProfile.StudentIdCardValidBy = __value, UserProfile.PersonalProfile.StudentIdCardValidBy))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(356, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(357);
                            __builder4.AddAttribute(358, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(359, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(360, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(361, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(362);
                                __builder5.AddAttribute(363, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 282 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.StudentIdCardNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(364, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 283 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(365, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 284 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(366, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.StudentIdCardNumber));
                                __builder5.AddAttribute(367, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 286 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, "XXXXXXXX")

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(368, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(369, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 288 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(370, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 289 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.StudentIdCardNumber

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(371, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 289 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.StudentIdCardNumber = __value, UserProfile.PersonalProfile.StudentIdCardNumber))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(372, "\r\n\r\n    ");
                    __builder2.OpenComponent<MudPaper>(373);
                    __builder2.AddAttribute(374, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 294 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(375, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(376, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(377);
                        __builder3.AddAttribute(378, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 296 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                   localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.Contact)

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(379, "\r\n\r\n        ");
                        __builder3.OpenComponent<MudGrid>(380);
                        __builder3.AddAttribute(381, "Class", "mt-3");
                        __builder3.AddAttribute(382, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudItem>(383);
                            __builder4.AddAttribute(384, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(385, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(386, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(387, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(388);
                                __builder5.AddAttribute(389, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 300 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(390, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 301 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(391, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 302 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(392, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => PersonalProfile.PersonalContact.Phone));
                                __builder5.AddAttribute(393, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 305 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderPhoneNumber))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(394, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(395, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 307 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(396, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 308 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              PersonalProfile.PersonalContact.Phone

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(397, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 308 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => PersonalProfile.PersonalContact.Phone = __value, PersonalProfile.PersonalContact.Phone))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(398, "\r\n\r\n            ");
                            __builder4.OpenComponent<MudItem>(399);
                            __builder4.AddAttribute(400, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(401, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(402, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(403, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(404);
                                __builder5.AddAttribute(405, "Required", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 315 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          true

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(406, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 316 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(407, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 317 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(408, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => PersonalProfile.PersonalContact.Email));
                                __builder5.AddAttribute(409, "RequiredError", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 319 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                       localization.GetString<CoreLanguageModel>(x => x.General.RequiredField)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(410, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 320 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderEmail))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(411, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(412, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 322 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(413, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 323 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              PersonalProfile.PersonalContact.Email

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(414, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 323 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => PersonalProfile.PersonalContact.Email = __value, PersonalProfile.PersonalContact.Email))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
#nullable restore
#line 327 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                         

                        if (UserProfile.PersonalProfile.PersonalContact.Address != null)
                        {
                            if (!ReadOnly)
                            {

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<MudItem>(415);
                            __builder3.AddAttribute(416, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder3.AddAttribute(417, "Class", "mt-3");
                            __builder3.AddAttribute(418, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudButton>(419);
                                __builder4.AddAttribute(420, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 332 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                     () => UserProfile.PersonalProfile.PersonalContact.ClearProperty(x => x.Address)

#line default
#line hidden
#nullable disable
                                ));
                                __builder4.AddAttribute(421, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Outlined));
                                __builder4.AddAttribute(422, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>"));
                                __builder4.AddAttribute(423, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                                __builder4.AddAttribute(424, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(425, 
#nullable restore
#line 336 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.RemoveAddressFromProfile)

#line default
#line hidden
#nullable disable
                                    );
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
#nullable restore
#line 338 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            }

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<AddressForm>(426);
                            __builder3.AddAttribute(427, "Address", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Velranex.Core.Shared.General.Address>(
#nullable restore
#line 340 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.PersonalContact.Address

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(428, "FieldInputElementClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 341 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                     fieldInputElementClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(429, "FieldElementLabelClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 342 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                    fieldElementLabelClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(430, "FieldIconElementClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 343 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                   fieldIconElementClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(431, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 344 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                  ReadOnly

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(432, "Errors", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String[]>(
#nullable restore
#line 345 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                  PersonalContactAddressErrors

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(433, "ErrorsChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String[]>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 345 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                             __value => PersonalContactAddressErrors = __value, PersonalContactAddressErrors))
#nullable disable
#line default
#line hidden
                            );
                            __builder3.CloseComponent();
#nullable restore
#line 346 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        }
                        else
                        {
                            if (!ReadOnly)
                            {

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<MudItem>(434);
                            __builder3.AddAttribute(435, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder3.AddAttribute(436, "Class", "mt-3");
                            __builder3.AddAttribute(437, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudButton>(438);
                                __builder4.AddAttribute(439, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => UserProfile.PersonalProfile.PersonalContact.SetPropertyToDefault(x => x.Address)));
                                __builder4.AddAttribute(440, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                                __builder4.AddAttribute(441, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>"));
                                __builder4.AddAttribute(442, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                                __builder4.AddAttribute(443, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(444, 
#nullable restore
#line 348 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddAddressToProfile)

#line default
#line hidden
#nullable disable
                                    );
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
#nullable restore
#line 350 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            }
                        }

#line default
#line hidden
#nullable disable
                    }
                    ));
                    __builder2.CloseComponent();
#nullable restore
#line 353 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                    

                    if (UserProfile.PersonalProfile.EmergencyContact != null)
                    {

#line default
#line hidden
#nullable disable
                    __builder2.OpenComponent<MudPaper>(445);
                    __builder2.AddAttribute(446, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 354 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                      fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(447, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(448, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(449);
                        __builder3.AddAttribute(450, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 356 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                   localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.EmergencyContactData)

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.CloseComponent();
#nullable restore
#line 359 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                         

                        if (!ReadOnly)
                        {

#line default
#line hidden
#nullable disable
                        __builder3.OpenComponent<MudItem>(451);
                        __builder3.AddAttribute(452, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                        __builder3.AddAttribute(453, "Class", "mt-3");
                        __builder3.AddAttribute(454, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudButton>(455);
                            __builder4.AddAttribute(456, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Outlined));
                            __builder4.AddAttribute(457, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>"));
                            __builder4.AddAttribute(458, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 362 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                           () => UserProfile.PersonalProfile.ClearProperty(x => x.EmergencyContact)

#line default
#line hidden
#nullable disable
                            ));
                            __builder4.AddAttribute(459, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                            __builder4.AddAttribute(460, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddContent(461, 
#nullable restore
#line 363 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.RemoveEmergencyContactFromProfile)

#line default
#line hidden
#nullable disable
                                );
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
#nullable restore
#line 365 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        }

#line default
#line hidden
#nullable disable
                        __builder3.OpenComponent<MudGrid>(462);
                        __builder3.AddAttribute(463, "Class", "mt-3");
                        __builder3.AddAttribute(464, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudItem>(465);
                            __builder4.AddAttribute(466, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(467, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(468, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(469, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(470);
                                __builder5.AddAttribute(471, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 370 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(472, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 371 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(473, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.EmergencyContact.Name));
                                __builder5.AddAttribute(474, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 374 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderNameFemale))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(475, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(476, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 376 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(477, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 377 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.EmergencyContact.Name

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(478, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 377 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => UserProfile.PersonalProfile.EmergencyContact.Name = __value, UserProfile.PersonalProfile.EmergencyContact.Name))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
#nullable restore
#line 380 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                             


                            if (PersonalProfile.EmergencyContact != null)
                            {

#line default
#line hidden
#nullable disable
                            __builder4.OpenComponent<MudItem>(479);
                            __builder4.AddAttribute(480, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(481, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(482, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(483, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(484);
                                __builder5.AddAttribute(485, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 385 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(486, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 386 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(487, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 387 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(488, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => PersonalProfile.EmergencyContact.Phone));
                                __builder5.AddAttribute(489, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 390 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderPhoneNumber))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(490, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(491, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 392 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(492, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 393 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              PersonalProfile.EmergencyContact.Phone

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(493, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 393 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => PersonalProfile.EmergencyContact.Phone = __value, PersonalProfile.EmergencyContact.Phone))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.OpenComponent<MudItem>(494);
                            __builder4.AddAttribute(495, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                            __builder4.AddAttribute(496, "sm", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(6));
                            __builder4.AddAttribute(497, "md", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder4.AddAttribute(498, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MudTextField<System.String>>(499);
                                __builder5.AddAttribute(500, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 399 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email)

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(501, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 400 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(502, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 401 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(503, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => PersonalProfile.EmergencyContact.Email));
                                __builder5.AddAttribute(504, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 404 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.General.Example, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderEmail))

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(505, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                                __builder5.AddAttribute(506, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 406 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          ReadOnly

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(507, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 407 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              PersonalProfile.EmergencyContact.Email

#line default
#line hidden
#nullable disable
                                ));
                                __builder5.AddAttribute(508, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 407 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                __value => PersonalProfile.EmergencyContact.Email = __value, PersonalProfile.EmergencyContact.Email))
#nullable disable
#line default
#line hidden
                                );
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
#nullable restore
#line 409 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            }

#line default
#line hidden
#nullable disable
                        }
                        ));
                        __builder3.CloseComponent();
#nullable restore
#line 412 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                         

                        if (UserProfile.PersonalProfile.EmergencyContact.Address != null)
                        {
                            if (!ReadOnly)
                            {

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<MudItem>(509);
                            __builder3.AddAttribute(510, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder3.AddAttribute(511, "Class", "mt-3");
                            __builder3.AddAttribute(512, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudButton>(513);
                                __builder4.AddAttribute(514, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 417 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                                      () => UserProfile.PersonalProfile.EmergencyContact.ClearProperty(x => x.Address)

#line default
#line hidden
#nullable disable
                                ));
                                __builder4.AddAttribute(515, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Outlined));
                                __builder4.AddAttribute(516, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>"));
                                __builder4.AddAttribute(517, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                                __builder4.AddAttribute(518, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(519, 
#nullable restore
#line 418 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.RemoveAddressFromProfile)

#line default
#line hidden
#nullable disable
                                    );
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
#nullable restore
#line 420 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            }

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<AddressForm>(520);
                            __builder3.AddAttribute(521, "Address", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Velranex.Core.Shared.General.Address>(
#nullable restore
#line 422 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                              UserProfile.PersonalProfile.EmergencyContact.Address

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(522, "FieldInputElementClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 423 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                     fieldInputElementClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(523, "FieldElementLabelClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 424 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                    fieldElementLabelClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(524, "FieldIconElementClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 425 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                   fieldIconElementClass

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(525, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 426 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                  ReadOnly

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(526, "Errors", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String[]>(
#nullable restore
#line 427 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                  EmergencyContactAddressErrors

#line default
#line hidden
#nullable disable
                            ));
                            __builder3.AddAttribute(527, "ErrorsChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String[]>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 427 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                                                                                __value => EmergencyContactAddressErrors = __value, EmergencyContactAddressErrors))
#nullable disable
#line default
#line hidden
                            );
                            __builder3.CloseComponent();
#nullable restore
#line 428 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                        }
                        else
                        {
                            if (!ReadOnly)
                            {

#line default
#line hidden
#nullable disable
                            __builder3.OpenComponent<MudItem>(528);
                            __builder3.AddAttribute(529, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
                            __builder3.AddAttribute(530, "Class", "mt-3");
                            __builder3.AddAttribute(531, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudButton>(532);
                                __builder4.AddAttribute(533, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => UserProfile.PersonalProfile.EmergencyContact.SetPropertyToDefault(x => x.Address)));
                                __builder4.AddAttribute(534, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                                __builder4.AddAttribute(535, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>"));
                                __builder4.AddAttribute(536, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                                __builder4.AddAttribute(537, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(538, 
#nullable restore
#line 430 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddAddressToProfile)

#line default
#line hidden
#nullable disable
                                    );
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
#nullable restore
#line 432 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                            }
                        }

#line default
#line hidden
#nullable disable
                    }
                    ));
                    __builder2.CloseComponent();
#nullable restore
#line 435 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                    }
                    else if (!ReadOnly)
                    {

#line default
#line hidden
#nullable disable
                    __builder2.OpenComponent<MudPaper>(539);
                    __builder2.AddAttribute(540, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 437 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                      fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(541, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(542, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<MudButton>(543);
                        __builder3.AddAttribute(544, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => UserProfile.PersonalProfile.SetPropertyToDefault(x => x.EmergencyContact)));
                        __builder3.AddAttribute(545, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                        __builder3.AddAttribute(546, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>"));
                        __builder3.AddAttribute(547, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Info));
                        __builder3.AddAttribute(548, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddContent(549, 
#nullable restore
#line 438 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.AddEmergencyContactToProfile)

#line default
#line hidden
#nullable disable
                            );
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
#nullable restore
#line 444 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                    }

#line default
#line hidden
#nullable disable

                    __builder2.OpenComponent<MudPaper>(550);
                    __builder2.AddAttribute(551, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 447 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   fieldElementPaperClass

#line default
#line hidden
#nullable disable
                    ));
                    __builder2.AddAttribute(552, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                    __builder2.AddAttribute(553, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(554);
                        __builder3.AddAttribute(555, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 449 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                   localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Other)

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(556, "\r\n\r\n        ");
                        __builder3.OpenComponent<MudGrid>(557);
                        __builder3.AddAttribute(558, "Class", "mt-1 pa-3");
                        __builder3.AddAttribute(559, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudTextField<System.String>>(560);
                            __builder4.AddAttribute(561, "Lines", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(10));
                            __builder4.AddAttribute(562, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(
#nullable restore
#line 451 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                      ReadOnly ? Variant.Filled : Variant.Outlined

#line default
#line hidden
#nullable disable
                            ));
                            __builder4.AddAttribute(563, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => UserProfile.PersonalProfile.Remark));
                            __builder4.AddAttribute(564, "Converter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Converter<System.String, System.String>>(
#nullable restore
#line 453 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          Velranex.Core.Views.Helpers.Converters.InputConverters.StringToStingNullableConverter

#line default
#line hidden
#nullable disable
                            ));
                            __builder4.AddAttribute(565, "Margin", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Margin>(MudBlazor.Margin.Dense));
                            __builder4.AddAttribute(566, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 455 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                      ReadOnly

#line default
#line hidden
#nullable disable
                            ));
                            __builder4.AddAttribute(567, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 456 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                          UserProfile.PersonalProfile.Remark

#line default
#line hidden
#nullable disable
                            ));
                            __builder4.AddAttribute(568, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 456 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                                                                                            __value => UserProfile.PersonalProfile.Remark = __value, UserProfile.PersonalProfile.Remark))
#nullable disable
#line default
#line hidden
                            );
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
            }
            ));
            __builder.AddComponentReferenceCapture(569, (__value) => {
#nullable restore
#line 2 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                           personalProfileForm = (MudForm)__value;

#line default
#line hidden
#nullable disable
            }
            );
            __builder.CloseComponent();
        }
        #pragma warning restore 1998

        public override Func<IReadOnlyDictionary<string, Velranex.Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector
        {
            get
            {
                return Velranex.Core.Views.Components.Base.UiElement.CreateUiSettingsSelector<Velranex.Core.Models.UI.CoreUiSettingsModel>
                    (x => x?.Users?.OthersProfile);
            }
        }

        #nullable restore
            [Inject]
            private IConfiguration config { get; set; } = default!;
#line 536 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   private const string fieldElementLabelClass = "d-flex align-md-right align-center justify-md-end justify-center mud-width-full py-md-8 pt-8 mb-md-0 mb-n8";

#line default
#line hidden
#nullable disable
#nullable restore
#line 537 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   private const string fieldIconElementClass = "d-flex align-center justify-center mud-width-full";

#line default
#line hidden
#nullable disable
#nullable restore
#line 538 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";

#line default
#line hidden
#nullable disable
#nullable restore
#line 539 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   private const string fieldElementPaperClass = "d-flex flex-column mud-width-full pa-3 my-2";

#line default
#line hidden
#nullable disable
#nullable restore
#line 540 "C:\Stuff\C#\HighScoresAdvanced\Velranex.Core.Views\Components\Profile\PersonalProfileForm.razor"
                   private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

#line default
#line hidden
#nullable disable

#nullable restore
        private bool isLoading = false;
        private MudForm personalProfileForm;

        public int? ErrorCount
        {
            get => GetErrors().Equals(0) ? null : GetErrors();
        }

        [CascadingParameter(Name = "UserProfile")]
        public Velranex.Core.Models.User.Profile.UserProfile UserProfile { get; set; } = new();
        [CascadingParameter(Name = "NotificationPreferences")]
        public Velranex.Core.Shared.User.NotificationSettings NotificationPreferences { get; set; }

        [Parameter] public bool IsOwnProfile { get; set; } = true;
        [Parameter] public bool ReadOnly { get; set; } = false;

        [Parameter] public string[] Errors { get; set; } = Array.Empty<string>();


        [Parameter] public string Roles { get; set; } = string.Empty;

        private Velranex.Core.Validators.User.Profile.PersonalProfileValidator personalProfileValidator;

        #region Address
        [Parameter] public string[] PersonalContactAddressErrors { get; set; } = Array.Empty<string>();
        [Parameter] public string[] EmergencyContactAddressErrors { get; set; } = Array.Empty<string>();
        #endregion

        private List<Velranex.Core.Models.User.UserBaseData> ownUser;

        private Velranex.Core.Models.User.Profile.PersonalProfile PersonalProfile =>
            UserProfile.PersonalProfile;

        protected override void OnInitialized()
        {
            var validatorsSettings = config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<Velranex.Core.Implementations.Settings.ValidatorsSettings>();

            personalProfileValidator = new PersonalProfileValidator(localization, validatorsSettings);



            base.OnInitialized();
        }

        protected override async Task OnParametersSetAsync()
        {
            if (ownUser is null)
            {
                await GetUserBaseData(UserProfile.EntryId);
            }
        }

        private async Task GetUserBaseData(int entryId)
        {
            isLoading = true;

            var query = new Velranex.Core.Models.Technical.Query.QueryObject();
            query.AddFilter(nameof(UserProfile.EntryId), entryId,
                Velranex.Core.Models.Technical.Query.FilterType.EqualTo);
            ownUser = await userService.GetUserBaseData(query);

            isLoading = false;
        }

        [Inject]
        private Velranex.Core.Views.ViewLogic.PopupService popupService { get; set; } = default!;

        [Inject]
        private Velranex.Core.Interfaces.Services.IUserService userService { get; set; } = default!;

        [Inject]
        private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; } = default!;

        private async Task ChangePassword()
        {
            var user = await userService.GetOwnUser();

            if (user != null)
            {
                await popupService.ShowDialog<Velranex.Core.Views.Components.Profile.PasswordChange>(
                parameters: new Dictionary<string, object>
                {
                    {nameof(Velranex.Core.Views.Components.Profile.PasswordChange.Username), user.Username}
                });
            }

        }

        private async Task EditUsernameMethod()
        {
            var query = new Velranex.Core.Models.Technical.Query.QueryObject();
            query.AddFilter(nameof(UserProfile.EntryId), UserProfile.EntryId,
                Velranex.Core.Models.Technical.Query.FilterType.EqualTo);
            var user = (await userService.GetUsers(query)).Single();

            if (user != null)
            {
                await popupService.ShowDialog<Velranex.Core.Views.Components.Profile.EditUsername>(
                parameters: new Dictionary<string, object>
                {
                    {nameof(Velranex.Core.Views.Components.Profile.EditUsername.Username), user.Username},
                    {nameof(Velranex.Core.Views.Components.Profile.EditUsername.UserId), UserProfile.EntryId}
                });
            }
        }

        private int GetErrors()
        {
            var errors =
                Errors.Length +
                PersonalContactAddressErrors.Length +
                EmergencyContactAddressErrors.Length;

            return errors;
        }
    }
}
#pragma warning restore 1591
