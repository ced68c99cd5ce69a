/*
 * Reads the same sample book from MariaDB (through the MySQL type) and from PostgreSQL, and
 * requires every invoice to match the one read from SQLite, compared as text. It then checks a
 * bank balance, the transaction list and one new booking on the server. A second case connects
 * with a wrong password and expects each server's own refusal message.
 */
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using eInvoice.Connector.GnuCash.DatabaseHelper;
using eInvoiceBridge.Core;

namespace eInvoice.Tests;

/// <summary>
/// The sample book written by GnuCash into MariaDB and PostgreSQL (stubs/gnucash/load.sh servers)
/// reads as the SQLite one.
/// </summary>
public class ServerBookTests
{
    /// <summary>
    /// An anonymous object's ToString lists all its properties, so one string per invoice compares
    /// every chosen figure at once and shows any difference in the failure text.
    /// </summary>
    private static object Figures(Invoice i) => new
    {
        i.InvoiceId, i.Valid, i.ErrorMsg, i.InvoiceTypeName, i.InvoiceDate, i.DueDate, i.DeliveryDate, i.NetAmountSum, i.TaxSum, i.GrossAmountSum,
        i.Payed, i.AmountToPay, i.AllPayed, Culture = i.CI?.Name, i.TermsDescription, i.PurchaseOrder,
        Taxes = string.Join(";", i.TaxEntries.Select(t => $"{t.TaxRate}:{t.Netto}:{t.TaxSum}")),
        Lines = string.Join(";", i.Items.Select(l => $"{l!.Description}:{l.Quantity}:{l.NetAmount}:{l.TaxCategory}")),
        Buyer = $"{i.Buyer!.Company!.Name}|{i.Buyer.Company.Vat}|{i.Buyer.BuyerReference}|{i.Buyer.Address!.City}|{i.Buyer.Address.PostCode}",
        Seller = $"{i.Seller!.Company!.Name}|{i.Seller.Company.Vat}|{i.Seller.Company.TaxRegistration}|{i.Seller.Address!.City}",
    };

    [Theory]
    [InlineData(DatabaseTypes.MySQL)]
    [InlineData(DatabaseTypes.PostgreSQL)]
    public void Server_book_reads_as_the_SQLite_one(DatabaseTypes type)
    {
        using var sqlite = Book.Open();
        using var server = Book.Open(type);
        var ids = sqlite.GetInvoiceOverviews().Select(o => o.InvoiceId!).ToList();
        Assert.Equal(ids, server.GetInvoiceOverviews().Select(o => o.InvoiceId));
        // The same ids are read from both books and compared in order.
        Assert.Equal(sqlite.GetInvoices(ids)!.Select(i => Figures(i).ToString()), server.GetInvoices(ids)!.Select(i => Figures(i).ToString()));
        Assert.Equal(sqlite.GetInvoiceOverviews().Select(o => (o.Total, o.Payed, o.DueDate)), server.GetInvoiceOverviews().Select(o => (o.Total, o.Payed, o.DueDate)));
        Assert.Equal(9771.20M, server.NodeBalance("Bank", "202611", "202611", out _));
        Assert.Equal(4, server.GetTransactions("Bank", "202611", "202611", out _)!.Count);
        Assert.False(server.IsLocked);
        // The booking is checked against the balance read just before it, so the case holds
        // whatever was already booked in 2027 on that server.
        var before = server.NodeBalance("Bank", "2027", "2027", out _);
        Assert.True(server.AddTransaction(new DateTime(2027, 1, 5, 12, 0, 0), "Coffee", "Office", 1.50M, "Bank", -1.50M, out var error), error);
        Assert.Equal(before - 1.50M, server.NodeBalance("Bank", "2027", "2027", out _));
    }

    [Theory]
    [InlineData(DatabaseTypes.MySQL)]
    [InlineData(DatabaseTypes.PostgreSQL)]
    public void Wrong_password_is_refused(DatabaseTypes type)
    {
        var repository = new InvoiceRepository(Book.Settings(), Book.AliasTable);
        var config = new DatabaseConfiguration { DatabaseType = type, Host = "127.0.0.1", DatabaseName = "gnucash", User = "gnucash", Password = "wrong" };
        // A refused login returns false, with the driver's exception in the out parameter.
        Assert.False(repository.SetDatabaseConnection(config, out var ex));
        Assert.Contains(type == DatabaseTypes.MySQL ? "Access denied" : "password authentication failed", ex.Message);
    }
}
