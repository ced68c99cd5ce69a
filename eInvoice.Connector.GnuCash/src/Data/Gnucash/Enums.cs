namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  /// <summary>
  /// GnuCash's account types as stored in accounts.account_type.
  /// </summary>
  public enum AccountTypes
  {
    NONE, BANK, CASH, CREDIT, ASSET, LIABILITY, STOCK, MUTUAL, CURRENCY, INCOME, EXPENSE, EQUITY,
    RECEIVABLE, PAYABLE, ROOT, TRADING, CHECKING, SAVINGS, MONEYMRKT, CREDITLINE
  }

  /// <summary>
  /// taxtable_entries.type: 1 a value, 2 a percent.
  /// </summary>
  public enum TaxTypes
  {
    Value = 1,
    Percent = 2
  }

  /// <summary>
  /// entries.i_disc_type as GnuCash stores it; the mixed-case names are what the code compares.
  /// </summary>
  public enum DiscountTypes
  {
    VALUE = 1,
    PERCENT = 2,
    Value = VALUE,
    Percent = PERCENT
  }

  /// <summary>
  /// entries.i_disc_how as GnuCash stores it: PRETAX (discount before tax), SAMETIME (tax from
  /// the undiscounted amount), POSTTAX (discount after tax).
  /// </summary>
  public enum DiscountHows
  {
    PRETAX = 1,
    SAMETIME = 2,
    POSTTAX = 3,
    PreTaxOrValueAmount = PRETAX,
    PreTaxAndValueAmount = SAMETIME,
    PostTaxOrValueAmount = POSTTAX
  }
}
