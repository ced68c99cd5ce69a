/*
 * Ledger data: a Transaction carries a date, description, reference and currency. Each
 * TransactionSplit ties one value, with memo and action, to an account and to its transaction, and
 * only this assembly can set those two links.
 */
namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class Transaction
  {
    #region Properties

    public DateTime Date { get; set; }
    public string? Description { get; set; }
    public string? Reference { get; set; }
    public string? Currency { get; set; }
    public string? Guid { get; set; }

    #endregion
  }

  public class TransactionSplit
  {
    #region Properties

    public AccountDef? AccountRef { get; internal set; }
    public Transaction? TransactionRef { get; internal set; }
    public string? AccountName { get; set; }
    public string? Memo { get; set; }
    public string? Action { get; set; }
    public decimal Value { get; set; }
    public string? Guid { get; internal set; }

    #endregion
  }
}
