/*
 * A read-only view of an invoice that a connector fills and the XRechnung generator reads. Totals
 * are delivered, not computed here. The generator checks them against the lines: the sum of line
 * NetAmount must equal NetAmountSum, net plus TaxSum must equal GrossAmountSum, and gross minus
 * Payed must equal AmountToPay when it is given.
 */
using System.Globalization;
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Utilities;

namespace eInvoice.Abstractions.Interfaces;

/// <summary>
/// An invoice as a connector delivers it, with its parties, lines and totals.
/// </summary>
public interface IInvoice
{
    string? InvoiceId { get; }
    InvoiceTypes InvoiceTypeName { get; }
    DateTime? InvoiceDate { get; }
    DateTime? DueDate { get; }
    DateTime? DeliveryDate { get; }
    string? Currency { get; }
    CultureInfo? CI { get; }
    NotesParser? Notes { get; }
    SellerData? Seller { get; }
    CustomerData? Buyer { get; }
    string? TermsDescription { get; }
    string ProjectId { get; }
    string ProjectName { get; }
    string Contract { get; }
    string PurchaseOrder { get; }
    string SalesOrder { get; }
    /// <summary>
    /// May hold null entries; the generator skips them.
    /// </summary>
    List<IInvoiceEntry?> Items { get; }
    decimal NetAmountSum { get; }
    decimal TaxSum { get; }
    decimal GrossAmountSum { get; }
    /// <summary>
    /// A null Payed counts as 0. A null AmountToPay makes the generator use gross minus paid.
    /// </summary>
    decimal? Payed { get; }
    decimal? AmountToPay { get; }
}

/// <summary>
/// One invoice line with its computed amounts.
/// </summary>
public interface IInvoiceEntry
{
    string? Position { get; }
    string? Description { get; }
    decimal Quantity { get; }
    decimal PriceElement { get; }
    decimal NetAmount { get; }
    decimal TaxValue { get; }
    decimal TaxPercent { get; }
    string? TaxCategory { get; }
    TaxData? TaxData { get; }
}
