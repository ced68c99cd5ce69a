namespace eInvoice.Abstractions.Interfaces;

/// <summary>
/// Invoice types as named in InvoiceTypes.json ("invoiceType").
/// </summary>
public enum InvoiceTypes
{
    CommercialInvoice,
    CreditNote
}
