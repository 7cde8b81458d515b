using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace Velranex.Core.Views.Widgets
{
  public partial class WidgetContainer
  {
    /// <summary>
    /// List for saving widgets and their parameters.
    /// </summary>
    private static readonly List<(Type widgetComponent, int xs, int sm, int md)> registeredWidgets = new();

    /// <summary>
    /// Dict for living widgets.
    /// Widget are born by this implementation.
    /// </summary>
    private readonly Dictionary<Type, WidgetBase> livingWidgets = new();

    /// <summary>
    /// Registers a widget component in the widget container.
    /// </summary>
    /// <remarks>
    /// The widget must be dedicated to the widget container.
    /// </remarks>
    /// <exception cref="ArgumentException"></exception>
    /// <param name="widgetComponent"></param>
    /// <param name="xs">x-small devices: column width</param>
    /// <param name="sm">small devices: column width</param>
    /// <param name="md">medium devices: column width</param>
    public static void RegisterWidget(Type widgetComponent, int xs, int sm, int md)
    {
      // Only strict subclasses pass; WidgetBase itself is rejected, and a null type throws before
      // this check can run.
      if (!widgetComponent.IsSubclassOf(typeof(WidgetBase)))
      {
        throw new ArgumentException("The widget component must be WidgetBase");
      }
      // No duplicate check: registering the same type twice renders it twice. The list is static,
      // so registrations are shared by every container instance.
      registeredWidgets.Add((widgetComponent, xs, sm, md));
    }

    /// <summary>
    /// Needed for registration
    /// </summary>
    internal void RegisterWidgetInstance(WidgetBase widgetinInstance)
    {
      // The first instance of a type wins; later instances of the same type are ignored, not
      // replaced.
      if (!livingWidgets.ContainsKey(widgetinInstance.GetType()))
      {
        livingWidgets.Add(widgetinInstance.GetType(), widgetinInstance);
      }
    }
  }
}
