/*
 * Declares the contract for a disposable invoice source: connect by key or DatabaseConfiguration,
 * read overview lists, narrow them by one FilterType and pattern, fetch one Invoice by id, and
 * refresh.
 */
using eInvoice.Connector.GnuCash.Data.Gnucash;
using System;
using System.Collections.Generic;

namespace eInvoiceBridge.Core
{
    public enum FilterType
    {
        InvoiceId,
        CustomerName,
        Date
    }

    public interface IInvoiceRepository : IDisposable
    {
        public bool SetDatabaseConnection(string connectionKey, out Exception ex);

        public bool SetDatabaseConnection(DatabaseConfiguration dbConfig, out Exception ex);

        IList<InvoiceOverview> InvoiceOverviews { get; }

        IList<InvoiceOverview> InvoiceOverviewsOriginal { get; }

        void ApplyFilter(FilterType filterType, string pattern);

        string Title { get; }

        Invoice GetInvoice(string invoiceId);

        /// <summary>
        /// Like both SetDatabaseConnection overloads, this returns a bool and hands any exception
        /// back through the out parameter. keepOpen defaults to false.
        /// </summary>
        bool Refresh(out Exception ex, bool keepOpen = false);
    }
}
