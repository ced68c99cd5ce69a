/*
 * Shared header data of invoices: identifiers of linked records, buyer, dates, job, parsed notes,
 * currency and payment amounts. Valid starts as true and ErrorMsg as null.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Utilities;

namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class InvoiceBase
  {
    #region Properties

    public string? ErrorMsg { get; set; }
    public bool Valid { get; set; } = true;
    public string? Guid { get; set; }
    public string? PostLotGuid { get; set; }
    public string? PostTxnGuid { get; set; }
    public string? TermsGuid { get; set; }
    public string? InvoiceId { get; set; }
    public CustomerData? Buyer { get; set; }
    public DateTime? InvoiceDate { get; set; }
    public DateTime? DueDate { get; set; }
    public DateTime? DateOpened { get; set; }
    public Job? JobData { get; set; }
    public NotesParser? Notes { get; set; }
    public bool Active { get; set; }
    public string? Currency { get; set; }
    public string? Symbol { get; set; }
    public decimal? AmountToPay { get; set; }
    public decimal? Payed { get; set; }
    public bool Booked { get; set; }

    #endregion

    public InvoiceBase Clone()
    {
      // Shallow copy: value fields are copied, but Buyer, JobData and Notes still point to the
      // same objects as the source.
      return (InvoiceBase)MemberwiseClone();
    }
  }
}
