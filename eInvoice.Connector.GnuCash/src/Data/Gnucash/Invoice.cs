/*
 * Holds one full invoice: the shared header data plus its entry lines, summary lines, ledger
 * splits, keyed tax totals and computed sums, which code in this assembly fills through internal
 * setters. Flags such as HasVat, HasMultipleVat, HasItemsDiscount and NeedsTaxCodesColumn are
 * recomputed from those collections on every read, so they follow any change to the lists. Items,
 * SumItems and TaxEntries each build a new list on every call. A caller can change the returned
 * list without touching the internal one, but the elements themselves are shared.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Interfaces;

namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class Invoice : InvoiceBase, IInvoice
  {
    #region Properties

    public bool IsCreditNote;

    public bool HasTaxCodes
    {
      get
      {
        // False both for a null list and for the default empty list.
        return TaxCodes != null && TaxCodes.Count > 0;
      }
    }

    public bool NeedsTaxCodesColumn
    {
      get
      {
        // Counts distinct TaxCategory values, with null counted as one value; e.g. categories A, A
        // and null give two values and so true, while an invoice with no items gives false.
        var taxUnique = new HashSet<string?>();
        foreach(var item in localItems)
          taxUnique.Add(item.TaxCategory);
        return taxUnique.Count > 1;
      }
    }

    public string ProjectId { get; set; } = string.Empty;
    public string ProjectName { get; set; } = string.Empty;
    public string Contract { get; set; } = string.Empty;
    public string PurchaseOrder { get; set; } = string.Empty;
    public string SalesOrder { get; set; } = string.Empty;
    public bool HasReference
    {
      get
      {
        return !string.IsNullOrEmpty(ProjectId)
                                        || !string.IsNullOrEmpty(ProjectName)
                                        || !string.IsNullOrEmpty(Contract)
                                        || !string.IsNullOrEmpty(PurchaseOrder)
                                        || !string.IsNullOrEmpty(SalesOrder);
      }
    }

    public bool HasVat
    {
      get
      {
        // Check if we have vat
        foreach (var x in _taxEntries)
        {
          // Zero-rate entries are ignored, so an invoice whose tax entries all have rate 0 reports
          // no VAT.
          if (x.Value.TaxRate != 0)
            return true;
        }
        return false;
      }
    }

    public bool HasMultipleVat
    {
      get
      {
        // Only nonzero rates are collected; e.g. rates 0, 7 and 19 leave {7, 19}, which is two
        // values and gives true, while rates 0 and 19 alone give false.
        var vats = new HashSet<decimal>();
        // Check if we have multiple vat rates
        foreach (var x in _taxEntries)
        {
          if (x.Value.TaxRate != 0)
            vats.Add(x.Value.TaxRate);
        }
        return vats.Count > 1;
      }
    }

    public bool HasDeliveryAddress
    {
      get
      {
        return false;
      }
    }

    public bool HasItemsDiscount
    {
      get
      {
        foreach (InvoiceEntry item in localItems)
        {
          // Any nonzero DiscountValue counts, negative values included.
          if (item.DiscountValue != 0)
            return true;
        }
        return false;
      }
    }

    public string? InvoiceType { get; set; }
    public eInvoice.Abstractions.Interfaces.InvoiceTypes InvoiceTypeName { get; set; }
    public SellerData? Seller { get; set; }
    public BillTerms? Terms { get; set; }

    internal List<InvoiceEntry> localItems { get; set; } = new();
    internal List<InvoiceEntry> localSumItems { get; set; } = new();
    internal List<TransactionSplit> Transactions { get; set; } = new();
    /// <summary>
    /// Sorted by its decimal key, so TaxEntries returns the totals in ascending key order.
    /// </summary>
    internal SortedDictionary<decimal, InvoiceTaxEntry> _taxEntries = new();

    public bool AllPayed { get; set; }
    public System.Globalization.CultureInfo? CI { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int ItemsCount { get { return localItems.Count; } }
    public Dictionary<string, bool> Actions { get; internal set; } = new();

    public int TermsDueDays
    {
      // Without attached terms this yields 0 days.
      get { return Terms?.DueDays ?? 0; }
    }

    public string? TermsDescription { get; set; }

    public List<IInvoiceEntry?> Items
    {
      get
      {
        List<IInvoiceEntry?> items = new();
        for (int i = 0; i < localItems.Count; i++)
          items.Add(localItems[i]);
        return items;
      }
    }

    public List<InvoiceEntry> SumItems
    {
      get
      {
        List<InvoiceEntry> items = new();
        for (int i = 0; i < localSumItems.Count; i++)
          items.Add(localSumItems[i]);
        return items;
      }
    }

    public List<InvoiceTaxEntry> TaxEntries
    {
      get
      {
        List<InvoiceTaxEntry> entries = new();
        foreach (var x in _taxEntries)
          entries.Add(x.Value);
        return entries;
      }
    }

    public decimal NetAmountSum { get; internal set; }
    public decimal TaxSum { get; internal set; }
    public decimal RoundingDiff { get; internal set; }
    public decimal GrossAmountSum { get; internal set; }
    public List<TaxData> TaxCodes { get; internal set; } = new();

    #endregion
  }
}
