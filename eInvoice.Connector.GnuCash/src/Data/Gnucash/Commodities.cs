/*
 * Plain record of a commodity: identifier, currency symbol and fraction.
 */
namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class Commodities
  {
    public string? Guid;
    public string? CurrencySymbol;
    public long Fraction;
  }
}
