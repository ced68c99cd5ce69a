/*
 * Tax tables: a named table, optionally with a parent, holds a list of entries. Each entry links
 * back to its table and to an account, and carries an amount and a tax type.
 */
namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class TaxTable
  {
    #region Properties

    public string? Guid { get; set; }
    public string? Name { get; set; }
    public TaxTable? ParentRef { get; set; }
    public bool Invisible { get; set; }
    public long RefCount { get; set; }
    public List<TaxTableEntry> TableEntries { get; set; } = new();

    #endregion
  }

  public class TaxTableEntry
  {
    #region Properties

    public TaxTable? TaxTableRef { get; set; }
    public AccountDef? AccountRef { get; set; }
    public decimal Amount { get; set; }
    public TaxTypes TaxType { get; set; }

    #endregion
  }
}
