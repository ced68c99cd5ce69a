/*
 * Loads an accounting database's accounts, commodities, bill terms, customers, jobs, tax tables
 * and company slots into in-memory dictionaries, then answers balance, transaction and invoice
 * queries from those caches and posts balanced transactions. Initialize creates the database
 * helper and calls Refresh, which must succeed before any lookup, because FindAccount,
 * AddTransaction and invoice building all read the dictionaries it fills. The public query and
 * posting methods note whether the connection was already open and close it in finally only when
 * they opened it, so a caller's open connection survives. LocalGetInvoice turns one invoice row
 * into a full invoice: header, notes-based references, per-line net, discount and tax values, a
 * per-rate tax summary, payment status from the posting lot, culture and expanded template texts.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Interfaces;
using eInvoice.Abstractions.Utilities;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using eInvoice.Connector.GnuCash.DataAccess.Readers;
using eInvoice.Connector.GnuCash.DatabaseHelper;
using eInvoice.Connector.GnuCash.Interfaces;
using eInvoice.Connector.GnuCash.Utilities;
using eInvoice.Core;
using log4net;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace eInvoice.Connector.GnuCash;

/// <summary>
/// Holds one database helper plus the caches read from it. Dispose closes the helper's connection
/// under the same lock the other connection-handling members use.
/// </summary>
public class GnuCashHelper : IDisposable
{
    /// <summary>
    /// Static, so every instance writes to the same named logger; the logger is also passed to the
    /// country, invoice type and tax data helpers in Initialize.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger("GnuCash");

    /// <summary>
    /// Created in Initialize from TaxData.json and consulted only for invoice lines without tax, to
    /// find a tax category description for the invoice's culture.
    /// </summary>
    private TaxDataHelper _taxDataContainer;
    private static Dictionary<string, string> _currencyToSymbol = [];
    /// <summary>
    /// Static but assigned in the constructor, so constructing another instance replaces the alias
    /// table for every instance. A null argument becomes an empty dictionary, so lookups never see
    /// a null table.
    /// </summary>
    private static IReadOnlyDictionary<string, string>? _aliasTable;
    private readonly IConfiguration _config;
    /// <summary>
    /// Never null after the constructor: a missing configuration section is replaced by defaults,
    /// and a missing NotesDelimiter is set to ":=".
    /// </summary>
    private AppSettingsData _appSettingsData;
    /// <summary>
    /// Key looked up in the invoice notes and in the buyer notes by DetermineCulture.
    /// </summary>
    private const string CultureInfoName = "Culture";

    /// <summary>
    /// Slot names read by ReadCompanyData. The Business keys match the "options/Business%" LIKE
    /// pattern and the tax number key matches the "options/Tax%" pattern, so each key is found in
    /// the dictionary of its own pattern.
    /// </summary>
    private const string CompanyNameKey = "options/Business/Company Name";
    private const string CompanyAddressKey = "options/Business/Company Address";
    private const string CompanyContactPersonKey = "options/Business/Company Contact Person";
    private const string CompanyEmailKey = "options/Business/Company Email Address";
    private const string CompanyFaxKey = "options/Business/Company Fax Number";
    private const string CompanyIDKey = "options/Business/Company ID";
    private const string CompanyPhoneKey = "options/Business/Company Phone Number";
    private const string CompanyUrlKey = "options/Business/Company Website URL";
    private const string CompanyTaxNumberKey = "options/Tax/Tax Number";

    /// <summary>
    /// Rebuilt by ReadCompanyData on each Refresh and assigned by reference to every invoice that
    /// LocalGetInvoice builds, so all invoices share one seller object.
    /// </summary>
    private SellerData _seller;

    /// <summary>
    /// Stored by Initialize and handed to the database factory; GetAndCheckConnectionString wraps
    /// it as the Data Source of a connection string.
    /// </summary>
    private string _connectString;

    public string ConnectString { get { return _connectString; } }
    /// <summary>
    /// Both pass-through properties return null until Initialize has created the helper.
    /// </summary>
    public string? Title { get { return _dbHelper?.Title; } }
    public string? DatabaseOrConnectString { get { return _dbHelper?.DatabaseOrFileName; } }

    protected IDatabaseHelper? _dbHelper; // do not set direcly - use lock
    /// <summary>
    /// Builds a new list from the commodity keys on each call; it is empty until Refresh has read
    /// the commodities, and these keys are the currency codes AddTransaction accepts.
    /// </summary>
    public List<string> Currencies { get { return _commodities.Keys.ToList(); } }

    /// <summary>
    /// Requires Initialize to have set _dbHelper; the lock keeps the answer consistent with a
    /// concurrent open or close.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            lock (_dbHelperLock)
            {
                return _dbHelper.IsOpen;
            }
        }
    }

    /// <summary>
    /// Reports a lock when the gnclock table has at least one row. Any failure, including a failed
    /// open, a failed query or an unexpected scalar type, is caught and also reported as locked.
    /// </summary>
    public bool IsLocked
    {
        get
        {
            lock (_dbHelperLock)
            {
                // A connection is closed in finally only if this check opened it, so a caller's
                // open connection survives.
                var dbWasOpen = _dbHelper.IsOpen;
                try
                {
                    if (!_dbHelper.OpenConnection(out Exception ex))
                    {
                        // Rethrowing sends the open failure into the catch below, which turns it
                        // into a locked result.
                        throw ex;
                    }
                    using (var cmd = _dbHelper.CreateCommand("SELECT count(*) FROM gnclock"))
                    {
                        // The cast expects count(*) to come back as a long; any other boxed type
                        // fails the cast and lands in the catch, giving true.
                        var countRecords = (long)cmd.ExecuteScalar();
                        return countRecords > 0;
                    }
                }
                catch (Exception)
                {
                    return true;
                }
                finally
                {
                    if (dbWasOpen == false)
                    {
                        _dbHelper.CloseConnection();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a connection string with pooling turned off and the access mode chosen by the flag;
    /// with the default false the mode is ReadWrite, with true it is ReadOnly. The stored connect
    /// string is placed between single quotes as the data source.
    /// </summary>
    private string GetAndCheckConnectionString(bool readOnly = false)
    {
        if (readOnly == false)
        {
            return $"Data Source='{_connectString}';Mode=ReadWrite;Pooling=false";
        }
        return $"Data Source='{_connectString}';Mode=ReadOnly;Pooling=false";
    }

    /// <summary>
    /// Returns false without opening when Initialize has not created a helper, and true without
    /// reopening when the connection is already open. On a failed open the exception is dropped and
    /// the connection is closed, so the helper is left in a closed state.
    /// </summary>
    public bool OpenConnection()
    {
        lock (_dbHelperLock)
        {
            if (_dbHelper == null)
            {
                return false;
            }
            if (_dbHelper.IsOpen)
            {
                return true;
            }
            if (!_dbHelper.OpenConnection(out Exception ex))
            {
                _dbHelper.CloseConnection();
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Does nothing when no helper exists yet; otherwise closes under the lock so it cannot
    /// interleave with a method that is using the connection.
    /// </summary>
    public void CloseConnection()
    {
        lock (_dbHelperLock)
        {
            _dbHelper?.CloseConnection();
        }
    }

    /// <summary>
    /// Both readers return a pair of dictionaries that Refresh stores as the name-keyed and
    /// guid-keyed caches below.
    /// </summary>
    private AccountReader _accountReader = new();
    private CommodityReader _commodityReader = new();
    /// <summary>
    /// Accounts are looked up by name in FindAccount, NodeBalance and GetTransactions, and by guid
    /// when tax table entries and lot splits are resolved.
    /// </summary>
    private Dictionary<string, AccountDef> _accountsDict = [], _accountsGuidDict = [];
    /// <summary>
    /// The first dictionary is looked up by currency code in AddTransaction; the second by
    /// commodity guid to turn a stored currency guid into its CurrencySymbol.
    /// </summary>
    private Dictionary<string, Commodities> _commodities = [], _commoditiesByGuid = [];
    /// <summary>
    /// These four caches are keyed by guid and filled by this class. They are never cleared, so
    /// each Refresh overwrites existing keys and adds new ones.
    /// </summary>
    private Dictionary<string, BillTerms> _billTerms = [];
    private Dictionary<string, CustomerData> _customers = [];
    private Dictionary<string, Job> _jobs = [];
    private Dictionary<string, TaxTable> _taxTables = [];
    /// <summary>
    /// Guards _dbHelper and the open or closed state of its connection across the members that take
    /// it.
    /// </summary>
    protected object _dbHelperLock = new object();
    /// <summary>
    /// Static, so the connection information or the first open failure is logged once per process,
    /// not once per instance.
    /// </summary>
    private static bool _connectionInfoPrinted = false;

    /// <summary>
    /// Reads settings only; no database work happens until Initialize is called.
    /// </summary>
    public GnuCashHelper(IConfiguration config, IReadOnlyDictionary<string, string>? aliasTable = null)
    {
        _config = config;
        _aliasTable = aliasTable ?? new Dictionary<string, string>();

        // The settings section is named after the executing assembly, and Get returns null when
        // that section is absent, which the next lines handle.
        var section = config.GetSection(Assembly.GetExecutingAssembly().GetName().Name);
        _appSettingsData = section.Get<AppSettingsData>();
        if (_appSettingsData == null)
        {
            _appSettingsData = new AppSettingsData();
            log.Warn($"AppSettingsData section is not configured. Using default settings.");
        }
        else
        {
            log.Info($"AppSettingsData section is configured. Using provided settings.");
        }
        // A fixed default is set here so every NotesParser built later receives a non-null
        // delimiter.
        if (_appSettingsData.NotesDelimiter == null)
        {
            _appSettingsData.NotesDelimiter = ":=";
            log.Warn($"NotesDelimiter is not configured. Using default delimiter: '{_appSettingsData.NotesDelimiter}'");
        }
        else
        {
            log.Info($"NotesDelimiter is configured. Using: '{_appSettingsData.NotesDelimiter}'");
        }
    }

    /// <summary>
    /// Creates the helper for the given database type, initializes the static country and invoice
    /// type helpers, loads the tax data file and then loads all caches through Refresh. Any
    /// exception, including one from the file load, is returned through ex with false. Calling it
    /// again replaces the helper and reloads the caches.
    /// </summary>
    public bool Initialize(DatabaseHelper.DatabaseTypes databaseType, string connectString, out Exception? ex)
    {
        ex = null;
        try
        {
            _connectString = connectString;
            lock (_dbHelperLock)
            {
                // Assigned under the lock because the other members read _dbHelper while holding
                // it.
                _dbHelper = eInvoice.Connector.GnuCash.DatabaseHelper.DatabaseFactory.CreateHelper(databaseType, _connectString);
            }
            CountryHelper.Initialize(log);
            InvoiceTypeHelper.Initialize(log);
            _taxDataContainer = new TaxDataHelper(log, "TaxData.json");

            // Refresh is called without keepOpen, so the connection is closed again once the
            // caches are loaded.
            if (Refresh(out ex) == false)
            {
                return false;
            }
        }
        catch (Exception iex)
        {
            ex = iex;
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fills _billTerms from every billterms row, keyed by guid. Errors raised while reading are
    /// wrapped with the table name and returned through except with false; an error while creating
    /// the command is not caught here and reaches Refresh's catch.
    /// </summary>
    private bool ReadBillTerms(IDatabaseHelper iDB, out Exception? except)
    {
        except = null;
        using (DbCommand cmd = iDB.CreateCommand("SELECT * FROM billterms"))
        {
            try
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var guid = ReadValue<string>(reader, "guid");
                        var billTerm = new BillTerms
                        {
                            Guid = guid,
                            DueDays = ReadValue<int>(reader, "duedays"),
                            Name = ReadValue<string>(reader, "name"),
                            Description = ReadValue<string>(reader, "description")
                        };
                        _billTerms[guid] = billTerm;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                except = CreateTableReadException("billterms", ex);
                return false;
            }
        }
    }

    /// <summary>
    /// Creates one TaxTable per row with an empty entry list, replacing any table object from an
    /// earlier Refresh. ReadTaxTablesEntries must run afterwards to fill the lists, and Refresh
    /// keeps that order.
    /// </summary>
    private bool ReadTaxTables(IDatabaseHelper iDB, out Exception? except)
    {
        except = null;
        using (DbCommand cmd = iDB.CreateCommand("SELECT * FROM taxtables"))
        {
            try
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var guid = ReadValue<string>(reader, "guid");
                        var name = ReadValue<string>(reader, "name");
                        var refcount = ReadValue<long>(reader, "refcount");
                        // The flag is stored as an integer; any non-zero value means invisible.
                        var invisible = ReadValue<long>(reader, "invisible") != 0;
                        var taxTable = new TaxTable
                        {
                            Guid = guid,
                            Name = name,
                            RefCount = refcount,
                            Invisible = invisible,
                            TableEntries = []
                        };
                        _taxTables[guid] = taxTable;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                except = CreateTableReadException("taxtables", ex);
                return false;
            }
        }
    }
    /// <summary>
    /// Attaches each taxtable_entries row to its table and account. Both must already be cached, so
    /// this runs after ReadTaxTables and after the accounts are read; an unknown guid throws
    /// KeyNotFoundException, which is reported as a taxtable_entries read error. Rows with a
    /// denominator of zero or less are skipped.
    /// </summary>
    private bool ReadTaxTablesEntries(IDatabaseHelper iDB, out Exception? except)
    {
        except = null;
        using (DbCommand cmd = iDB.CreateCommand("SELECT * FROM taxtable_entries"))
        {
            try
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var taxtable = ReadValue<string>(reader, "taxtable");
                        var account = ReadValue<string>(reader, "account");
                        var amount_num = ReadValue<long>(reader, "amount_num");
                        var amount_denom = ReadValue<long>(reader, "amount_denom");
                        var type = ReadValue<long>(reader, "type");
                        if (amount_denom > 0)
                        {
                            var table = _taxTables[taxtable];
                            var entry = new TaxTableEntry
                            {
                                TaxTableRef = table,
                                AccountRef = _accountsGuidDict[account],
                                Amount = (decimal)amount_num / amount_denom,
                                TaxType = (TaxTypes)type,
                            };
                            table.TableEntries.Add(entry);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                except = CreateTableReadException("taxtable_entries", ex);
                return false;
            }
        }
    }

    /// <summary>
    /// Returns slot values by slot name, filtered by object guid, by a name pattern or both. The
    /// name is matched with LIKE, so callers may pass % wildcards as ReadCompanyData does. When
    /// several rows share a name the last one read wins. It returns null with except set when no
    /// filter is given or the query fails.
    /// </summary>
    private Dictionary<string, object?>? ReadSlotData(IDatabaseHelper iDB, string? obj_guid, string? name, out Exception? except)
    {
        var result = new Dictionary<string, object?>();

        except = null;

        var hasObjGuid = !string.IsNullOrEmpty(obj_guid);
        var hasName = !string.IsNullOrEmpty(name);

        // At least one filter is required so the query never reads the whole slots table.
        if (!hasObjGuid && !hasName)
        {
            except = new ArgumentException("obj_guid or name must be provided");
            return null;
        }

        try
        {
            string sql = "SELECT name,slot_type,int64_val,double_val,string_val,timespec_val,guid_val from slots WHERE ";
            // With both filters the clause becomes "obj_guid = @obj_guid AND name like @name";
            // with one filter only that condition is used.
            if (hasObjGuid) sql += "obj_guid = @obj_guid ";
            if (hasName)
            {
                if (hasObjGuid) sql += "AND ";
                sql += "name like @name";
            }
            using (DbCommand cmd = iDB.CreateCommand(sql))
            {
                if (hasObjGuid) iDB.AddWithValue(cmd, "@obj_guid", obj_guid);
                if (hasName) iDB.AddWithValue(cmd, "@name", name);

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var n = this.ReadValue<string>(reader, "name");
                        var slot_type = this.ReadValue<int>(reader, "slot_type");
                        // The slot type selects the value column: 1 reads int64_val, 2 double_val,
                        // 4 string_val, 5 guid_val and 6 timespec_val. Rows of any other type are
                        // skipped and do not appear in the result.
                        switch (slot_type)
                        {
                            case 1: result[n] = this.ReadValue<long>(reader, "int64_val"); break;
                            case 2: result[n] = this.ReadValue<double>(reader, "double_val"); break;
                            case 4: result[n] = this.ReadValue<string>(reader, "string_val"); break;
                            case 5: result[n] = this.ReadValue<string>(reader, "guid_val"); break;
                            case 6: result[n] = this.ReadValue<DateTime?>(reader, "timespec_val"); break; // Timestamp   interpreted as DateTime in 'timespec_val'
                        }
                    }
                }
            }
            return result;
        }
        catch (Exception ex)
        {
            except = CreateTableReadException("slots", ex);
            return null;
        }
    }

    /// <summary>
    /// Builds _seller from the business and tax option slots plus the configured bank account,
    /// trading name and legal information. Missing slots become empty strings, so a database
    /// without company options still yields a seller with empty fields.
    /// </summary>
    private bool ReadCompanyData(IDatabaseHelper iDB, out Exception? except)
    {
        except = null;

        var compDic = ReadSlotData(iDB, null, "options/Business%", out except);
        var taxDic = ReadSlotData(iDB, null, "options/Tax%", out except);
        if (except != null)
        {
            return false;
        }

        try
        {
            object o;
            // Each value is cast to string; a slot of another type throws InvalidCastException,
            // which the catch reports as a company read error.
            var comp = compDic.TryGetValue(CompanyNameKey, out o) ? (string)o : string.Empty;
            var contact = compDic.TryGetValue(CompanyContactPersonKey, out o) ? (string)o : string.Empty;
            var email = compDic.TryGetValue(CompanyEmailKey, out o) ? (string)o : string.Empty;
            var fax = compDic.TryGetValue(CompanyFaxKey, out o) ? (string)o : string.Empty;
            var phone = compDic.TryGetValue(CompanyPhoneKey, out o) ? (string)o : string.Empty;
            var url = compDic.TryGetValue(CompanyUrlKey, out o) ? (string)o : string.Empty;
            var vat = compDic.TryGetValue(CompanyIDKey, out o) ? (string)o : string.Empty;
            var tax = taxDic.TryGetValue(CompanyTaxNumberKey, out o) ? (string)o : string.Empty;
            var addressLines = Array.Empty<string>();
            var addr = compDic.TryGetValue(CompanyAddressKey, out o) ? (string)o : string.Empty;
            if (!string.IsNullOrEmpty(addr))
            {
                // All three line break styles are accepted and empty lines are kept, so
                // "A\r\n\r\nB" gives the three lines "A", "" and "B".
                addressLines = addr.Split(["\r\n", "\r", "\n"], StringSplitOptions.None);
            }
            var tradingName = _appSettingsData.SellerTradingName;
            var legalInfo = _appSettingsData.SellerLegalInformation;

            _seller = new SellerData();
            _seller.Company = new CompanyData
            {
                Name = comp,
                Vat = vat,
                TaxRegistration = tax,
                Url = url
            };
            _seller.Address = new AddressData(contact, addressLines, phone, email, fax);
            AddressParser.Parse(_seller.Address, _appSettingsData.DefaultCountry);

            // The configured trading name and legal information are applied only when set;
            // otherwise these properties keep the values CompanyData gives them.
            if (!string.IsNullOrEmpty(tradingName))
            {
                _seller.Company.TradingName = tradingName;
            }
            if (!string.IsNullOrEmpty(legalInfo))
            {
                _seller.Company.LegalInformation = legalInfo;
            }

            // The bank account comes only from the settings, never from the database.
            _seller.Account = new()
            {
                Bank = _appSettingsData.AccountBank,
                BIC = _appSettingsData.AccountBIC,
                IBAN = _appSettingsData.AccountIBAN,
                Owner = _appSettingsData.AccountOwner,
                Type = _appSettingsData.AccountType
            };

            return true;
        }
        catch (Exception ex)
        {
            except = CreateTableReadException("company", ex);
            return false;
        }
    }

    /// <summary>
    /// Reloads every cache under the lock. The order matters: accounts and commodities come first
    /// because tax entries and invoices resolve guids against them, bill terms before customers so
    /// customer terms can be resolved, and tax tables before their entries. The first failing step
    /// stops the refresh with false. Unless keepOpen is true the connection is closed in finally,
    /// even when it was already open before the call.
    /// </summary>
    public bool Refresh(out Exception? except, bool keepOpen = false)
    {
        except = null;
        lock (_dbHelperLock)
        {
            try
            {
                // When the connection is already open, OpenConnection is not called and except
                // stays null.
                bool openSuccess = _dbHelper.IsOpen || _dbHelper.OpenConnection(out except);
                if (false == _connectionInfoPrinted)
                {
                    if (openSuccess)
                    {
                        log?.Info(_dbHelper.ConnectionInformation);
                    }
                    else
                    {
                        log?.Error($"Failed to open connection: {except?.Message}");
                    }
                    _connectionInfoPrinted = true;
                }
                if (!openSuccess)
                {
                    log?.Error($"Failed to open connection: {except?.Message}");
                    return false;
                }
                (_accountsDict, _accountsGuidDict) = _accountReader.Read(_dbHelper, ReadValueWrapper);
                (_commodities, _commoditiesByGuid) = _commodityReader.Read(_dbHelper, ReadValueWrapper);

                // Each reader reports failure through except, so except is checked after each call
                // and the first error ends the refresh.
                ReadBillTerms(_dbHelper, out except);
                if (except != null) return false;
                if (!RefreshCustomerAndJobs(_dbHelper, out except)) return false;
                ReadTaxTables(_dbHelper, out except);
                if (except != null) return false;
                ReadTaxTablesEntries(_dbHelper, out except);
                if (except != null) return false;

                ReadCompanyData(_dbHelper, out except);
                if (except != null) return false;

                return true;
            }
            catch (Exception ex)
            {
                except = ex;
                return false;
            }
            finally
            {
                if (!keepOpen)
                {
                    _dbHelper.CloseConnection();
                }
            }
        }
    }
    /// <summary>
    /// Passed to the readers so they see null instead of DBNull for empty columns.
    /// </summary>
    private object? ReadValueWrapper(DbDataReader reader, string column)
    {
        return reader[column] is DBNull ? null : reader[column];
    }

    /// <summary>
    /// Closes the connection under the lock. The helper is kept, so a later OpenConnection could
    /// use it again.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (_dbHelperLock)
            {
                _dbHelper?.CloseConnection();
            }
        }
    }

    /// <summary>
    /// Without regex the name must match a dictionary key exactly. With regex the pattern is
    /// matched case-insensitively against the keys and the first match in enumeration order wins;
    /// for example "bank" matches any name containing "Bank". A new compiled Regex is created on
    /// each call.
    /// </summary>
    public AccountDef? FindAccount(string name, bool regexSearch = false)
    {
        if (regexSearch == false)
        {
            if (_accountsDict.TryGetValue(name, out AccountDef? acc))
            {
                return acc;
            }
        }
        else
        {
            var regex = new Regex(name, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            foreach (var pair in _accountsDict)
            {
                if (regex.IsMatch(pair.Key))
                {
                    return pair.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Scans all accounts for a Code equal to the number's decimal text, so 1200 matches the code
    /// "1200" but 120 never matches a code written "0120".
    /// </summary>
    public AccountDef? FindAccount(int ktoNr)
    {
        string zielCode = ktoNr.ToString();
        foreach (var pair in _accountsDict)
        {
            if (pair.Value.Code == zielCode)
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list, so changes to it do not affect the cache.
    /// </summary>
    public List<AccountDef> AllAcounts()
    {
        return new List<AccountDef>(_accountsDict.Values);
    }


    /// <summary>
    /// Sums the quantity fractions of the account's splits whose transaction post date lies between
    /// the two bounds, optionally keeping only positive or only negative amounts. With splits of
    /// 5000/100 and -2000/100 the result is 30 with both signs, 50 with positives only and -20 with
    /// negatives only. Unknown accounts or unparsable dates return null with an error text; query
    /// exceptions are not caught.
    /// </summary>
    public decimal? NodeBalance(string accountName, string startDay, string endDay, out string? error, bool includePositivValues = true, bool includeNegativValues = true)
    {
        error = null;
        if (!_accountsDict.TryGetValue(accountName, out AccountDef acc))
        {
            error = "Unknown account with name '" + accountName + "'";
            return null;
        }
        // The lower bound is the first result of parsing startDay and the upper bound the second
        // result of parsing endDay.
        if (!DateTimeHelper.ParseDateReturnLocalTime(startDay, out var datemin, out _, out error))
        {
            return null;
        }
        if (!DateTimeHelper.ParseDateReturnLocalTime(endDay, out _, out var datemax, out error))
        {
            return null;
        }
        // Post dates are written in UTC (see ConvertToGnuCashDate), so both local bounds are
        // converted before they are compared.
        DateTime datemaxUtc = datemax.ToUniversalTime();
        DateTime dateminUtc = datemin.ToUniversalTime();

        string accountSql = "SELECT quantity_num, quantity_denom FROM splits inner join transactions as trans on splits.tx_guid=trans.guid WHERE trans.post_date >= @datemin and trans.post_date <= @datemax and account_guid = @guid";
        var dbWasOpen = _dbHelper.IsOpen;
        if (!_dbHelper.OpenConnection(out Exception? ex))
        {
            return null;
        }
        try
        {
            using (DbCommand cmd = _dbHelper.CreateCommand(accountSql))
            {
                _dbHelper.AddWithValue(cmd, "guid", acc.Guid);
                _dbHelper.AddWithValue(cmd, "datemin", dateminUtc);
                _dbHelper.AddWithValue(cmd, "datemax", datemaxUtc);
                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    decimal saldo = 0.0M;
                    while (rd.Read())
                    {
                        long quantity_num = (long)rd["quantity_num"];
                        long quantity_denom = (long)rd["quantity_denom"];
                        // A zero quantity matches neither condition and is never added.
                        if ((includePositivValues && quantity_num > 0) || (includeNegativValues && quantity_num < 0))
                        {
                            saldo += (decimal)quantity_num / quantity_denom;
                        }
                    }
                    return saldo;
                }
            }
        }
        finally
        {
            if (dbWasOpen == false)
            {
                _dbHelper.CloseConnection();
            }
        }
    }

    /// <summary>
    /// Returns one TransactionSplit per split row of the account within the date range, each with
    /// its own new Transaction object, so two splits of one transaction on this account give two
    /// separate Transaction objects. Errors work as in NodeBalance.
    /// </summary>
    public List<TransactionSplit>? GetTransactions(string accountName, string startDay, string endDay, out string? error)
    {
        var transactions = new List<TransactionSplit>();
        error = null;
        if (!_accountsDict.TryGetValue(accountName, out AccountDef acc))
        {
            error = "Unknown account with name '" + accountName + "'";
            return null;
        }
        if (!DateTimeHelper.ParseDateReturnLocalTime(startDay, out var datemin, out _, out error))
        {
            return null;
        }
        if (!DateTimeHelper.ParseDateReturnLocalTime(endDay, out _, out var datemax, out error))
        {
            return null;
        }
        var datemaxUtc = datemax.ToUniversalTime();
        var dateminUtc = datemin.ToUniversalTime();
        var accountSql = string.Concat([
                "SELECT splits.*,trx.*,",
                            "splits.guid as sguid,",
                            "trx.guid as tguid ",
                            "FROM splits ",
                            "inner join transactions as trx on splits.tx_guid=trx.guid ",
                            "WHERE trx.post_date >= @datemin ",
                            "and trx.post_date <= @datemax ",
                            "and splits.account_guid = @guid"
            ]);
        var dbWasOpen = _dbHelper.IsOpen;
        if (!_dbHelper.OpenConnection(out Exception? ex))
        {
            return null;
        }
        try
        {
            using (DbCommand cmd = _dbHelper.CreateCommand(accountSql))
            {
                _dbHelper.AddWithValue(cmd, "guid", acc.Guid);
                _dbHelper.AddWithValue(cmd, "datemin", dateminUtc);
                _dbHelper.AddWithValue(cmd, "datemax", datemaxUtc);
                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        Transaction trx = new();
                        TransactionSplit splt = new();

                        var currency_guid = (string)rd["currency_guid"];
                        // The transaction's currency guid must be in the commodity cache;
                        // otherwise KeyNotFoundException leaves the method after the connection is
                        // closed in finally.
                        trx.Currency = _commoditiesByGuid[currency_guid].CurrencySymbol;
                        // SQLite stores post dates as UTC text, shown in local time; the servers give a
                        // DateTime.
                        trx.Date = ReadValue<DateTime>(rd, "post_date");
                        // These direct casts need non-null columns; a DBNull value throws
                        // InvalidCastException.
                        trx.Description = (string)rd["description"];
                        trx.Guid = (string)rd["tguid"];
                        trx.Reference = (string)rd["num"];
                        splt.AccountName = acc.Name;
                        splt.Memo = (string)rd["memo"];
                        splt.Action = (string)rd["action"];
                        splt.Guid = (string)rd["sguid"];
                        long quantity_num = (long)rd["quantity_num"];
                        long quantity_denom = (long)rd["quantity_denom"];
                        // The split value is taken from the quantity columns, not from the value
                        // columns.
                        splt.Value = (decimal)quantity_num / quantity_denom;
                        splt.AccountRef = acc;
                        splt.TransactionRef = trx;
                        transactions.Add(splt);
                    }
                    return transactions;
                }
            }
        }
        finally
        {
            if (dbWasOpen == false)
            {
                _dbHelper.CloseConnection();
            }
        }
    }

    /// <summary>
    /// Reads all splits of a posting lot and returns their positive total in posSum and their
    /// negative total in negSum; for splits of 119.00 and -50.00 it returns 119 and -50. An empty
    /// lot guid returns an empty list without a query. It expects to run inside a caller that owns
    /// the connection, as GetInvoiceOverviews and LocalGetInvoice do.
    /// </summary>
    internal List<TransactionSplit>? GetTransactionsByLot(string lotGuid, out decimal posSum, out decimal negSum, out string? error)
    {
        var transactions = new List<TransactionSplit>();
        error = null;
        posSum = 0;
        negSum = 0;
        if (string.IsNullOrEmpty(lotGuid))
        {
            return transactions; // Kein error, einfach leer
        }
        string lotSql = "SELECT * FROM splits WHERE lot_guid = @lotguid";
        if (!_dbHelper.OpenConnection(out Exception? ex))
        {
            return null;
        }
        using (DbCommand cmd = _dbHelper.CreateCommand(lotSql))
        {
            _dbHelper.AddWithValue(cmd, "lotguid", lotGuid);

            using (DbDataReader rd = cmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    // The Transaction is an empty placeholder; only the split fields are filled
                    // from this query.
                    Transaction trx = new();
                    TransactionSplit splt = new();

                    splt.Memo = (string)rd["memo"];
                    splt.Action = (string)rd["action"];
                    splt.Guid = (string)rd["guid"];
                    long num = (long)rd["quantity_num"];
                    long denom = (long)rd["quantity_denom"];
                    splt.Value = (decimal)num / denom;
                    string account_guid = (string)rd["account_guid"];
                    // A split whose account is not cached ends the read with null and an error
                    // text.
                    if (!_accountsGuidDict.TryGetValue(account_guid, out AccountDef acc))
                    {
                        error = "Unknown account with guid '" + account_guid + "'";
                        return null;
                    }
                    splt.AccountRef = acc;
                    splt.TransactionRef = trx;

                    transactions.Add(splt);

                    // A zero value goes to the else branch but adds nothing.
                    if (splt.Value > 0) posSum += splt.Value; else negSum += splt.Value;
                }

                return transactions;
            }
        }
    }

    /// <summary>
    /// Posts a two-split transaction in EUR; the two values must cancel, for example 100 and -100.
    /// </summary>
    public bool AddTransaction(DateTime date, string description, string account1, decimal value1, string account2, decimal value2, out string error)
    {
        var trx = new Transaction
        {
            Currency = "EUR",
            Date = date,
            Description = description
        };
        var splits = new[]{
            new TransactionSplit { AccountName = account1, Value = value1 },
            new TransactionSplit { AccountName = account2, Value = value2 }
        };
        return AddTransaction(trx, splits, out error);
    }


    /// <summary>
    /// Validates everything before writing: a default date of now, a default currency of EUR, each
    /// split account resolved by exact name, and split values that sum to zero. It then inserts the
    /// transaction row, a date-posted slot and one row per split inside one database transaction.
    /// The splits are enumerated twice, so the sequence must yield the same objects both times or
    /// the guids and accounts set in the first loop are lost.
    /// </summary>
    public bool AddTransaction(Transaction trx, IEnumerable<TransactionSplit> splits, out string error)
    {
        var dbWasOpen = _dbHelper.IsOpen;
        try
        {
            decimal sum = 0;
            error = null;
            // Zero ticks is the default DateTime, so an unset date is replaced by the current
            // time.
            if (trx.Date.Ticks == 0)
            {
                trx.Date = DateTime.Now;
            }
            // The transaction row gets the post date as UTC text, while the slot gets the local
            // calendar day as yyyyMMdd. At UTC+1, 00:30 local becomes 23:30 of the previous day in
            // post_date while the slot keeps the local day.
            var post_date = ConvertToGnuCashDate(trx.Date);
            var post_date_int = trx.Date.ToString("yyyyMMdd");
            var enter_date = ConvertToGnuCashDate(DateTime.Now);
            if (string.IsNullOrEmpty(trx.Currency))
            {
                trx.Currency = "EUR";
            }
            if (!_commodities.TryGetValue(trx.Currency, out Commodities cur))
            {
                error = "Unknown currency in transaction: " + trx.Currency;
                return false;
            }
            foreach (var split in splits)
            {
                var account = FindAccount(split.AccountName);
                if (account == null)
                {
                    error = "Unknown account with name: " + split.AccountName;
                    return false;
                }
                split.AccountRef = account;
                split.Guid = CreateGuid();
                split.TransactionRef = trx;
                sum += split.Value;
            }
            // The check is exact: values of 100.00 and -99.99 are rejected with a sum of 0.01.
            if (sum != 0.0M)
            {
                error = $"Sum of splits must be 0.0! Here: {sum}";
                return false;
            }
            // Guids are assigned only after validation, so a rejected call leaves trx.Guid
            // unchanged.
            trx.Guid = CreateGuid();

            var sql1 = "INSERT INTO transactions (guid,currency_guid,num,post_date,enter_date,description) VALUES (@guid, @currency_guid, @num, @post_date, @enter_date, @description);";
            if (!_dbHelper.OpenConnection(out Exception? ex))
            {
                error = ex.Message;
                return false;
            }
            // All rows are written in one database transaction, which is rolled back when it is
            // disposed without a commit, so a failed insert leaves no unbalanced booking.
            using var dbTransaction = _dbHelper.Connection!.BeginTransaction();
            using (DbCommand cmd = _dbHelper.CreateCommand(sql1))
            {
                cmd.Transaction = dbTransaction;
                _dbHelper.AddWithValue(cmd, "guid", trx.Guid);
                _dbHelper.AddWithValue(cmd, "currency_guid", cur.Guid);
                _dbHelper.AddWithValue(cmd, "num", trx.Reference ?? string.Empty);
                _dbHelper.AddWithValue(cmd, "post_date", post_date);
                _dbHelper.AddWithValue(cmd, "enter_date", enter_date);
                _dbHelper.AddWithValue(cmd, "description", trx.Description ?? string.Empty);
                cmd.ExecuteNonQuery();
            }

            // The other columns of this slot row are written as fixed constants; only the
            // transaction guid and the yyyyMMdd day vary.
            sql1 = "INSERT INTO slots (obj_guid,name,slot_type,int64_val,timespec_val,numeric_val_num,numeric_val_denom, gdate_val) VALUES (@obj_guid, 'date-posted',10,0,'1970-01-01 00:00:00',0,1,@date);";
            using (DbCommand cmd = _dbHelper.CreateCommand(sql1))
            {
                cmd.Transaction = dbTransaction;
                _dbHelper.AddWithValue(cmd, "obj_guid", trx.Guid);
                _dbHelper.AddWithValue(cmd, "date", post_date_int);
                cmd.ExecuteNonQuery();
            }

            foreach (var split in splits)
            {
                // Value and quantity receive the same numbers. The amount is scaled by the
                // currency fraction: 12.34 with a fraction of 100 is written as 1234 over 100.
                sql1 = "INSERT INTO splits ( guid, tx_guid, account_guid, memo, action,reconcile_state,reconcile_date,        value_num, value_denom,quantity_num,quantity_denom)               VALUES (@guid,@tx_guid,@account_guid,@memo,@action,'n'            ,'1970-01-01 00:00:00',@value_num,@value_denom,@value_num,@value_denom);";
                using (DbCommand cmd = _dbHelper.CreateCommand(sql1))
                {
                    cmd.Transaction = dbTransaction;
                    _dbHelper.AddWithValue(cmd, "guid", split.Guid);
                    _dbHelper.AddWithValue(cmd, "tx_guid", trx.Guid);
                    _dbHelper.AddWithValue(cmd, "account_guid", split.AccountRef.Guid);
                    _dbHelper.AddWithValue(cmd, "memo", split.Memo ?? string.Empty);
                    _dbHelper.AddWithValue(cmd, "action", split.Action ?? string.Empty);
                    _dbHelper.AddWithValue(cmd, "value_num", split.Value * cur.Fraction);
                    _dbHelper.AddWithValue(cmd, "value_denom", cur.Fraction);
                    cmd.ExecuteNonQuery();
                }
            }
            // Commit happens only after every insert succeeded; an exception skips it and the
            // using disposal rolls the work back.
            dbTransaction.Commit();
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
        finally
        {
            if (dbWasOpen == false)
            {
                _dbHelper.CloseConnection();
            }
        }
        return true;
    }
    /// <summary>
    /// Exposes the cached customers directly, so the sequence follows the dictionary a later
    /// Refresh updates.
    /// </summary>
    public IEnumerable<CustomerData> Customers { get { return _customers.Values; } }


    /// <summary>
    /// An owner guid names either a customer or a job; a job is resolved to its customer, and null
    /// is returned when neither is known or the job has no customer.
    /// </summary>
    private CustomerData? GetCustomerByGuidOrJob(string guid)
    {
        if (_customers.TryGetValue(guid, out CustomerData? customer))
        {
            return customer;
        }

        return (GetCustomerFromJob(guid));
    }

    private CustomerData? GetCustomerFromJob(string jobGuid)
    {
        if (_jobs.TryGetValue(jobGuid, out Job? job))
        {
            if (job.Customer != null)
            {
                return job.Customer;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads customers first and then jobs, because each job resolves its owner through _customers
    /// and _jobs. A job owned by another job finds its customer only if that job was cached before.
    /// Each table's read errors are wrapped with the table name and returned through except.
    /// </summary>
    private bool RefreshCustomerAndJobs(IDatabaseHelper dbHelper, out Exception except)
    {
        var customerSql = "SELECT * FROM customers";
        var jobSql = "SELECT * FROM jobs";
        except = null;

        using (DbCommand cmd = dbHelper.CreateCommand(customerSql))
        {
            try
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var guid = this.ReadValue<string>(reader, "guid");
                        var name = this.ReadValue<string>(reader, "name");
                        var terms = this.ReadValue<string>(reader, "terms");
                        var id = this.ReadValue<string>(reader, "id");
                        var notes = this.ReadValue<string>(reader, "notes");

                        var addr_name = this.ReadValue<string>(reader, "addr_name");
                        var addr_addr1 = this.ReadValue<string>(reader, "addr_addr1");
                        var addr_addr2 = this.ReadValue<string>(reader, "addr_addr2");
                        var addr_addr3 = this.ReadValue<string>(reader, "addr_addr3");
                        var addr_addr4 = this.ReadValue<string>(reader, "addr_addr4");
                        var addr_phone = this.ReadValue<string>(reader, "addr_phone");
                        var addr_email = this.ReadValue<string>(reader, "addr_email");
                        var addr_fax = this.ReadValue<string>(reader, "addr_fax");

                        var shipaddr_name = this.ReadValue<string>(reader, "shipaddr_name");
                        var shipaddr_addr1 = this.ReadValue<string>(reader, "shipaddr_addr1");
                        var shipaddr_addr2 = this.ReadValue<string>(reader, "shipaddr_addr2");
                        var shipaddr_addr3 = this.ReadValue<string>(reader, "shipaddr_addr3");
                        var shipaddr_addr4 = this.ReadValue<string>(reader, "shipaddr_addr4");
                        var shipaddr_phone = this.ReadValue<string>(reader, "shipaddr_phone");
                        var shipaddr_email = this.ReadValue<string>(reader, "shipaddr_email");
                        var shipaddr_fax = this.ReadValue<string>(reader, "shipaddr_fax");

                        var customer = new CustomerData
                        {
                            Guid = guid,
                            Id = id
                        };
                        customer.Company = new CompanyData() { Name = name };
                        // The four address columns are passed as lines even when some are null,
                        // since ReadValue returns null for empty columns.
                        customer.Address = new AddressData(addr_name, [addr_addr1, addr_addr2, addr_addr3, addr_addr4], addr_phone, addr_email, addr_fax);
                        AddressParser.Parse(customer.Address, _appSettingsData.DefaultCountry);
                        customer.ShipAddress = new AddressData(shipaddr_name, [shipaddr_addr1, shipaddr_addr2, shipaddr_addr3, shipaddr_addr4], shipaddr_phone, shipaddr_email, shipaddr_fax);
                        AddressParser.Parse(customer.ShipAddress, _appSettingsData.DefaultCountry);
                        customer.Notes = new NotesParser(notes, _appSettingsData.NotesDelimiter, null);

                        // Terms are resolved from _billTerms, which Refresh fills before this
                        // method runs; an unknown or empty terms guid gives null.
                        customer.Terms = (!string.IsNullOrEmpty(terms) && _billTerms.TryGetValue(terms, out var t)) ? t : null;

                        // set via notes - just for laguage localized "tax numbers"
                        customer.Company.Vat = customer.Notes.Dict.FindUsingAlias(_aliasTable, "vat");
                        // These values exist only in the customer notes and are found through the
                        // alias table, so a note key in another language can map to the same
                        // field.
                        customer.Company.Tin = customer.Notes.Dict.FindUsingAlias(_aliasTable, "tin");
                        customer.Company.TradingName = customer.Notes.Dict.FindUsingAlias(_aliasTable, "tradingname");
                        _customers[guid] = customer;
                    }
                }
            }
            catch (Exception ex)
            {
                except = CreateTableReadException("customers", ex);
                return false;
            }
        }

        using (DbCommand cmd = dbHelper.CreateCommand(jobSql))
        {
            try
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var guid = this.ReadValue<string>(reader, "guid");
                        var id = this.ReadValue<string>(reader, "id");
                        var name = this.ReadValue<string>(reader, "name");
                        var reference = this.ReadValue<string>(reader, "reference");
                        var owner_type = this.ReadValue<int?>(reader, "owner_type");
                        var owner_guid = this.ReadValue<string>(reader, "owner_guid");

                        var job = new Job
                        {
                            Guid = guid,
                            Id = id,
                            Name = name,
                            Reference = reference,
                            OwnerType = owner_type,
                            Customer = GetCustomerByGuidOrJob(owner_guid)
                        };
                        _jobs[guid] = job;
                    }
                }
            }
            catch (Exception ex)
            {
                except = CreateTableReadException("jobs", ex);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lists every invoice by id descending, keeping only rows whose owner resolves to a customer.
    /// For invoices with a posting lot the totals come from the lot: splits of 119 and -50 give a
    /// Total of 119, Payed 50 and AmountToPay 69. Returns null when the connection cannot be
    /// opened; exceptions are not caught and propagate after the connection is closed.
    /// </summary>
    public List<InvoiceOverview> GetInvoiceOverviews()
    {
        List<InvoiceOverview> invoices = new();
        lock (_dbHelperLock)
        {
            var dbWasOpen = _dbHelper.IsOpen;
            try
            {
                if (dbWasOpen == false)
                {
                    if (!_dbHelper.OpenConnection(out Exception ex))
                    {
                        return null;
                    }
                }

                // All rows are collected first; the lot and slot queries run only after this
                // reader has been disposed.
                using (DbCommand cmd = _dbHelper.CreateCommand("SELECT * from invoices order by id desc"))
                {
                    using (DbDataReader rd = cmd.ExecuteReader())
                    {
                        while (rd.Read())
                        {
                            InvoiceOverview invoice = new();
                            ReadIntoInvoice(invoice, rd);
                            if (invoice.Buyer != null)
                            {
                                // A year of 1970 is treated as an unset date; ReadIntoInvoice
                                // already does this for the invoice date, and this line adds the
                                // opened date.
                                if (invoice.InvoiceDate != null && invoice.InvoiceDate.Value.Year == 1970) invoice.InvoiceDate = null;
                                if (invoice.DateOpened != null && invoice.DateOpened.Value.Year == 1970) invoice.DateOpened = null;
                                invoices.Add(invoice);
                            }
                        }
                    }
                }

                foreach (var invoice in invoices)
                {
                    if (string.IsNullOrEmpty(invoice.PostLotGuid))
                        continue;

                    // Transaktionen holen, posSum/negSum zurückbekommen
                    var transactions = GetTransactionsByLot(invoice.PostLotGuid, out decimal posSum, out decimal negSum, out var error);
                    if (transactions != null && transactions.Count > 0)
                    {
                        invoice.Total = posSum;
                        invoice.Payed = -negSum;
                        invoice.Booked = true;
                        // AmountToPay berechnen
                        invoice.AmountToPay = posSum + negSum;
                    }
                    // The due date is read from the posting transaction's slot; it is a timestamp
                    // slot, so the value is a DateTime.
                    if (ReadSlotData(_dbHelper, invoice.PostTxnGuid, "trans-date-due", out _).TryGetValue("trans-date-due", out var val))
                        invoice.DueDate = (DateTime)val!;
                }

                return invoices;
            }
            finally
            {
                if (dbWasOpen == false)
                {
                    _dbHelper.CloseConnection();
                }
            }
        }
    }

    /// <summary>
    /// Builds several invoices under one lock and one open connection. Ids with no invoice row are
    /// skipped, while invoices that failed part way are still returned with their error text.
    /// Returns null when the connection cannot be opened.
    /// </summary>
    public List<Invoice>? GetInvoices(IEnumerable<string> invoiceIds)
    {
        var result = new List<Invoice>();

        // Selbe Locking-Logik wie GetInvoice:
        lock (_dbHelperLock)
        {
            // Flag, ob das DB-Objekt schon offen war
            var dbWasOpen = _dbHelper.IsOpen;
            try
            {
                // Falls noch nicht offen, öffnen (wie in GetInvoice)
                if (dbWasOpen == false)
                {
                    if (!_dbHelper.OpenConnection(out Exception ex))
                    {
                        return null;
                    }
                }

                foreach (var invId in invoiceIds)
                {
                    var invoice = LocalGetInvoice(invId);
                    if (invoice != null)
                    {
                        result.Add(invoice);
                    }
                }

                return result;
            }
            finally
            {
                // Falls wir es geöffnet haben, schließen
                if (dbWasOpen == false)
                {
                    _dbHelper.CloseConnection();
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the connection cannot be opened or no invoice has this id; otherwise the
    /// invoice, whose Valid and ErrorMsg report problems found while building it.
    /// </summary>
    public Invoice? GetInvoice(string invoiceId)
    {
        lock (_dbHelperLock)
        {
            var dbWasOpen = _dbHelper.IsOpen;
            try
            {
                if (dbWasOpen == false)
                {
                    if (!_dbHelper.OpenConnection(out Exception ex))
                    {
                        return null;
                    }
                }
                return LocalGetInvoice(invoiceId);
            }
            finally
            {
                if (dbWasOpen == false)
                {
                    _dbHelper.CloseConnection();
                }
            }
        }
    }

    /// <summary>
    /// Copies the invoices row fields shared by overviews and full invoices and resolves the
    /// currency, buyer and, for owner type 3, the job. A currency guid missing from the cache
    /// throws KeyNotFoundException, and a null active column counts as inactive.
    /// </summary>
    private void ReadIntoInvoice(InvoiceBase invoice, DbDataReader rd)
    {
        var notes = this.ReadValue<string>(rd, "notes");
        var guid_customer_or_job = this.ReadValue<string>(rd, "owner_guid");
        invoice.Guid = this.ReadValue<string>(rd, "guid");
        invoice.PostLotGuid = this.ReadValue<string>(rd, "post_lot");
        invoice.PostTxnGuid = this.ReadValue<string>(rd, "post_txn");
        invoice.TermsGuid = this.ReadValue<string>(rd, "terms");
        invoice.InvoiceId = this.ReadValue<string>(rd, "id");
        invoice.InvoiceDate = this.ReadValue<DateTime?>(rd, "date_posted");
        invoice.DateOpened = this.ReadValue<DateTime?>(rd, "date_opened");
        invoice.Active = this.ReadValue<long?>(rd, "active").GetValueOrDefault() != 0;
        invoice.Currency = _commoditiesByGuid[this.ReadValue<string>(rd, "currency")].CurrencySymbol;
        invoice.Symbol = CurrencyHelper.GetCurrencySymbol(invoice.Currency);
        invoice.Notes = new NotesParser(notes, _appSettingsData.NotesDelimiter, null);
        // The owner guid may name a customer or a job, so the buyer is resolved through either.
        invoice.Buyer = GetCustomerByGuidOrJob(guid_customer_or_job);
        var owner_type = this.ReadValue<int?>(rd, "owner_type");
        if (owner_type == 3)
        {
            // is a job
            if (_jobs.TryGetValue(guid_customer_or_job, out Job job))
            {
                invoice.JobData = job;
            }
        }
        if (invoice.InvoiceDate != null && invoice.InvoiceDate.Value.Year == 1970) invoice.InvoiceDate = null;
    }

    /// <summary>
    /// Marks the invoice as a credit note when its credit-note slot holds 1. The slot value is cast
    /// to long, so a slot of another type throws InvalidCastException, which LocalGetInvoice turns
    /// into the invoice error. It returns true in every case that does not throw.
    /// </summary>
    private bool TryFillCreditNote(Invoice invoice, out string? msg)
    {
        msg = null;
        bool notSupplied = false;
        if (ReadSlotData(_dbHelper, invoice.Guid, "credit-note", out _).TryGetValue("credit-note", out var credit))
        {
            invoice.IsCreditNote = (long)credit == 1;
            if (notSupplied)
            {
                invoice.DueDate = null;
            }
        }
        return true;
    }

    /// <summary>
    /// Must run after TryFillCreditNote: credit notes get no due date, other invoices take it from
    /// the posting transaction's trans-date-due slot when present.
    /// </summary>
    private bool TryFillDueDate(Invoice invoice, out string? msg)
    {
        msg = null;
        if (invoice.IsCreditNote == true)
        {
            invoice.DueDate = null;
        }
        else
        {
            if (ReadSlotData(_dbHelper, invoice.PostTxnGuid, "trans-date-due", out _).TryGetValue("trans-date-due", out var due))
            {
                invoice.DueDate = (DateTime)due!;
            }
        }
        return true;
    }

    /// <summary>
    /// Looks up the configured delivery date key in the invoice notes and parses it exactly with
    /// the configured format in the invariant culture. A text in another format returns false with
    /// a message, which LocalGetInvoice keeps as the invoice error while it goes on building. A
    /// missing or blank entry leaves the delivery date unset and succeeds.
    /// </summary>
    private bool TryFillDeliveryDate(Invoice invoice, out string? msg)
    {
        msg = null;
        var text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.DeliveryDateNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            if (DateTime.TryParseExact(text, _appSettingsData.DeliveryDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime deliveryDate))
            {
                invoice.DeliveryDate = deliveryDate;
            }
            else
            {
                msg = $"Invalid delivery date format: {text}! Expecting format: {_appSettingsData.DeliveryDateFormat}. Check 'appsettings.json'";
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the bill terms description when it has one, otherwise the configured default. When the
    /// absolute amount to pay is within the configured ignore amount and a nothing-to-pay text is
    /// set, that text replaces the terms and the due date is cleared: with an ignore amount of
    /// 0.01, an AmountToPay of -0.01 qualifies. It must run after AmountToPay is computed.
    /// </summary>
    private bool TryFillPaymentTerms(Invoice invoice, out string? msg)
    {
        msg = null;
        invoice.TermsDescription = !string.IsNullOrEmpty(invoice.Terms?.Description) ? invoice.Terms.Description : _appSettingsData.PaymentTerms;
        if (invoice.AmountToPay.HasValue)
        {
            if (Math.Abs(invoice.AmountToPay.Value) <= _appSettingsData.PaymentTermsIgnoreAmount &&
                !string.IsNullOrEmpty(_appSettingsData.PaymentTermsNothingToPay))
            {
                invoice.TermsDescription = _appSettingsData.PaymentTermsNothingToPay;
                invoice.DueDate = null;
            }
        }
        UpdateLanguageTerms(invoice);
        return true;
    }

    /// <summary>
    /// Fills project, contract, order and buyer references from note keys named in the settings.
    /// Blank values are ignored except for the purchase order, where any value present, even an
    /// empty one, wins, and only a missing key falls back to the job's Id.
    /// </summary>
    private bool TryFillReferences(Invoice invoice, out string? msg)
    {
        msg = null;
        var text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.ProjectRefNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            invoice.ProjectId = text;
        }
        text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.ProjectNameNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            invoice.ProjectName = text;
        }
        text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.ContractRefNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            invoice.Contract = text;
        }
        text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.PurchaseOrderRefNotes);
        if (text != null)
        {
            invoice.PurchaseOrder = text;
        }
        else if (invoice.JobData != null)
        {
            // Use the job's Id
            invoice.PurchaseOrder = invoice.JobData.Id;
        }

        text = invoice.Notes.Dict.FindUsingAlias(_aliasTable, _appSettingsData.SalesOrderRefNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            invoice.SalesOrder = text;
        }

        text = invoice.Buyer?.Notes?.Dict?.FindUsingAlias(_aliasTable, _appSettingsData.BuyerRefNotes);
        if (!string.IsNullOrWhiteSpace(text))
        {
            // Buyer is the cached customer object, so this reference stays on the customer and is
            // seen by later invoices for the same buyer.
            invoice.Buyer.BuyerReference = text;
        }
        return true;
    }

    /// <summary>
    /// Parses an invoice line's action notes and records each key as an action of the invoice.
    /// Notes without the delimiter are first prefixed with the default action, so with ":=" and a
    /// default of "work" the text "Consulting" becomes "work:=Consulting".
    /// </summary>
    private void SetAction(Invoice invoice, InvoiceEntry localInvoiceEntry, string? notes, string defaultAction)
    {
        string notesDelimiter = string.IsNullOrWhiteSpace(_appSettingsData.NotesDelimiter) ? ":=" : _appSettingsData.NotesDelimiter;

        // Falls notes den Delimiter nicht enthält, kombinieren wir defaultAction, Delimiter und aktuelle entry.Notes
        if (!string.IsNullOrEmpty(notes) && !notes.Contains(notesDelimiter))
        {
            // kombiniere defaultAction + delimiter + bisherige notes
            // hier: defaultAction:=originaleZeile
            var oldVal = notes;
            notes = $"{defaultAction}{notesDelimiter}{oldVal}";
        }

        // Parse erneut
        localInvoiceEntry.Notes = new NotesParser(notes, _appSettingsData.NotesDelimiter, _appSettingsData.ActionNotesLineDelimiter);

        // Jeder Schlüssel wird als Action der Rechnung vermerkt
        if (localInvoiceEntry.Notes.Dict != null)
        {
            foreach (var kvp in localInvoiceEntry.Notes.Dict)
            {
                var actionKey = kvp.Key;
                invoice.Actions[actionKey] = true;
            }
        }
    }

    /// <summary>
    /// Builds the full invoice and must run with the connection open, as its callers ensure. Steps
    /// after the header read report problems through firstError; each failing step overwrites it,
    /// so the text kept is from the last step that failed. Exceptions are caught, so the method
    /// returns null only when no invoice row exists, and otherwise an invoice whose Valid and
    /// ErrorMsg reflect the errors.
    /// </summary>
    private Invoice? LocalGetInvoice(string invoiceId)
    {
        Invoice? locInvoice = null;
        string firstError = null;
        string currentErrorMsg = null;

        try
        {
            // ===================================================================
            // Rechnungs-Grunddaten auslesen
            // ===================================================================
            using (DbCommand cmd = _dbHelper.CreateCommand("SELECT * from invoices WHERE id=@id"))
            {
                // The parameter is the invoice's id column, not its guid; the entries query below
                // uses the guid.
                _dbHelper.AddWithValue(cmd, "id", invoiceId);

                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    if (rd.Read())
                    {
                        locInvoice = new Invoice();
                        ReadIntoInvoice(locInvoice, rd);


                        // Unknown or missing terms become an empty BillTerms, so later code can
                        // read Terms.Description without a null check.
                        locInvoice.Terms = (!string.IsNullOrEmpty(locInvoice.TermsGuid) && _billTerms.TryGetValue(locInvoice.TermsGuid, out var t))
                            ? t
                            : new BillTerms();
                    }
                }
            }

            // Wenn wir gar keine Rechnung finden, sofort raus
            if (locInvoice == null)
                return null;

            // The credit-note flag is set first because the due date and the sign of every line
            // quantity depend on it.
            if (!TryFillCreditNote(locInvoice, out currentErrorMsg))
            {
                firstError = currentErrorMsg;
            }
            if (!TryFillDueDate(locInvoice, out currentErrorMsg))
            {
                firstError = currentErrorMsg;
            }
            if (!TryFillReferences(locInvoice, out currentErrorMsg))
            {
                firstError = currentErrorMsg;
            }
            if (!TryFillDeliveryDate(locInvoice, out currentErrorMsg))
            {
                firstError = currentErrorMsg;
            }


            // ===================================================================
            // Hauptteil der Rechnung aufbauen
            // ===================================================================
            locInvoice.Valid = true;

            // Alle Booktransaktionen (AR-Verbuchung)
            locInvoice.Transactions = GetTransactionsByLot(locInvoice.PostLotGuid, out decimal posSum, out decimal negSum, out var error);
            locInvoice.Booked = locInvoice.Transactions.Count > 0;

            // Rechnungsposten
            locInvoice.localItems = new List<InvoiceEntry>();
            locInvoice.localSumItems = new List<InvoiceEntry>();

            locInvoice.Symbol = CurrencyHelper.GetCurrencySymbol(locInvoice.Currency);

            // The culture is fixed before the lines are read, because the tax data lookup and all
            // template expansion use invoice.CI.
            DetermineCulture(locInvoice);

            // Records which tax categories already have an entry in TaxCodes, so each category is
            // listed once however many lines use it.
            var taxCategoriesAdded = new HashSet<string>();
            locInvoice.TaxCodes = [];
            // Die Entries holen
            using (DbCommand cmd = _dbHelper.CreateCommand("SELECT * from entries WHERE invoice=@id order by date ASC, date_entered ASC"))
            {
                int i = 0;
                _dbHelper.AddWithValue(cmd, "id", locInvoice.Guid);
                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        var localInvoiceEntry = new InvoiceEntry
                        {
                            Guid = this.ReadValue<string>(rd, "guid"),
                            Position = (i + 1).ToString(),
                            Date = this.ReadValue<DateTime?>(rd, "date"),
                            DateEntered = this.ReadValue<DateTime?>(rd, "date_entered"),
                            Description = this.ReadValue<string>(rd, "description"),
                        };

                        // A credit note negates each quantity, so 2 becomes -2 and every net, tax
                        // and gross amount derived from it turns negative.
                        decimal quantity = (decimal)this.ReadValue<long?>(rd, "quantity_num").Value / this.ReadValue<long?>(rd, "quantity_denom").Value;
                        if (locInvoice.IsCreditNote)
                        {
                            quantity = -quantity;
                        }
                        localInvoiceEntry.Quantity = quantity;

                        decimal itemPrice = (decimal)this.ReadValue<long?>(rd, "i_price_num").Value / this.ReadValue<long?>(rd, "i_price_denom").Value;
                        localInvoiceEntry.Price = itemPrice;

                        decimal itemDiscount = (decimal)this.ReadValue<long?>(rd, "i_discount_num").Value / this.ReadValue<long?>(rd, "i_discount_denom").Value;
                        localInvoiceEntry.Discount = itemDiscount;

                        bool isTaxIncluded = this.ReadValue<long?>(rd, "i_taxincluded") != 0;
                        bool isTaxable = this.ReadValue<long?>(rd, "i_taxable") != 0;

                        var taxTableGUID = this.ReadValue<string>(rd, "i_taxtable");
                        // A tax table is used only for taxable lines whose guid is cached; other
                        // lines have no table and no tax.
                        TaxTable taxTable = (isTaxable && taxTableGUID != null && _taxTables.ContainsKey(taxTableGUID)) ? _taxTables[taxTableGUID] : null;

                        localInvoiceEntry.Taxable = isTaxable;
                        localInvoiceEntry.TaxIncluded = isTaxIncluded;
                        localInvoiceEntry.TaxTableRef = taxTable;

                        // The discount type and method are stored as text and parsed by name; an
                        // unknown text throws and the whole invoice becomes an error.
                        var disc_type = (DiscountTypes)Enum.Parse(typeof(DiscountTypes), this.ReadValue<string>(rd, "i_disc_type"));
                        var disc_how = (DiscountHows)Enum.Parse(typeof(DiscountHows), this.ReadValue<string>(rd, "i_disc_how"));
                        localInvoiceEntry.DiscountType = disc_type; // enum
                        localInvoiceEntry.DiscountHow = disc_how; // enum

                        SetAction(locInvoice, localInvoiceEntry, this.ReadValue<string>(rd, "action"), _appSettingsData.DefaultAction);

                        decimal taxrate_value = 0; // symmetric tax value
                        decimal taxrate_percent = 0; // 19% or 7%


                        // Steuern
                        bool haveTax = isTaxable && taxTable != null && taxTable.TableEntries.Count > 0;
                        if (haveTax)
                        {
                            foreach (var entry in localInvoiceEntry.TaxTableRef.TableEntries)
                            {
                                switch (entry.TaxType)
                                {
                                    case TaxTypes.Value:
                                        taxrate_value += entry.Amount; // currently not supported
                                        break;
                                    case TaxTypes.Percent:
                                        taxrate_percent += entry.Amount; // 19 or 7
                                        break;
                                }
                            }
                            taxrate_percent = taxrate_percent / 100M;
                        }
                        // Each line starts as category "S"; only a line without tax whose tax data
                        // is found gets another category.
                        localInvoiceEntry.TaxCategory = "S";

                        // without taxes a tax category has to be defined (tax table name, invoice notes or buyer notes)
                        if (taxrate_percent == 0M && taxrate_value == 0M)
                        {
                            TaxData? taxData = null;
                            var taxCategory = _aliasTable.Filter(taxTable?.Name ?? string.Empty, null);
                            if (string.IsNullOrEmpty(taxCategory) || !_taxDataContainer.GetDataForCulture(locInvoice.CI, taxCategory, ref taxData))
                            {
                                taxCategory = StaticHelpers.GetOrDefault(locInvoice.Notes.Dict, "taxCategory", string.Empty);
                                if (!string.IsNullOrEmpty(taxCategory) && !_taxDataContainer.GetDataForCulture(locInvoice.CI, taxCategory, ref taxData))
                                {
                                    firstError = "The 'taxData.json' file does not contain a description for the '" + taxCategory + "' category defined in the invoice notes.";
                                }
                                if (string.IsNullOrEmpty(taxCategory))
                                {
                                    taxCategory = StaticHelpers.GetOrDefault(locInvoice.Buyer.Notes.Dict, "taxCategory", string.Empty);
                                    if (!string.IsNullOrEmpty(taxCategory) && !_taxDataContainer.GetDataForCulture(locInvoice.CI, taxCategory, ref taxData))
                                    {
                                        firstError = $"'taxData.json' does not contain a description for the '{taxCategory}' category defined in the buyer's notes. The buyer is '{locInvoice.Buyer.Company.Name}'.";
                                    }
                                    if (string.IsNullOrEmpty(taxCategory))
                                    {
                                        firstError = "If an invoice contains no taxes, a tax category must be defined in the invoice notes (e.g. 'taxCategory:AE') or in the buyer's notes in the same way.";
                                    }
                                }
                            }
                            if (taxData != null)
                            {
                                localInvoiceEntry.TaxData = taxData;
                                localInvoiceEntry.TaxCategory = taxData.TaxCategory;
                                // Only the first TaxData found for a category is added to
                                // TaxCodes.
                                if (!taxCategoriesAdded.Contains(taxData.TaxCategory))
                                {
                                    locInvoice.TaxCodes.Add(taxData);
                                    taxCategoriesAdded.Add(taxData.TaxCategory);
                                }
                            }
                        }
                        // Lines still without tax data get a plain "S" entry with no reasons and
                        // an empty VATEX code.
                        if (localInvoiceEntry.TaxData == null)
                        {
                            localInvoiceEntry.TaxData = new TaxData
                            {
                                TaxCategory = "S",
                                TaxReasons = null,
                                VatexCode = ""
                            };
                        }

                        // Nettopreis
                        decimal itemValueNetto = localInvoiceEntry.Price * localInvoiceEntry.Quantity;
                        // if taxes are included in price, hide them (reduce price)
                        if (haveTax && localInvoiceEntry.TaxIncluded)
                        {
                            itemValueNetto -= taxrate_value;  // hide 'value' taxes
                            itemValueNetto /= (1M + taxrate_percent);  // hide 'percentage' taxes
                            // The unit price is rewritten from the net line value so that later
                            // output shows a price without tax. For example, 100 net over quantity
                            // 2 gives a unit price of 50. A zero quantity takes the price without
                            // the percentage tax, so nothing is divided by zero.
                            localInvoiceEntry.Price = quantity != 0M ? itemValueNetto / quantity : localInvoiceEntry.Price / (1M + taxrate_percent);        // adjust unit price to hide taxes
                        }
                        decimal itemValueAfterDiscount = itemValueNetto;

                        // hier errechnet sich die Position nach Steuer und rabatt
                        // Sollen wir vorher die MwSt abziehen und den Netto Preis gewinnen bevor der Abzug gilt oder umgekehrt?
                        if (itemDiscount != 0.0M)
                        {
                            switch (disc_how)
                            {
                                case DiscountHows.PreTaxOrValueAmount:
                                case DiscountHows.PreTaxAndValueAmount:
                                    if (disc_type == DiscountTypes.Percent)
                                    {
                                        // Discount defined in relation to the pretax amount 
                                        itemDiscount /= 100M;
                                        itemDiscount = itemValueNetto * itemDiscount;
                                    }
                                    itemValueAfterDiscount = itemValueNetto - itemDiscount;
                                    if (disc_how == DiscountHows.PreTaxOrValueAmount)
                                    {
                                        // taxes are computed from the discounted amount
                                        itemValueNetto = itemValueAfterDiscount;
                                    }
                                    break;
                                case DiscountHows.PostTaxOrValueAmount:
                                    if (disc_type == DiscountTypes.Percent)
                                    {
                                        decimal itemTax = itemValueNetto * taxrate_percent;
                                        decimal sum = itemValueNetto + itemTax + taxrate_value;
                                        // relative discount
                                        itemDiscount /= 100M;
                                        itemDiscount = sum * itemDiscount;
                                    }
                                    itemValueAfterDiscount = itemValueNetto - itemDiscount;
                                    break;
                            }
                        }

                        // Steuern berechnen
                        decimal taxAbsolute = 0.0M;
                        // Each percentage entry adds net times its rate, so a net of 18 at 19
                        // percent adds 3.42. A value entry throws, which ends the invoice with
                        // that message. taxrate_percent is set to the entry's figure, such as 19,
                        // and keys the per-rate summary below.
                        if (haveTax)
                        {
                            foreach (var taxTableEntry in localInvoiceEntry.TaxTableRef.TableEntries)
                            {
                                switch (taxTableEntry.TaxType)
                                {
                                    case TaxTypes.Value:
                                        taxAbsolute += taxTableEntry.Amount;
                                        taxrate_percent = 0.0M;
                                        throw new Exception("Tax values are not supported");
                                    case TaxTypes.Percent:
                                        // 23.0 => 0.23
                                        decimal tp = taxTableEntry.Amount / 100M;
                                        decimal val = itemValueNetto * tp;
                                        taxAbsolute += val;

                                        // Deutschland schreibt pro Steuerart eigene Rechnungen (auch Zusammenfassung jeder MwSt%) vor
                                        taxrate_percent = taxTableEntry.Amount;
                                        break;
                                }
                            }
                        }
                        // Only lines with tax go into the per-rate summary. Zero-rated lines
                        // contribute no tax entry here; negative (credit note) lines reduce it.
                        if (taxAbsolute != 0.0M)
                        {
                            if (!locInvoice._taxEntries.TryGetValue(taxrate_percent, out var taxentry))
                            {
                                taxentry = new InvoiceTaxEntry
                                {
                                    TaxRate = taxrate_percent,
                                    TaxSum = 0.0M
                                };
                                locInvoice._taxEntries[taxrate_percent] = taxentry;
                            }
                            // The summary adds the discounted net, while the tax above was based
                            // on itemValueNetto, which differs from it for PreTaxAndValueAmount
                            // and post-tax discounts.
                            taxentry.Netto += itemValueAfterDiscount;
                            taxentry.TaxSum += taxAbsolute;
                        }

                        // Line amounts are rounded to two places away from zero, so 2.345 becomes
                        // 2.35, and gross is the sum of the two rounded values. PriceElement is
                        // the rounded net per unit, or the price when the quantity is zero.
                        localInvoiceEntry.NetAmount = Math.Round(itemValueAfterDiscount, 2, MidpointRounding.AwayFromZero);
                        localInvoiceEntry.DiscountValue = itemDiscount;
                        localInvoiceEntry.TaxValue = Math.Round(taxAbsolute, 2, MidpointRounding.AwayFromZero);
                        localInvoiceEntry.GrossAmount = localInvoiceEntry.NetAmount + localInvoiceEntry.TaxValue;
                        localInvoiceEntry.PriceElement = quantity != 0M ? localInvoiceEntry.NetAmount / quantity : localInvoiceEntry.Price;
                        System.Diagnostics.Trace.WriteLine($"Netto:{localInvoiceEntry.NetAmount}, Discount:{localInvoiceEntry.DiscountValue}, Tax:{localInvoiceEntry.TaxValue}, Result:{localInvoiceEntry.GrossAmount}");
                        // localSumItems holds running totals: with line nets of 10 and 20 the
                        // entries hold 10 and 30, and each later entry adds the current line to
                        // the previous total.
                        if (i == 0)
                        {
                            locInvoice.localSumItems.Add(localInvoiceEntry);
                        }
                        else
                        {
                            var overviewItem = new InvoiceEntry();
                            overviewItem.Quantity = quantity + locInvoice.localSumItems[i - 1].Quantity;
                            overviewItem.NetAmount = localInvoiceEntry.NetAmount + locInvoice.localSumItems[i - 1].NetAmount;
                            overviewItem.GrossAmount = localInvoiceEntry.GrossAmount + locInvoice.localSumItems[i - 1].GrossAmount;
                            overviewItem.TaxValue = localInvoiceEntry.TaxValue + locInvoice.localSumItems[i - 1].TaxValue;

                            locInvoice.localSumItems.Add(overviewItem);
                        }

                        // The gross sum added here is replaced after the loop by the rounded net
                        // sum plus the rounded tax.
                        locInvoice.NetAmountSum += localInvoiceEntry.NetAmount;
                        locInvoice.GrossAmountSum += localInvoiceEntry.GrossAmount;

                        locInvoice.localItems.Add(localInvoiceEntry);
                        i++;
                    }
                }

                locInvoice.InvoiceTypeName = locInvoice.IsCreditNote ? InvoiceTypes.CreditNote : InvoiceTypes.CommercialInvoice;
            }

            // Gesamtsteuer
            decimal sumTax = 0;
            // Each rate's tax is rounded before it is added to TaxSum, and RoundingDiff keeps the
            // gap to the unrounded total. Rates of 3.424 and 1.405 round to 3.42 and 1.41, giving
            // a TaxSum of 4.83 against 4.829 and a difference of 0.001.
            foreach (var te in locInvoice._taxEntries)
            {
                sumTax += te.Value.TaxSum;
                te.Value.TaxSum = Math.Round(te.Value.TaxSum, 2, MidpointRounding.AwayFromZero);
                locInvoice.TaxSum += te.Value.TaxSum;
            }
            locInvoice.GrossAmountSum = Math.Round(locInvoice.NetAmountSum + locInvoice.TaxSum, 2, MidpointRounding.AwayFromZero);
            locInvoice.TaxSum = Math.Round(locInvoice.TaxSum, 2, MidpointRounding.AwayFromZero);

            // bezahlter Betrag
            if (locInvoice.InvoiceTypeName == InvoiceTypes.CreditNote)
            {
                locInvoice.Payed = 0.0M; // sonst ist die Rechnung 0.0 gutgeschrieben
                negSum = 0.0M;
            }
            else
            {
                locInvoice.Payed = -negSum;
            }

            // noch nicht bezahlter Betrag
            locInvoice.AmountToPay = locInvoice.GrossAmountSum + negSum;
            locInvoice.Booked = locInvoice.Transactions.Count > 0;
            // An invoice counts as fully paid only when it is booked and the remaining amount is
            // exactly zero.
            locInvoice.AllPayed = locInvoice.Booked && locInvoice.AmountToPay == 0.0M;

            // RoundingDiffs
            locInvoice.RoundingDiff = locInvoice.TaxSum - sumTax;

            // Seller
            locInvoice.Seller = _seller;

            // Runs here because it compares the AmountToPay computed just above.
            if (!TryFillPaymentTerms(locInvoice, out currentErrorMsg))
            {
                firstError = currentErrorMsg;
            }

            // Text-Übersetzungen (Fluid-Templates in Notes und Items)
            if (_appSettingsData.TranslateNotes)
            {
                // The buyer notes parser belongs to the cached customer, so its expanded lines
                // stay in the cache for later invoices.
                UpdateLanguageNotes(locInvoice, locInvoice.Buyer.Notes);
                UpdateLanguageNotes(locInvoice, locInvoice.Notes);
            }
            if (_appSettingsData.TranslateItems)
            {
                UpdateLanguageItems(locInvoice);
            }
            // The type name is translated for the invoice culture chosen by DetermineCulture.
            locInvoice.InvoiceType = InvoiceTypeHelper.GetTranslation(locInvoice.InvoiceTypeName, locInvoice.CI);
        }
        catch (Exception ex)
        {
            // Any exception ends building, and its message becomes the invoice error.
            firstError = ex.Message;
            // A failure before the invoice was read still returns an invoice that carries the error.
            locInvoice ??= new Invoice { InvoiceId = invoiceId };
        }
        // Valid is recomputed here, replacing the true set before the line loop.
        locInvoice.Valid = firstError == null;
        locInvoice.ErrorMsg = firstError;
        return locInvoice;
    }


    /// <summary>
    /// Only text containing "{" is expanded; a failed expansion leaves the text unchanged.
    /// </summary>
    void UpdateLanguageTerms(Invoice invoice)
    {
        if (invoice.TermsDescription.Contains("{"))
        {
            var newText = FluidSupport.TryExpand(invoice.TermsDescription, invoice, invoice.CI, null, null);
            if (newText.IsSuccess)
            {
                invoice.TermsDescription = newText.Value;
            }
        }
    }

    /// <summary>
    /// Expands each line description that contains "{" against the whole invoice and its culture,
    /// keeping the original text when expansion fails.
    /// </summary>
    void UpdateLanguageItems(Invoice invoice)
    {
        foreach (var item in invoice.localItems)
        {
            if (item.Description.Contains("{"))
            {
                var newText = FluidSupport.TryExpand(item.Description, invoice, invoice.CI, null, null);
                if (newText.IsSuccess)
                {
                    item.Description = newText.Value;
                }
            }
        }
    }

    /// <summary>
    /// Writes expanded lines back into the array returned by List and calls UpdateLine only when at
    /// least one line changed.
    /// </summary>
    void UpdateLanguageNotes(Invoice invoice, NotesParser notesParser)
    {
        var lines = notesParser.List;
        bool isDirty = false;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("{"))
            {
                var newLine = FluidSupport.TryExpand(lines[i], invoice, invoice.CI, null, null);
                if (newLine.IsSuccess)
                {
                    lines[i] = newLine.Value;
                    isDirty = true;
                }
            }
        }
        if (isDirty)
        {
            notesParser.UpdateLine();
        }
    }

    /// <summary>
    /// Tries the requested culture, then the default, then the current culture; each invalid name
    /// is logged as a warning before the next is tried.
    /// </summary>
    void SetInvoiceCulture(Invoice invoice, string culture, string defaultCulture, string msg)
    {
        try
        {
            invoice.CI = new System.Globalization.CultureInfo(culture);
        }
        catch (Exception ex)
        {
            log.Warn($"Invalid culture in {msg}:{culture}:{ex.Message}. Set default culture");
            try
            {
                invoice.CI = new System.Globalization.CultureInfo(defaultCulture);
            }
            catch (Exception exx)
            {
                log.Warn($"Invalid default culture:{defaultCulture}:{exx.Message}. Set Current culture");
                invoice.CI = System.Globalization.CultureInfo.CurrentCulture;
            }
        }
    }

    /// <summary>
    /// Chooses the invoice culture by precedence: a forced configured culture, then the "Culture"
    /// key of the invoice notes, then of the buyer notes, then the buyer address culture, and
    /// finally the current culture. In force mode the fallback for an invalid name is the current
    /// culture; otherwise it is the configured culture.
    /// </summary>
    private void DetermineCulture(Invoice invoice)
    {
        if (_appSettingsData.CultureMode == AppSettingsData.CultureModes.Force)
        {
            SetInvoiceCulture(invoice, _appSettingsData.Culture, CultureInfo.CurrentCulture.ToString(), "Force Culture");
            return;
        }
        if (invoice.Notes != null && invoice.Notes.Dict.TryGetValue(CultureInfoName, out var s))
        {
            SetInvoiceCulture(invoice, s, _appSettingsData.Culture, "Invoice Culture");
            return;
        }
        // Buyer.Notes is read without a null check, so it assumes every cached customer has a
        // notes parser, as RefreshCustomerAndJobs creates one for each.
        if (invoice.Buyer != null && invoice.Buyer.Notes.Dict.TryGetValue(CultureInfoName, out var b))
        {
            SetInvoiceCulture(invoice, b, _appSettingsData.Culture, "Buyer Culture");
            return;
        }
        if (invoice.Buyer != null && !string.IsNullOrEmpty(invoice.Buyer.Address.Culture))
        {
            SetInvoiceCulture(invoice, invoice.Buyer.Address.Culture, _appSettingsData.Culture, "Buyer Culture");
            return;
        }
        invoice.CI = System.Globalization.CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// Splits the notes into lines and, at the first colon, into a lower-cased key and a trimmed
    /// value, so "Lang: en" gives "lang" with "en". Lines without a colon, or starting with one,
    /// become keys with an empty value and keep their case. A repeated key keeps its last value.
    /// </summary>
    public static Dictionary<string, string> ParseNotes(string notes)
    {
        Dictionary<string, string> dict = [];
        if (!string.IsNullOrEmpty(notes))
        {
            var lines = notes.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    int idx = line.IndexOfAny([':']);
                    if (idx > 0)
                    {
                        var key = line[..idx].ToLowerInvariant();
                        dict[key] = line[(idx + 1)..].Trim();
                    }
                    else
                    {
                        dict[line] = string.Empty;
                    }
                }
            }
        }
        return dict;
    }

    /// <summary>
    /// Rebuilds note text from a dictionary, one "key:value" or bare "key" per line joined by "\n",
    /// so {"lang":"en","draft":""} becomes "lang:en\ndraft". An empty or null dictionary gives an
    /// empty string.
    /// </summary>
    public static string CreateNotes(Dictionary<string, string> notesDict)
    {
        if (notesDict == null || notesDict.Count == 0)
        {
            return string.Empty;
        }

        StringBuilder sb = new();
        foreach (var pair in notesDict)
        {
            // prefix: value => prefix:value
            // prefix:  =>  prefix:
            // prefix  => prefix
            if (!string.IsNullOrEmpty(pair.Value))
            {
                sb.Append($"{pair.Key}:{pair.Value}\n");
            }
            else
            {
                sb.Append($"{pair.Key}\n");
            }
        }

        // Remove last newline, if there's any content:
        if (sb.Length > 0)
        {
            // Removes the trailing "\n" written after the last entry.
            sb.Length -= 1;
        }
        return sb.ToString();
    }

    #region private functions
    /// <summary>
    /// Keeps the original exception as the inner exception, so the cause stays visible under the
    /// table name.
    /// </summary>
    private Exception CreateTableReadException(string tableName, Exception innerException)
    {
        return new Exception("There was an error reading data from table '" + tableName + "'", innerException);
    }

    /// <summary>
    /// Guid text without dashes gives 32 lowercase hexadecimal characters.
    /// </summary>
    private string CreateGuid()
    {
        return Guid.NewGuid().ToString().Replace("-", "");
    }

    /// <summary>
    /// Converts to UTC before formatting, so local 12:00 at UTC+2 is stored as 10:00:00; a DateTime
    /// of unspecified kind is treated as local by ToUniversalTime.
    /// </summary>
    private string ConvertToGnuCashDate(DateTime dtIn)
    {
        return dtIn.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Reads a column as T. DBNull gives default(T), such as null for strings and nullables or 0
    /// for numbers. Any failure, including a missing column or an impossible conversion, is
    /// rethrown with the column name.
    /// </summary>
    private T ReadValue<T>(DbDataReader reader, string column)
    {
        try
        {
            var val = reader[column];
            if (val is DBNull)
            {
                return default;
            }
            var targetType = typeof(T);

            // Integer columns are converted between int and long for the matching target, with or
            // without nullable; a long beyond int range throws OverflowException when an int is
            // requested.
            if ((val is int) || (val is long))
            {
                if (targetType == typeof(long?) ||
                    targetType == typeof(long))
                {
                    return (T)Convert.ChangeType(Convert.ToInt64(val), typeof(long));
                }
                else if (targetType == typeof(int?) ||
                         targetType == typeof(int))
                {
                    return (T)Convert.ChangeType(Convert.ToInt32(val), typeof(int));
                }
            }
            else if (targetType == typeof(DateTime) || targetType == typeof(DateTime?))
            {
                if (val is DateTime)
                {
                    return (T)val;
                }
                // Text dates are parsed in this exact format as an unspecified kind, which
                // ToLocalTime treats as UTC, so stored UTC text comes back in local time.
                var dt = DateTime.ParseExact((string)val, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                return (T)Convert.ChangeType(dt.ToLocalTime(), typeof(DateTime));
            }
            // Other combinations go through Convert.ChangeType, so an integer column read as
            // string becomes its decimal text.
            return (T)Convert.ChangeType(val, typeof(T));
        }
        catch (Exception ex)
        {
            throw new Exception("Column " + column + " not contained in datareader", ex);
        }
    }
    #endregion
}
