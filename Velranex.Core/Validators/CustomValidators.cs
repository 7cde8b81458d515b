/*
 * Extension methods add reusable string checks to FluentValidation rule chains, each returning the
 * rule options so calls such as WithName or When can follow.
 */
using FluentValidation;

namespace Velranex.Core.Validators
{
	public static class CustomValidators
	{
		public static IRuleBuilderOptions<T, string> MatchesPhoneNumber<T>(this IRuleBuilder<T, string> rule)
		{
			// Optional plus, three digits with optional parentheses, then three and four to seven
			// digits with optional dash, space or dot separators, e.g. "(555) 123-4567".
			return rule.Matches("^[\\+]?[(]?[0-9]{3}[)]?[-\\s\\.]?[0-9]{3}[-\\s\\.]?[0-9]{4,7}$");
		}
		public static IRuleBuilderOptions<T, string> MatchesEmailAddress<T>(this IRuleBuilder<T, string> rule)
		{
			return rule.Matches("^[\\w-\\.]+@([\\w-]+\\.)+[\\w-]{2,}$");
		}

		public static IRuleBuilderOptions<T, string> MatchesWithPattern<T>(this IRuleBuilder<T, string> rule, string pattern)
		{
			return rule.Matches(pattern);
		}

		public static IRuleBuilderOptions<T, string> DoubleValidation<T>(this IRuleBuilder<T, string> rule)
		{
			// The current culture decides what parses, and a null string fails.
			return rule.Must(x => double.TryParse(x, out _));
		}

		public static IRuleBuilderOptions<T, string> IntValidation<T>(this IRuleBuilder<T, string> rule)
		{
			return rule.Must(x => int.TryParse(x, out _));
		}

		/// <summary>
		/// A registration field's text for the string rules; a null value stays null, so NotNull
		/// reports it.
		/// </summary>
		public static string TextOf(object value) => value?.ToString();
	}
}
