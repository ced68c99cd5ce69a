/*
 * Plain holders for the two parties of an invoice. The seller has a company, an address and a bank
 * account. The buyer adds a billing and shipping address, notes, bill terms and a buyer reference.
 * None of the types does any work. The XRechnung generator reads them and treats a null or blank
 * value as absent.
 */
using eInvoice.Abstractions.Utilities;

namespace eInvoice.Abstractions.Dto;

/// <summary>
/// XRechnung needs either Vat or TaxRegistration for the seller. When present, Vat is written with
/// scheme VA and TaxRegistration with FC.
/// </summary>
public class CompanyData
{
    public string? Name { get; set; }
    public string? TradingName { get; set; }
    public string? Vat { get; set; }
    public string? Tin { get; set; }
    public string? TaxRegistration { get; set; }
    public string? Url { get; set; }
    public string? LegalInformation { get; set; }
}

/// <summary>
/// Only IBAN is required by the XRechnung generator (BT-84). BIC and Owner are written only when
/// not blank.
/// </summary>
public class BankAccount
{
    public string? Bank { get; set; }
    public string? BIC { get; set; }
    public string? IBAN { get; set; }
    public string? Owner { get; set; }
    public string? Type { get; set; }
}

public class SellerData
{
    public CompanyData? Company { get; set; }
    public AddressData? Address { get; set; }
    public BankAccount? Account { get; set; }
}

public class CustomerData
{
    public string? Guid { get; set; }
    public string? Id { get; set; }
    public CompanyData? Company { get; set; }
    public AddressData? Address { get; set; }
    public AddressData? ShipAddress { get; set; }
    public NotesParser? Notes { get; set; }
    public BillTerms? Terms { get; set; }
    /// <summary>
    /// Becomes BT-10, which the generator requires.
    /// </summary>
    public string? BuyerReference { get; set; }
}

public class BillTerms
{
    public string? Guid { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public int DueDays { get; set; }
}
