/*
 * Plain record of one ledger account: identifier, name, type, description, commodity, code, and
 * the hidden and placeholder flags.
 */
using eInvoice.Core;

namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class AccountDef
  {
    public string? Guid;
    public string? Name;
    public AccountTypes AccountType;
    public string? Description;
    public string? Commodity;
    public string? Code;
    public bool Hidden;
    public bool Placeholder;
  }
}
