/*
 * Holds the GnuCash connector's settings, with defaults taken from the running system when an
 * instance is created. Culture comes from the current culture, and the default country and date
 * format come from SystemCountry. The properties ending in Notes hold the keys looked up in
 * invoice or customer notes. The seller and account properties supply company and bank values that
 * the XRechnung generator requires or writes.
 */
using eInvoice.Connector.GnuCash.Utilities;

namespace eInvoice.Connector.GnuCash;

/// <summary>
/// The connector's settings, bound from the configuration section named like its assembly
/// ("eInvoice.Connector.GnuCash"). Notes keys name the entries read from invoice or customer notes.
/// </summary>
public class AppSettingsData
{
    public enum CultureModes
    {
        Auto,
        Force
    }

    public CultureModes CultureMode { get; set; } = CultureModes.Auto;
    public string Culture { get; set; } = System.Globalization.CultureInfo.CurrentCulture.Name;
    /// <summary>
    /// Evaluated per instance from the machine's settings. The generator's messages name it as the
    /// source of a country when an address has none.
    /// </summary>
    public string? DefaultCountry { get; set; } = SystemCountry.GetCountryEnglishName();
    public string? NotesDelimiter { get; set; }
    public string? ActionNotesLineDelimiter { get; set; }
    public string DefaultAction { get; set; } = "work";

    public string DeliveryDateNotes { get; set; } = "deliveryDate";
    public string DeliveryDateFormat { get; set; } = SystemCountry.GetDefaultDateFormat();
    public string ProjectRefNotes { get; set; } = "projectRef";
    public string ProjectNameNotes { get; set; } = "projectName";
    public string ContractRefNotes { get; set; } = "contractRef";
    public string PurchaseOrderRefNotes { get; set; } = "orderRef";
    public string SalesOrderRefNotes { get; set; } = "salesOrderRef";
    /// <summary>
    /// Its note value ends up as the buyer reference BT-10, without which no XRechnung is
    /// generated.
    /// </summary>
    public string BuyerRefNotes { get; set; } = "buyerRef";

    /// <summary>
    /// Named by the generator as a source of BT-20. An invoice with an amount due needs either this
    /// or a due date.
    /// </summary>
    public string PaymentTerms { get; set; } = string.Empty;
    public decimal PaymentTermsIgnoreAmount { get; set; }
    public string? PaymentTermsNothingToPay { get; set; }
    public bool TranslateNotes { get; set; }
    public bool TranslateItems { get; set; }

    public string? SellerTradingName { get; set; }
    public string? SellerLegalInformation { get; set; }
    public string? AccountBank { get; set; }
    public string? AccountBIC { get; set; }
    /// <summary>
    /// Named by the generator as the source of BT-84. A blank IBAN stops XRechnung generation.
    /// </summary>
    public string? AccountIBAN { get; set; }
    public string? AccountOwner { get; set; }
    public string? AccountType { get; set; }
}
