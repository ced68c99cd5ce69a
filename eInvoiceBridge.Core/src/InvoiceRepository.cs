/*
 * Keeps a full list of invoice overviews loaded through a GnuCash helper, plus a filtered view of
 * it, and answers invoice lookups and a buyer address export. A connection key is deserialized
 * into a database configuration and handed to the connection setup. Refresh reloads the helper's
 * data, replaces the full list and replays every recorded filter over it. Each filter narrows the
 * current view and is stored, so the view can be rebuilt after a reload. The invoice and reload
 * calls throw InvalidOperationException while no helper is set.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using DatabaseHelper = eInvoice.Connector.GnuCash.DatabaseHelper;
using log4net;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace eInvoiceBridge.Core
{
    public partial class InvoiceRepository : IInvoiceRepository, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger("GnuCash");
        private readonly IConfiguration _config;
        private GnuCashHelper _gnuCashHelper;
        private string _connectionKey;
        private IReadOnlyDictionary<string, string> _aliasTable = null;
        /// <summary>
        /// Filtered view. It is null until the first ApplyFilter or Refresh, and it is the full
        /// list itself when no filter produced a new list.
        /// </summary>
        private List<InvoiceOverview> _invoiceOverviews;
        /// <summary>
        /// Full list as last loaded from the helper. Filters are replayed from this list, never
        /// from the view.
        /// </summary>
        private List<InvoiceOverview> _invoiceOverviewsOriginal;
        /// <summary>
        /// Falls back to the full list while no filtered view exists.
        /// </summary>
        public IList<InvoiceOverview> InvoiceOverviews => _invoiceOverviews ?? _invoiceOverviewsOriginal;
        public IList<InvoiceOverview> InvoiceOverviewsOriginal => _invoiceOverviewsOriginal;
        /// <summary>
        /// Filters in the order they were applied. Each one narrows the previous result, so
        /// together they act as an AND, and RecreateFilter replays them in this order.
        /// </summary>
        private List<(FilterType type, string pattern)> _filters = new List<(FilterType type, string pattern)>();

        public InvoiceRepository(IConfiguration config, IReadOnlyDictionary<string, string> aliasTable)
        {
            _config = config;
            _aliasTable = aliasTable;
        }

        public void Clear()
        {
            // Empties whichever list InvoiceOverviews returns. That is the full list itself while
            // no separate filtered list exists. The recorded filters are kept.
            InvoiceOverviews?.Clear();
        }      

        public string Title => _gnuCashHelper?.Title ?? string.Empty;

        /// <summary>
        /// The key is stored before parsing, even when parsing fails. The log text names the file
        /// for XML file databases and host, port and database name for the others.
        /// </summary>
        public bool SetDatabaseConnection(string connectionKey, out Exception ex)
        {
            DatabaseConfiguration dbConfig = null;
            var dbInfo = string.Empty;
            _connectionKey = connectionKey;
            ex = null;
            try
            {
                dbConfig = DatabaseConfiguration.Deserialize(connectionKey);

                if (dbConfig.DatabaseType == DatabaseHelper.DatabaseTypes.XMLFile)
                {
                    dbInfo = $"Type:{dbConfig.DatabaseType}, File:{dbConfig.FileName}";
                }
                else
                {
                    dbInfo = $"Type:{dbConfig.DatabaseType}, Host:{dbConfig.Host}, Port:{dbConfig.Port}, DB:{dbConfig.DatabaseName}";
                }

                return SetDatabaseConnection(dbConfig, out ex);
            }
            catch (Exception e)
            {
                ex = e;
                return false;
            }
            finally
            {
                // This block runs after the return value is fixed but can still change the out
                // parameter. When deserialization fails, including by throwing, dbConfig stays
                // null and the caller gets a wrapper exception with the original error as inner
                // exception.
                if (dbConfig == null)
                {
                    ex = new Exception("Cannot deserialize database configuration.", ex);
                }
                else if (ex != null)
                {                    
                    Log.Error("Failed to connect to: " + dbInfo);
                }
                else
                {
                    Log.Info("Successfully connect to: " + dbInfo);
                }
            }
        }

        /// <summary>
        /// Filters compose: each call narrows the current result further instead of starting again
        /// from the original list. A filter that throws is not recorded.
        /// </summary>
        public void ApplyFilter(FilterType filterType, string pattern)
        {
            // Narrows the current view, or the full list when no view exists yet.
            _invoiceOverviews = ApplyFilter(_invoiceOverviews ?? _invoiceOverviewsOriginal, filterType, pattern);
            _filters.Add((filterType, pattern));
        }

        /// <summary>
        /// Rebuilds the view from the full list by applying every recorded filter in order. With no
        /// filters, the view becomes the full list itself.
        /// </summary>
        private void RecreateFilter()
        {
            _invoiceOverviews = _invoiceOverviewsOriginal;
            foreach (var (type, pattern) in _filters)
            {
                _invoiceOverviews = ApplyFilter(_invoiceOverviews, type, pattern);
            }
        }

        public Invoice GetInvoice(string invoiceId)
        {
            GuardGnuHelper();
            return _gnuCashHelper?.GetInvoice(invoiceId);
        }

        public List<Invoice> GetInvoices(IEnumerable<string> invoiceIds)
        {
            GuardGnuHelper();
            return _gnuCashHelper?.GetInvoices(invoiceIds);
        }

        /// <summary>
        /// Reloads only the full list. An existing filtered view is not rebuilt, so
        /// InvoiceOverviews keeps the earlier filtered result until Refresh replays the filters.
        /// </summary>
        public void UpdateInvoiceOverviews()
        {
            GetInvoiceOverviews();
        }

        /// <summary>
        /// Refreshes the helper and invoice overviews from the gnucash
        /// database.
        /// </summary>
        /// <param name="ex">Exception that has been catched</param>
        /// <param name="keepOpen">if true keeps database connection open.</param>
        public bool Refresh(out Exception ex, bool keepOpen = false)
        {
            GuardGnuHelper();
            // On failure, the lists and filters keep their previous state and ex carries the
            // helper's error.
            var ok = _gnuCashHelper.Refresh(out ex, keepOpen);
            if (!ok) return false;

            // The full list must be reloaded before the filters are replayed, or they would run
            // over stale data.
            GetInvoiceOverviews();
            RecreateFilter();

            return ok;
        }

        private void GuardGnuHelper()
        {
            if (_gnuCashHelper is null)
            {
                throw new InvalidOperationException("GnuCashHelper is not initialized.");
            }
        }

        /// <summary>
        /// After this the helper is null, so later invoice calls throw InvalidOperationException
        /// and Title returns an empty string.
        /// </summary>
        public void Dispose()
        {
            _gnuCashHelper?.Dispose();
            _gnuCashHelper = null;
        }

        private List<InvoiceOverview> ApplyFilter(
                    List<InvoiceOverview> overviews,
                    FilterType filterType,
                    string pattern)
        {
            // A null list or an empty pattern returns the same list instance unchanged.
            if (overviews is null || string.IsNullOrEmpty(pattern))
            {
                return overviews;
            }

            bool isRegex = false;

            // Pattern "r:^C00\d{3}$" ⇒ reines Regex ohne Wildcard‑Ersatz
            if (!isRegex && pattern.StartsWith("r:", StringComparison.OrdinalIgnoreCase))
            {
                // The prefix is matched ignoring case, so "R:" works too. The rest is used as a
                // regex as is, without anchors, so "r:00" keeps every value that contains "00"
                // anywhere.
                pattern = pattern.Substring(2);
                isRegex = true; // Benutzer hat Regex explizit gewählt
            }

            // Kein Wildcard‑Zeichen enthalten ⇒ Equality‑Vergleich (case‑insensitive)
            if (!isRegex && !pattern.Contains('*') && !pattern.Contains('?'))
            {
                // Plain text must match the whole value: "c001" keeps an invoice with id "C001"
                // but not one with "C0012".
                switch (filterType)
                {
                    case FilterType.CustomerName:
                        {
                            return overviews.Where(i => i?.CustomerName is not null &&
                                string.Equals(i.CustomerName, pattern, StringComparison.OrdinalIgnoreCase)
                               ).ToList();
                        }
                    case FilterType.Date:
                        {
                            // Dates are compared as eight-digit year, month, day text, so a date
                            // pattern has to be written in that form. Overviews without a date are
                            // dropped.
                            return overviews.Where(i => i?.InvoiceDate is not null &&
                                string.Equals(
                                    i?.InvoiceDate.Value.ToString("yyyyMMdd"),
                                    pattern,
                                    StringComparison.OrdinalIgnoreCase)
                               ).ToList();
                        }
                    case FilterType.InvoiceId:
                    default:
                        {
                            // Unknown filter types fall back to the invoice id.
                            return overviews.Where(i =>
                                string.Equals(i?.InvoiceId, pattern, StringComparison.OrdinalIgnoreCase))
                                .ToList();
                        }
                }

            }

            // Wildcard‑Muster → Regex
            string regexPattern;
            if (!isRegex)
            {
                // Escaping first keeps other regex characters literal, and the escaped * and ? are
                // then turned into .* and .; so "AB*" becomes "^AB.*$", which matches "ABC01" but
                // not "XAB", and "C00?" becomes "^C00.$".
                regexPattern = "^" + Regex.Escape(pattern)
                    .Replace(@"\*", ".*")
                    .Replace(@"\?", ".") + "$";
            }
            else
            {
                regexPattern = pattern;
            }

            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled;
            // An invalid pattern throws here, and the exception leaves the public ApplyFilter.
            var rx = new Regex(regexPattern, options);

            switch (filterType)
            {
                case FilterType.CustomerName:
                    {
                        return overviews.Where(i => i?.CustomerName is not null && rx.IsMatch(i.CustomerName)).ToList();
                    }
                case FilterType.Date:
                    {
                        return overviews.Where(i => i?.InvoiceDate is not null &&
                            rx.IsMatch(i.InvoiceDate.Value.ToString("yyyyMMdd"))).ToList();
                    }
                case FilterType.InvoiceId:
                default:
                    {
                        // Null ids are skipped because IsMatch throws on null input.
                        return overviews.Where(i => i?.InvoiceId is not null && rx.IsMatch(i.InvoiceId)).ToList();
                    }
            }
        }

        private void GetInvoiceOverviews()
        {
            GuardGnuHelper();
            _invoiceOverviewsOriginal = _gnuCashHelper?.GetInvoiceOverviews();
        }

        /// <summary>
        /// Writes one line per distinct buyer, sorted by buyer id, after a header line. Every field
        /// is wrapped in double quotes and followed by the delimiter, so each line ends with a
        /// delimiter. A line has 35 fields: 5 for the buyer and 15 each for the billing and
        /// shipping address.
        /// </summary>
        public string DumpAddresses(string delimiter = ";")
        {
            static string[] GetAddressLines(AddressData adata, int len)
            {
                var lines = new string[len];
                for (int i = 0; i < len; i++)
                {
                    // Always returns exactly len entries. Missing lines become empty strings and
                    // lines past len are dropped.
                    lines[i] = adata?.AddrLines is not null && i < adata.AddrLines.Count ? adata.AddrLines[i] : string.Empty;
                }
                return lines;
            }

            var sb = new StringBuilder();

            // Header
            void AppendBuyer(string id, CompanyData cData, bool header)
            {
                if (header)
                {
                    sb.Append($"Id{delimiter}NAME{delimiter}TRADING NAME{delimiter}VAT{delimiter}TIN{delimiter}");
                    return;
                }

                sb.Append($"\"{id}\"{delimiter}" +
                $"\"{cData.Name}\"{delimiter}" +
                $"\"{cData.TradingName}\"{delimiter}" +
                $"\"{cData.Vat}\"{delimiter}" +
                $"\"{cData.Tin}\"{delimiter}");
            }

            void AppendAddress(string prefix, AddressData aData, bool header)
            {
                if (header)
                {
                    sb.Append($"{prefix}Contact{delimiter}");
                    // Four Addr columns, matching the four lines GetAddressLines pads to.
                    for (int i = 0; i < 4; i++)
                    {
                        sb.Append($"{prefix}Addr{i + 1}{delimiter}");
                    }
                    sb.Append($"{prefix}STREET{delimiter}{prefix}POSTCODE{delimiter}" +
                              $"{prefix}CITY{delimiter}{prefix}COUNTRY{delimiter}" +
                              $"{prefix}SubCountry{delimiter}{prefix}CountryCode{delimiter}" +
                              $"{prefix}Culture{delimiter}{prefix}PHONE{delimiter}" +
                              $"{prefix}FAX{delimiter}{prefix}MAIL{delimiter}");
                    return;
                }
                var lines = GetAddressLines(aData, 4);
                sb.Append($"\"{aData.Contact}\"{delimiter}");
                for (int i = 0; i < 4; i++)
                {
                    sb.Append($"\"{lines[i]}\"{delimiter}");
                }

                sb.Append($"\"{aData.Street}\"{delimiter}" +
                          $"\"{aData.PostCode}\"{delimiter}" +
                          $"\"{aData.City}\"{delimiter}" +
                          $"\"{aData.Country}\"{delimiter}" +
                          $"\"{aData.SubCountry}\"{delimiter}" +
                          $"\"{aData.CountryCode}\"{delimiter}" +
                          $"\"{aData.Culture}\"{delimiter}" +
                          $"\"{aData.Phone}\"{delimiter}" +
                          $"\"{aData.Fax}\"{delimiter}" +
                          $"\"{aData.Mail}\"{delimiter}");
            }

            // Keyed by buyer id, so each buyer appears once, taken from the first invoice found
            // for it. Rows come out in the dictionary's key order.
            var invs = new SortedDictionary<string, eInvoice.Connector.GnuCash.Data.Gnucash.Invoice>();
            foreach (var invoiceOverview in _invoiceOverviewsOriginal)
            {
                // Each overview costs one invoice lookup, and invoices that are not found are
                // skipped.
                var invoice = GetInvoice(invoiceOverview.InvoiceId);
                if (invoice == null) continue;
                if (invs.ContainsKey(invoice.Buyer.Id)) continue;
                invs[invoice.Buyer.Id] = invoice;
            }

            bool hasHeader = false;
            foreach (var kvp in invs)
            {
                var invoice = kvp.Value;
                // The header is written together with the first buyer, so with no buyers the
                // result is an empty string.
                if (!hasHeader)
                {
                    AppendBuyer(invoice.Buyer.Id, invoice.Buyer.Company, true);
                    AppendAddress("", invoice.Buyer.Address, true);
                    AppendAddress("Ship-", invoice.Buyer.ShipAddress, true);
                    sb.AppendLine();
                    hasHeader = true;
                }

                AppendBuyer(invoice.Buyer.Id, invoice.Buyer.Company, false);
                AppendAddress("", invoice.Buyer.Address, false);
                AppendAddress("Ship-", invoice.Buyer.ShipAddress, false);
                sb.AppendLine();
            }

            // Removes the final line break.
            return sb.ToString().TrimEnd();
        }
    }
}
