/*
 * Turns a lambda such as x => x.Address.Lines[0].Street into a dotted member path by walking the
 * expression tree from the outermost node back toward the parameter. Indexer calls and array
 * indexes are stepped over without adding a name, so that example yields "Address.Lines.Street".
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Velranex.Core.Views.Components.Helper;

internal static class ExpressionHelper
{
    internal static string GetPropertyName<T>(Expression<Func<T, object>> selector)
    {
        // Names are met from last to first; a Stack enumerates the most recent first, so the join
        // emits them in source order.
        var stack = new Stack<string>();

        // Start with the expression body
        Expression? body = selector.Body;

        // Support the scenario where expression is a MethodExpression pointing to the indexer of a Collection
        // This happens because expressions with getters like x.foo[0].bar are normalized as x => x.foo.Item(0).bar
        while (body != null)
        {
            if (body.NodeType == ExpressionType.Call)
            {
                var methodExpression = (MethodCallExpression)body;
                // Any other method call ends the walk, and only the names to its right are
                // returned.
                if (!IsSingleArgumentIndexer(methodExpression))
                    break;
                body = methodExpression.Object;
            }
            else if (body.NodeType == ExpressionType.ArrayIndex)
            {
                var binaryExpression = (BinaryExpression)body;
                // Keep walking the array side; the index value is dropped.
                body = binaryExpression.Left;
            }
            else if (body.NodeType == ExpressionType.MemberAccess)
            {
                var memberExpression = (MemberExpression)body;
                stack.Push(memberExpression.Member.Name);
                body = memberExpression.Expression;
            }
            else if (body.NodeType == ExpressionType.Parameter)
            {
                body = null;
            }
            else if (body.NodeType == ExpressionType.Convert)
            {
                // Boxing a value-type member to object, as in x => x.Age, wraps it in Convert; the
                // operand must be a member access or the cast throws.
                var memberExpression = (MemberExpression)((UnaryExpression)body).Operand;
                stack.Push(memberExpression.Member.Name);
                body = memberExpression.Expression;
            }
            else
            {
                // Stop when we've found a non-handled expression type
                break;
            }
        }

        // Concatenate the Expression
        return string.Join('.', stack);
    }

    private static bool IsSingleArgumentIndexer(Expression expression)
    {
        var methodExpression = expression as MethodCallExpression;
        return methodExpression != null
            && methodExpression.Arguments.Count == 1
            && methodExpression.Method.DeclaringType != null
            && methodExpression.Method.DeclaringType.GetDefaultMembers().OfType<PropertyInfo>()
            .Any(p => p.GetGetMethod() == methodExpression.Method);
    }
}
