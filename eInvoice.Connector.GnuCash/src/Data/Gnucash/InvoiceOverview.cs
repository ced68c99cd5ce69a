/*
 * Summary row for invoice lists: header data plus a total, with remarks and customer name read
 * through nullable references.
 */
namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class InvoiceOverview : InvoiceBase
  {
    #region Properties

    public decimal? Total { get; set; }
    public string? Remarks { get { return Notes?.Line; } }
    public string? CustomerName
    {
      get
      {
        return Buyer?.Company?.Name;
      }
    }

    #endregion
  }
}
