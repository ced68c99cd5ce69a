/*
 * Reads a private copy of the sample book through GnuCashHelper and checks invoice overviews,
 * whole invoices, account lookups, balances, transaction lists, booking and the notes parser
 * against figures known from the book. Each case gets its own SQLite file from the constructor,
 * deleted in Dispose, so cases that alter the book or empty the file cannot disturb one another.
 * One case changes the process time zone, which is why the class sits in a collection run without
 * parallelism.
 */
using eInvoice.Abstractions.Interfaces;
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using eInvoice.Connector.GnuCash.DatabaseHelper;

namespace eInvoice.Tests;

/// <summary>
/// The sample book read through GnuCashHelper. Expected totals are those GnuCash booked for each
/// invoice on Accounts Receivable (see stubs/gnucash/make_book.py).
/// </summary>
[Collection(nameof(GnuCashBookTests))]
public class GnuCashBookTests : IDisposable
{
    /// <summary>
    /// A fresh copy for every case, because several cases write to the book or overwrite it.
    /// </summary>
    private readonly string _file = Book.CreateSqlite();
    private readonly GnuCashHelper _gnc;

    public GnuCashBookTests() => _gnc = Book.Open(DatabaseTypes.SQLite, _file);

    public void Dispose()
    {
        _gnc.Dispose();
        File.Delete(_file);
    }

    private Invoice Read(string id)
    {
        // Every case that reads through this helper first requires a valid invoice, and the
        // reader's own error text becomes the failure message.
        var invoice = _gnc.GetInvoice(id)!;
        Assert.True(invoice.Valid, invoice.ErrorMsg);
        return invoice;
    }

    [Fact]
    public void Overviews_list_every_invoice_with_booked_totals()
    {
        var overviews = _gnc.GetInvoiceOverviews();
        // Overviews come back newest first, draft included.
        Assert.Equal(new[] { "000006", "000005", "000004", "000003", "000002", "000001" }, overviews.Select(o => o.InvoiceId));
        var paid = overviews.Single(o => o.InvoiceId == "000005");
        // A fully paid invoice: total and payed are both 595.00, so the amount to pay is 0.
        Assert.Equal(("Acme Inc.", 595.00M, 595.00M, 0M), (paid.CustomerName, paid.Total, paid.Payed, paid.AmountToPay));
        Assert.Equal(new DateTime(2026, 12, 1), overviews.Single(o => o.InvoiceId == "000005").DueDate!.Value.Date);
        // The draft has not been posted, so it has no invoice date and Booked is false.
        var draft = overviews.Single(o => o.InvoiceId == "000006");
        Assert.Null(draft.InvoiceDate);
        Assert.False(draft.Booked);
    }

    [Fact]
    public void Percent_discount_before_tax()
    {
        var inv = Read("000001");
        // Tax is 19 % of the net sum: 904.90 × 0.19 = 171.931, which rounds to 171.93, and 904.90
        // + 171.93 gives the gross 1076.83.
        Assert.Equal((904.90M, 171.93M, 1076.83M, 0M, 1076.83M), (inv.NetAmountSum, inv.TaxSum, inv.GrossAmountSum, inv.Payed!.Value, inv.AmountToPay!.Value));
        var consulting = (InvoiceEntry)inv.Items[0]!;
        // A 10 % discount taken before tax: 950.00 less 95.00 leaves the net 855.00, and 19 % of
        // 855.00 gives the tax of 162.45.
        Assert.Equal((855.00M, 95.00M, 162.45M, 19M), (consulting.NetAmount, consulting.DiscountValue, consulting.TaxValue, consulting.TaxPercent));
        Assert.Equal("de-DE", inv.CI!.Name);
        Assert.Equal(InvoiceTypes.CommercialInvoice, inv.InvoiceTypeName);
        Assert.Equal("Rechnung", inv.InvoiceType);
        Assert.Equal(new DateTime(2026, 10, 31), inv.DeliveryDate);
        Assert.Equal(new DateTime(2026, 11, 17), inv.DueDate!.Value.Date);
        Assert.Equal(("DE987654321", "04011000-12345-34"), (inv.Buyer!.Company!.Vat, inv.Buyer.BuyerReference));
        Assert.Equal(("Hauptstraße 5", "10115", "Berlin", "DE"), (inv.Buyer.Address!.Street, inv.Buyer.Address.PostCode, inv.Buyer.Address.City, inv.Buyer.Address.CountryCode));
        var seller = inv.Seller!;
        Assert.Equal(("Beispiel Software GmbH", "DE123456789", "143/123/45678"), (seller.Company!.Name, seller.Company.Vat, seller.Company.TaxRegistration));
        Assert.Equal(("Beispielweg 1", "80331", "München", "DE", "Max Beispiel"), (seller.Address!.Street, seller.Address.PostCode, seller.Address.City, seller.Address.CountryCode, seller.Address.Contact));
        Assert.Equal("DE02120300000000202051", seller.Account!.IBAN);
        Assert.Equal("Payable within 14 days without deduction", inv.TermsDescription);
    }

    [Fact]
    public void Mixed_rates_with_tax_included_on_one_line()
    {
        var inv = Read("000002");
        Assert.Equal((160.00M, 23.20M, 183.20M), (inv.NetAmountSum, inv.TaxSum, inv.GrossAmountSum));
        // There is one tax entry per rate, ordered by rate: 7 % of 60.00 is 4.20 and 19 % of
        // 100.00 is 19.00, which adds up to the 23.20 of the invoice.
        Assert.Equal(new[] { (7M, 60.00M, 4.20M), (19M, 100.00M, 19.00M) }, inv.TaxEntries.Select(t => (t.TaxRate, t.Netto, t.TaxSum)));
        // The line entered with tax included still shows a price of 100.00, matching its net in
        // the 19 % entry.
        Assert.Equal(100.00M, ((InvoiceEntry)inv.Items[1]!).Price);
        Assert.True(inv.HasMultipleVat);
        Assert.Equal(("PRJ-42", "CT-2026-1", "J001"), (inv.ProjectId, inv.Contract, inv.PurchaseOrder));
        Assert.Equal("Muster GmbH", inv.Buyer!.Company!.Name);
    }

    [Fact]
    public void Reverse_charge_without_tax_takes_the_category_from_the_notes()
    {
        var inv = Read("000003");
        Assert.Equal((960.00M, 0M, 960.00M), (inv.NetAmountSum, inv.TaxSum, inv.GrossAmountSum));
        // Every line carries category AE and no tax is charged. The single tax code, with its
        // exemption code and reason, comes from the invoice notes.
        Assert.All(inv.Items, i => Assert.Equal("AE", i!.TaxCategory));
        var tax = Assert.Single(inv.TaxCodes);
        Assert.Equal(("AE", "VATEX-EU-AE", "Reverse charge"), (tax.TaxCategory, tax.VatexCode, tax.TaxReason));
        Assert.Equal("en-GB", inv.CI!.Name);
        var address = inv.Buyer!.Address!;
        Assert.Equal(("10 Fleet Street", "EC4Y 1AA", "London", "GB"), (address.Street, address.PostCode, address.City, address.CountryCode));
    }

    [Fact]
    public void Credit_note_has_its_type_positive_figures_and_no_due_date()
    {
        var inv = Read("000004");
        Assert.Equal(InvoiceTypes.CreditNote, inv.InvoiceTypeName);
        Assert.Equal("Gutschrift", inv.InvoiceType);
        // A credit note in the book is read with positive sums, the same shape as an invoice.
        Assert.Equal((49.90M, 9.48M, 59.38M, 0M, 59.38M), (inv.NetAmountSum, inv.TaxSum, inv.GrossAmountSum, inv.Payed!.Value, inv.AmountToPay!.Value));
        Assert.Equal(1M, inv.Items[0]!.Quantity);
        Assert.Null(inv.DueDate);
    }

    [Fact]
    public void Negative_or_zero_quantities_and_a_broken_book()
    {
        // the credit note's lines entered as negative quantities; no quantity on the line with tax included
        Book.Sql(_file, "UPDATE entries SET quantity_num = -quantity_num WHERE invoice = '79ee689c645446248ade1c521e9c8504';"
            + "UPDATE entries SET quantity_num = 0 WHERE description = 'Software licence'");
        var credit = Read("000004");
        // With negated quantities, every sum turns negative.
        Assert.Equal((-49.90M, -9.48M, -59.38M), (credit.NetAmountSum, credit.TaxSum, credit.GrossAmountSum));
        var licence = (InvoiceEntry)Read("000002").Items[1]!;
        // With a zero quantity the line's net becomes 0, while its price stays 100.00.
        Assert.Equal((0M, 100.00M), (licence.NetAmount, licence.Price));

        // An empty file is an empty SQLite database, so every table is gone. GetInvoice then
        // returns an invalid invoice that keeps the id and the database message instead of
        // throwing.
        File.WriteAllBytes(_file, []);
        var broken = _gnc.GetInvoice("000001")!;
        Assert.Equal((false, "000001"), (broken.Valid, broken.InvoiceId));
        Assert.Contains("no such table", broken.ErrorMsg);
    }

    [Fact]
    public void Paid_invoice_has_nothing_left_to_pay()
    {
        var inv = Read("000005");
        Assert.Equal((500M, 95M, 595M, 595M, 0M), (inv.NetAmountSum, inv.TaxSum, inv.GrossAmountSum, inv.Payed!.Value, inv.AmountToPay!.Value));
        Assert.True(inv.AllPayed);
        var address = inv.Buyer!.Address!;
        Assert.Equal(("Springfield", "IL", "62701", "US", "en-US"), (address.City, address.SubCountry, address.PostCode, address.CountryCode, inv.CI!.Name));
    }

    [Fact]
    public void Accounts_balances_and_transactions_for_other_callers()
    {
        // FindAccount takes a name, a numeric code, or a regular expression when the flag is true,
        // and returns null for an unknown name.
        Assert.Equal("1200", _gnc.FindAccount("Bank")!.Code);
        Assert.Equal("Bank", _gnc.FindAccount(1200)!.Name);
        Assert.Equal("Accounts Receivable", _gnc.FindAccount("^accounts", true)!.Name);
        Assert.Equal(AccountTypes.RECEIVABLE, _gnc.FindAccount("Accounts Receivable")!.AccountType);
        Assert.Null(_gnc.FindAccount("Nope"));

        // The November bank movements are 10000 − 23.80 − 800 + 595 = 9771.20.
        Assert.Equal(9771.20M, _gnc.NodeBalance("Bank", "202611", "202611", out var error));
        // Leaving out positive values keeps only −23.80 − 800 = −823.80, so these are the only
        // bank debits in 2026.
        Assert.Equal(-823.80M, _gnc.NodeBalance("Bank", "2026", "2026", out error, includePositivValues: false));
        Assert.Equal(0M, _gnc.NodeBalance("Bank", "202610", "202610", out error));
        // An unknown account or a malformed period gives null, with the reason in the out
        // parameter.
        Assert.Null(_gnc.NodeBalance("Nope", "2026", "2026", out error));
        Assert.Contains("Unknown account", error);
        Assert.Null(_gnc.NodeBalance("Bank", "20x6", "2026", out error));

        // The bounds may name single days in yyyyMMdd form.
        var transactions = _gnc.GetTransactions("Bank", "20261101", "20261130", out error)!;
        Assert.Equal(new[] { 10000M, -23.80M, -800M, 595M }, transactions.OrderBy(t => t.TransactionRef!.Date).Select(t => t.Value));
        Assert.Contains(transactions, t => t.TransactionRef!.Description == "Office rent");
    }

    [Fact]
    public void AddTransaction_books_balanced_splits_and_refuses_others()
    {
        Assert.False(_gnc.IsLocked);
        // The two splits, 12.34 and −12.34, balance, so the booking succeeds and the bank's
        // December balance moves by −12.34.
        Assert.True(_gnc.AddTransaction(new DateTime(2026, 12, 2, 12, 0, 0), "Coffee", "Office", 12.34M, "Bank", -12.34M, out var error), error);
        Assert.Equal(-12.34M, _gnc.NodeBalance("Bank", "202612", "202612", out error));
        Assert.Equal("Coffee", _gnc.GetTransactions("Office", "202612", "202612", out error)!.Single().TransactionRef!.Description);

        // Splits of 100 and −99.99 do not sum to 0, so the transaction is refused with an error.
        Assert.False(_gnc.AddTransaction(DateTime.Now, "Broken", "Office", 100M, "Bank", -99.99M, out error));
        Assert.Contains("Sum of splits must be 0.0", error);
        Assert.False(_gnc.AddTransaction(DateTime.Now, "Unknown", "Office", 1M, "Nope", -1M, out error));
        Assert.Contains("Unknown account", error);

        // east of UTC, local midnight is posted on its own day
        var tz = Environment.GetEnvironmentVariable("TZ");
        // TZ is process-wide. ClearCachedData makes TimeZoneInfo.Local read it again, and the
        // finally block restores it even if the assertion throws.
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Assert.True(_gnc.AddTransaction(new DateTime(2026, 12, 3), "Midnight", "Office", 1M, "Bank", -1M, out error), error);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
        // Midnight in Berlin is 23:00 UTC on the day before, yet the posted date kept in slots is
        // the local day.
        Assert.Equal("20261203", Book.Sql(_file, "SELECT gdate_val FROM slots JOIN transactions ON obj_guid = guid WHERE description = 'Midnight'"));

        // a database error on the second split leaves nothing booked
        Book.Sql(_file, "CREATE TRIGGER refuse BEFORE INSERT ON splits WHEN (SELECT count(*) FROM splits WHERE tx_guid = NEW.tx_guid) = 1 "
            + "BEGIN SELECT RAISE(ABORT, 'second split refused'); END");
        Assert.False(_gnc.AddTransaction(DateTime.Now, "Refused", "Office", 1M, "Bank", -1M, out error));
        Assert.Contains("second split refused", error);
        // The count is 0, so the transaction row written before the splits was rolled back as
        // well.
        Assert.Equal(0L, Book.Sql(_file, "SELECT count(*) FROM transactions WHERE description = 'Refused'"));
    }

    [Fact]
    public void Notes_round_trip_through_ParseNotes_and_CreateNotes()
    {
        // Keys are read case-insensitively ("VAT" is found as "vat") with the value trimmed. A
        // line without a colon becomes a key with an empty value, and \n and \r\n both end a line.
        var notes = GnuCashHelper.ParseNotes("VAT: DE1\nplain line\r\n:odd");
        Assert.Equal("DE1", notes["vat"]);
        Assert.Equal(string.Empty, notes["plain line"]);
        // Writing the parsed notes back and parsing them again gives the same dictionary.
        Assert.Equal(notes, GnuCashHelper.ParseNotes(GnuCashHelper.CreateNotes(notes)));
    }
}

/// <summary>Runs alone: one case sets the process's time zone.</summary>
[CollectionDefinition(nameof(GnuCashBookTests), DisableParallelization = true)]
public class GnuCashBookCollection { }
