/*
 * Loads GnuCash's accounts and commodities tables whole into in-memory lookups keyed two ways.
 * Both readers take an open IDatabaseHelper and a readValue delegate that fetches one column by
 * name, so column access stays with the caller. Each row becomes one object, which is stored in
 * both dictionaries.
 */
using System.Data.Common;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using eInvoice.Connector.GnuCash.Interfaces;

namespace eInvoice.Connector.GnuCash.DataAccess.Readers
{
  /// <summary>
  /// Reads the accounts table into two lookups: by account name and by guid.
  /// </summary>
  public class AccountReader
  {
    /// <summary>
    /// readValue may return null for a column; each field below falls back from there.
    /// </summary>
    public (Dictionary<string, AccountDef> byName, Dictionary<string, AccountDef> byGuid) Read(IDatabaseHelper db, Func<DbDataReader, string, object?> readValue)
    {
      var byName = new Dictionary<string, AccountDef>();
      var byGuid = new Dictionary<string, AccountDef>();
      using var cmd = db.CreateCommand("SELECT * FROM accounts");
      using var reader = cmd.ExecuteReader();
      while (reader.Read())
      {
        var account = new AccountDef
        {
          Guid = readValue(reader, "guid") as string,
          Name = readValue(reader, "name") as string,
          AccountType = Enum.Parse<AccountTypes>(readValue(reader, "account_type") as string ?? nameof(AccountTypes.NONE), true),
          Description = readValue(reader, "description") as string,
          Commodity = readValue(reader, "commodity_guid") as string,
          Code = readValue(reader, "code") as string,
          Hidden = Convert.ToInt64(readValue(reader, "hidden") ?? 0) != 0,
          Placeholder = Convert.ToInt64(readValue(reader, "placeholder") ?? 0) != 0
        };
        // A later row with the same key replaces the earlier one. Accounts without a name share
        // the empty-string key.
        byGuid[account.Guid!] = account;
        byName[account.Name ?? string.Empty] = account;
      }
      return (byName, byGuid);
    }
  }

  /// <summary>
  /// Reads the commodities table into two lookups: by mnemonic (e.g. EUR) and by guid.
  /// </summary>
  public class CommodityReader
  {
    public (Dictionary<string, Commodities> byMnemonic, Dictionary<string, Commodities> byGuid) Read(IDatabaseHelper db, Func<DbDataReader, string, object?> readValue)
    {
      var byMnemonic = new Dictionary<string, Commodities>();
      var byGuid = new Dictionary<string, Commodities>();
      using var cmd = db.CreateCommand("SELECT * FROM commodities");
      using var reader = cmd.ExecuteReader();
      while (reader.Read())
      {
        var commodity = new Commodities
        {
          Guid = readValue(reader, "guid") as string,
          CurrencySymbol = readValue(reader, "mnemonic") as string,
          Fraction = Convert.ToInt64(readValue(reader, "fraction") ?? 1)
        };
        byGuid[commodity.Guid!] = commodity;
        byMnemonic[commodity.CurrencySymbol ?? string.Empty] = commodity;
      }
      return (byMnemonic, byGuid);
    }
  }
}
