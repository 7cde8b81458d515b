/*
 * Holds the HTML autocomplete attribute name and the token strings it accepts. They are static
 * readonly fields rather than const, so they cannot appear in attribute arguments or switch case
 * labels. The values are not checked, and one attribute value may combine several tokens separated
 * by spaces, for example a shipping or billing prefix before a field token.
 */
namespace Velranex.Core.Views.Components.Helper;

public static class HtmlAttributeAutocompleteValues
{
    public readonly static string AUTOCOMPLETE_ATTRIBUTE_NAME = "autocomplete";

    /// <summary>
    /// off asks the browser not to autofill the field; on leaves the choice of data to the browser.
    /// </summary>
    public readonly static string OFF = "off";
    public readonly static string ON = "on";

    /// <summary>
    /// Name tokens: name holds the full name, while the following ones split it into its parts.
    /// </summary>
    public readonly static string NAME = "name";
    public readonly static string HONORIFIC_PREFIX = "honorific-prefix";
    public readonly static string GIVEN_NAME = "given-name";
    public readonly static string ADDITIONAL_NAME = "additional-name";
    public readonly static string FAMILY_NAME = "family-name";
    public readonly static string HONORIFIC_SUFFIX = "honorific-suffix";
    public readonly static string NICKNAME = "nickname";
    public readonly static string EMAIL = "email";
    public readonly static string USERNAME = "username";
    /// <summary>
    /// new-password marks a field for choosing a password and current-password one for entering an
    /// existing one, which lets password managers suggest or fill accordingly.
    /// </summary>
    public readonly static string NEW_PASSWORD = "new-password";
    public readonly static string CURRENT_PASSWORD = "current-password";
    public readonly static string ONE_TIME_CODE = "one-time-code";
    public readonly static string ORGANIZATION_TITLE = "organization-title";
    public readonly static string ORGANIZATION = "organization";
    public readonly static string STREET_ADDRESS = "street-address";
    /// <summary>
    /// shipping and billing are not field tokens by themselves; they precede one, as in "shipping
    /// postal-code".
    /// </summary>
    public readonly static string SHIPPING = "shipping";
    public readonly static string BILLING = "billing";
    public readonly static string ADDRESS_LINE1 = "address-line1";
    public readonly static string ADDRESS_LINE2 = "address-line2";
    public readonly static string ADDRESS_LINE3 = "address-line3";
    /// <summary>
    /// Levels run from level4, the most specific locality, down to level1, the broadest, such as a
    /// state or province.
    /// </summary>
    public readonly static string ADDRESS_LEVEL4 = "address-level4";
    public readonly static string ADDRESS_LEVEL3 = "address-level3";
    public readonly static string ADDRESS_LEVEL2 = "address-level2";
    public readonly static string ADDRESS_LEVEL1 = "address-level1";
    public readonly static string COUNTRY = "country";
    public readonly static string COUNTRY_NAME = "country-name";
    public readonly static string POSTAL_CODE = "postal-code";
    public readonly static string CC_NAME = "cc-name";
    public readonly static string CC_GIVEN_NAME = "cc-given-name";
    public readonly static string CC_ADDITIONAL_NAME = "cc-additional-name";
    public readonly static string CC_FAMILY_NAME = "cc-family-name";
    /// <summary>
    /// Payment card tokens; cc-csc is the security code and cc-exp the full expiry date.
    /// </summary>
    public readonly static string CC_NUMBER = "cc-number";
    public readonly static string CC_EXP = "cc-exp";
    public readonly static string CC_EXP_MONTH = "cc-exp-month";
    public readonly static string CC_EXP_YEAR = "cc-exp-year";
    public readonly static string CC_CSC = "cc-csc";
    public readonly static string CC_TYPE = "cc-type";
    public readonly static string TRANSACTION_CURRENCY = "transaction-currency";
    public readonly static string TRANSACTION_AMOUNT = "transaction-amount";
    public readonly static string LANGAUGE = "language";
    public readonly static string BDAY = "bday";
    public readonly static string BDAY_DAY = "bday-day";
    public readonly static string BDAY_MONTH = "bday-month";
    public readonly static string BDAY_YEAR = "bday-year";
    public readonly static string SEX = "sex";
    public readonly static string TEL = "tel";
    public readonly static string TEL_COUNTRY_CODE = "tel-country-code";
    public readonly static string TEL_NATIONAL = "tel-national";
    public readonly static string TEL_AREA_CODE = "tel-area-code";
    public readonly static string TEL_LOCAL = "tel-local";
    public readonly static string TEL_LOCAL_PREFIX = "tel-local-prefix";
    public readonly static string TEL_LOCAL_SUFFIX = "tel-local-suffix";
    public readonly static string TEL_EXTENSION = "tel-extension";
    public readonly static string IMPP = "impp";
    public readonly static string URL = "url";
    public readonly static string PHOTO = "photo";
    /// <summary>
    /// webauthn goes last, after username or current-password, to let the browser offer passkey
    /// credentials there.
    /// </summary>
    public readonly static string WEBAUTHN = "webauthn";
}
