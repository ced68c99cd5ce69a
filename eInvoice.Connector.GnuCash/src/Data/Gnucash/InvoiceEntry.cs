/*
 * Describes invoice lines. BaseInvoiceEntry holds the raw line data (quantity, price, tax table
 * and discount settings). InvoiceEntry adds the computed amounts, the tax category and the parsed
 * notes, and InvoiceTaxEntry holds one tax total with its rate and net base. Setters are mostly
 * internal, so only code in this assembly fills these values.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Interfaces;
using eInvoice.Abstractions.Utilities;

namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class BaseInvoiceEntry
  {
    #region Properties

    public string? Guid { get; internal set; }
    public string? Position { get; internal set; }
    public DateTime? Date { get; internal set; }
    public DateTime? DateEntered { get; internal set; }
    public string? Description { get; internal set; }
    public decimal Quantity { get; internal set; }
    public decimal Price { get; internal set; }
    public decimal TaxAmount { get; internal set; }
    public bool Taxable { get; internal set; }
    public bool TaxIncluded { get; internal set; }
    public TaxTable? TaxTableRef { get; internal set; }
    public decimal Discount { get; internal set; }
    public DiscountTypes DiscountType { get; internal set; }
    public DiscountHows DiscountHow { get; internal set; }

    #endregion

    public BaseInvoiceEntry Clone()
    {
      // Shallow copy: the TaxTableRef object stays shared with the source.
      return (BaseInvoiceEntry)MemberwiseClone();
    }
  }

  public class InvoiceEntry : BaseInvoiceEntry, IInvoiceEntry
  {
    #region Properties

    public decimal NetAmount { get; internal set; }
    public decimal DiscountValue { get; internal set; }
    public decimal PriceElement { get; internal set; }
    public decimal GrossAmount { get; internal set; }
    public decimal TaxValue { get; internal set; }
    public string? TaxCategory { get; internal set; }
    public TaxData? TaxData { get; set; }
    public decimal TaxPercent
    {
      get
      {
        // There is exactly one percentage entry in the tax table of a taxable position
        if (Taxable)
        {
          // Returns the rate only when the table has exactly one entry and that entry is a
          // percentage; e.g. a single 19 percent entry gives 19, while two entries, a non-percent
          // entry, a missing table or an untaxable line all give 0.
          if (TaxTableRef?.TableEntries?.Count == 1 && TaxTableRef.TableEntries[0].TaxType == TaxTypes.Percent)
            return TaxTableRef.TableEntries[0].Amount;
        }
        return decimal.Zero;
      }
    }

    public NotesParser? Notes { get; internal set; }

    #endregion

    #region Methods

    public bool HasAction(string action)
    {
      if (Notes == null)
        return false;
      // An action counts as present whenever the notes indexer returns any non-null value, an
      // empty string included.
      return Notes[action] != null;
    }

    public string? GetAction(string action)
    {
      if (Notes == null)
        return null;
      return Notes[action];
    }

    #endregion
  }

  public class InvoiceTaxEntry 
  {
    #region Properties
    public string? TaxId { get; internal set; }
    public decimal TaxRate { get; internal set; }
    public decimal TaxSum { get; internal set; }
    public decimal Netto { get; internal set; }

    #endregion
  }
}
