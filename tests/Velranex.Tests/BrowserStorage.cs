/*
 * Backs bunit's JS interop with two in-memory dictionaries, so that the app's getItem, setItem and
 * removeItem calls on sessionStorage or localStorage land in Session and Local, where tests can
 * seed or inspect them. For each storage the constructor registers one reading handler and one
 * writing handler, both matched by identifier and sharing that storage's dictionary.
 */
using Bunit;
using Microsoft.JSInterop.Infrastructure;

namespace Velranex.Tests;

/// <summary>
/// The browser's sessionStorage and localStorage for bunit's JS interop, so that tokens and
/// preferences written by the app can be read back. A read answers later, as the browser's
/// asynchronous JS interop does.
/// </summary>
public sealed class BrowserStorage
{
    public Dictionary<string, string> Session { get; } = new();

    public Dictionary<string, string> Local { get; } = new();

    public BrowserStorage(BunitJSInterop jsInterop)
    {
        foreach (var (name, items) in new[] { ("sessionStorage", Session), ("localStorage", Local) })
        {
            jsInterop.AddInvocationHandler(new GetItem(name, items));
            jsInterop.AddInvocationHandler(new ChangeItem(name, items));
        }
    }

    private sealed class GetItem : JSRuntimeInvocationHandlerBase<string>
    {
        private readonly Dictionary<string, string> items;

        public GetItem(string storage, Dictionary<string, string> items)
            : base(x => x.Identifier == storage + ".getItem", false) => this.items = items;

        protected override async Task<string> HandleAsync(JSRuntimeInvocation invocation)
        {
            // Task.Yield makes the value arrive only after the caller has awaited, as a real
            // browser round trip would, so the app code that renders before the value comes back
            // is exercised.
            await Task.Yield();
            // A missing key gives null, which is what the browser's getItem returns.
            return items.GetValueOrDefault((string)invocation.Arguments[0]!)!;
        }
    }

    private sealed class ChangeItem : JSRuntimeInvocationHandlerBase<IJSVoidResult>
    {
        private readonly Dictionary<string, string> items;

        public ChangeItem(string storage, Dictionary<string, string> items)
            : base(x => x.Identifier is var id && (id == storage + ".setItem" || id == storage + ".removeItem"), false) => this.items = items;

        public override bool IsVoidResultHandler => true;

        protected override Task<IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
        {
            var key = (string)invocation.Arguments[0]!;
            // setItem and removeItem share this handler and are told apart by the identifier's
            // suffix; setItem overwrites any existing key.
            if (invocation.Identifier.EndsWith(".setItem"))
                items[key] = (string)invocation.Arguments[1]!;
            else
                items.Remove(key);
            return Task.FromResult<IJSVoidResult>(null!);
        }
    }
}
