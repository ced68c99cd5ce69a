/*
 * Builds XRechnung (CII) XML from the sample book's invoices with Core.eInvoice and reads figures,
 * parties and references back from it through the CII aggregate namespace. The static Generate is
 * also used by the validation tests, and it asserts that generation succeeds. Further cases show
 * that missing required values fail and name the business term, and that TryEmbedIntoPDF either
 * writes a separate ZUGFeRD file or changes the PDF in place, each holding the XML as an embedded
 * file with matching XMP metadata.
 */
using System.Xml.Linq;
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using log4net;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace eInvoice.Tests;

/// <summary>
/// XRechnung (CII) and ZUGFeRD made from the sample book's invoices.
/// </summary>
public class XRechnungTests : IDisposable
{
    private static readonly ILog Log = LogManager.GetLogger("tests");
    /// <summary>
    /// The namespace of CII's reusable aggregates, which holds most of the elements read here.
    /// </summary>
    private static readonly XNamespace Ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
    private readonly GnuCashHelper _gnc = Book.Open();

    public void Dispose() => _gnc.Dispose();

    /// <summary>
    /// Generates into a byte array passed by reference, fails the case on an error result, and
    /// returns the eInvoice so that a caller can embed the same XML afterwards.
    /// </summary>
    public static XDocument Generate(Invoice invoice, out Core.eInvoice einvoice)
    {
        einvoice = new Core.eInvoice(Log, invoice);
        byte[] data = [];
        var result = einvoice.TryGenerate(ref data);
        Assert.True(result.IsSuccess, result.ErrorMessage);
        return XDocument.Load(new MemoryStream(data));
    }

    private XDocument Generate(string id) => Generate(_gnc.GetInvoice(id)!, out _);

    /// <summary>
    /// The root's second child is the exchanged document, whose ID is the invoice number.
    /// </summary>
    private static string Id(XDocument doc) => doc.Root!.Elements().ElementAt(1).Element(Ram + "ID")!.Value;

    /// <summary>
    /// Takes the first match anywhere below the node and throws if there is none.
    /// </summary>
    private static string Value(XContainer doc, string name) => doc.Descendants(Ram + name).First().Value;

    /// <summary>
    /// Only the header-level tax breakdown is read, as category, rate, basis and tax, not the tax
    /// elements of each line.
    /// </summary>
    private static IEnumerable<(string, string, string, string)> Breakdown(XDocument doc) =>
        doc.Descendants(Ram + "ApplicableHeaderTradeSettlement").Elements(Ram + "ApplicableTradeTax")
            .Select(t => (Value(t, "CategoryCode"), Value(t, "RateApplicablePercent"), Value(t, "BasisAmount"), Value(t, "CalculatedAmount")));

    [Fact]
    public void Invoice_with_discount_carries_its_figures_and_parties()
    {
        var doc = Generate("000001");
        Assert.Equal(Core.eInvoice.GuidelineId, Value(doc, "GuidelineSpecifiedDocumentContextParameter"));
        // 380 is the type code of a commercial invoice and 381 of a credit note. Dates are written
        // as yyyyMMdd.
        Assert.Equal(("000001", "380", "20261103"), (Id(doc), Value(doc, "TypeCode"), Value(doc, "IssueDateTime")));
        var sum = doc.Descendants(Ram + "SpecifiedTradeSettlementHeaderMonetarySummation").Single();
        // The summation holds line total, tax basis, tax total, grand total, prepaid and due, in
        // that order. The line total and the tax basis are equal because the discount sits on a
        // line, not on the document.
        Assert.Equal(new[] { "904.90", "904.90", "171.93", "1076.83", "0.00", "1076.83" }, sum.Elements().Select(e => e.Value));
        Assert.Equal(new[] { ("S", "19", "904.90", "171.93") }, Breakdown(doc));
        // Dropping the last match removes the summation's own LineTotalAmount and leaves the two
        // line totals, 855.00 + 49.90 = 904.90.
        Assert.Equal(new[] { "855.00", "49.90" }, doc.Descendants(Ram + "LineTotalAmount").SkipLast(1).Select(e => e.Value));
        Assert.Equal("04011000-12345-34", Value(doc, "BuyerReference"));
        var seller = doc.Descendants(Ram + "SellerTradeParty").Single();
        Assert.Equal(("Beispiel Software GmbH", "München", "DE123456789", "143/123/45678"),
            (Value(seller, "Name"), Value(seller, "CityName"), seller.Descendants(Ram + "ID").First().Value, seller.Descendants(Ram + "ID").Last().Value));
        Assert.Equal(("DE02120300000000202051", "20261117", "20261031"), (Value(doc, "IBANID"), Value(doc, "DueDateDateTime"), Value(doc, "OccurrenceDateTime")));
    }

    [Fact]
    public void Mixed_rates_give_one_breakdown_per_rate_and_the_references()
    {
        var doc = Generate("000002");
        Assert.Equal(new[] { ("S", "7", "60.00", "4.20"), ("S", "19", "100.00", "19.00") }, Breakdown(doc));
        Assert.Equal("183.20", Value(doc, "GrandTotalAmount"));
        Assert.Equal(("J001", "CT-2026-1", "PRJ-42"),
            (Value(doc.Descendants(Ram + "BuyerOrderReferencedDocument").Single(), "IssuerAssignedID"),
             Value(doc.Descendants(Ram + "ContractReferencedDocument").Single(), "IssuerAssignedID"),
             Value(doc.Descendants(Ram + "SpecifiedProcuringProject").Single(), "ID")));
    }

    [Fact]
    public void Reverse_charge_and_credit_note()
    {
        var doc = Generate("000003");
        var tax = doc.Descendants(Ram + "ApplicableHeaderTradeSettlement").Elements(Ram + "ApplicableTradeTax").Single();
        // Reverse charge gives rate 0 and tax 0.00, with the reason and its code taken from the
        // invoice.
        Assert.Equal(("AE", "0", "0.00", "Reverse charge", "VATEX-EU-AE"),
            (Value(tax, "CategoryCode"), Value(tax, "RateApplicablePercent"), Value(tax, "CalculatedAmount"), Value(tax, "ExemptionReason"), Value(tax, "ExemptionReasonCode")));
        Assert.Equal("960.00", Value(doc, "DuePayableAmount"));

        var credit = Generate("000004");
        Assert.Equal("381", Value(credit, "TypeCode"));
        // The credit note keeps a positive quantity of 1.
        Assert.Equal(("59.38", "1"), (Value(credit, "GrandTotalAmount"), Value(credit, "BilledQuantity")));
        Assert.Equal("Refund for invoice 000001", Value(credit, "Content"));

        var paid = Generate("000005");
        // The amount already paid appears as prepaid 595.00, which leaves 0.00 due.
        Assert.Equal(("595.00", "0.00"), (Value(paid, "TotalPrepaidAmount"), Value(paid, "DuePayableAmount")));
    }

    [Fact]
    public void Missing_required_values_fail_and_name_them()
    {
        var invoice = _gnc.GetInvoice("000003")!;
        // Removing the buyer reference must fail generation with an error that names BT-10.
        invoice.Buyer!.BuyerReference = null;
        byte[] data = [];
        var result = new Core.eInvoice(Log, invoice).TryGenerate(ref data);
        Assert.True(result.IsFailure);
        Assert.Contains("BT-10 buyer reference", result.ErrorMessage);

        // The unposted draft has no invoice date, so the error names BT-2.
        result = new Core.eInvoice(Log, _gnc.GetInvoice("000006")!).TryGenerate(ref data);
        Assert.Contains("BT-2 invoice date", result.ErrorMessage);
        // Embedding into a PDF file that does not exist returns a failure result.
        Assert.True(new Core.eInvoice(Log, invoice).TryEmbedIntoPDF("none.pdf", true).IsFailure);
    }

    [Fact]
    public void XRechnung_is_embedded_as_ZUGFeRD()
    {
        var pdf = Path.Combine(Path.GetTempPath(), $"plain-{Guid.NewGuid():N}.pdf");
        // A one-page PDF made with PdfSharp, to embed into.
        using (var plain = new PdfDocument())
        {
            plain.AddPage();
            plain.Save(pdf);
        }
        var original = File.ReadAllBytes(pdf);
        Generate(_gnc.GetInvoice("000001")!, out var einvoice);

        // With true, the source PDF is left byte for byte as it was. With false, the same file is
        // then changed in place. The loop checks both results.
        Assert.True(einvoice.TryEmbedIntoPDF(pdf, true).IsSuccess);
        Assert.Equal(original, File.ReadAllBytes(pdf));
        Assert.True(einvoice.TryEmbedIntoPDF(pdf, false).IsSuccess);

        foreach (var file in new[] { Core.eInvoice.ZugferdFileName(pdf), pdf })
        {
            using var doc = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            var catalog = doc.Internals.Catalog;
            // The embedded-files name tree lists pairs: the name at index 0 and a reference to its
            // file specification at index 1.
            var names = catalog.Elements.GetDictionary("/Names")!.Elements.GetDictionary("/EmbeddedFiles")!.Elements.GetArray("/Names")!;
            Assert.Equal("xrechnung.xml", names.Elements.GetString(0));
            var spec = (PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)names.Elements[1]).Value;
            Assert.Equal("/Alternative", spec.Elements.GetName("/AFRelationship"));
            var embedded = spec.Elements.GetDictionary("/EF")!.Elements.GetDictionary("/F")!;
            // UnfilteredValue gives the stream decoded, so the XML can be parsed.
            var xml = XDocument.Load(new MemoryStream(embedded.Stream.UnfilteredValue));
            Assert.Equal("000001", Id(xml));
            // The catalog's XMP metadata must name the conformance level and the embedded file
            // name.
            var xmp = System.Text.Encoding.UTF8.GetString(catalog.Elements.GetDictionary("/Metadata")!.Stream.UnfilteredValue);
            Assert.Contains("<fx:ConformanceLevel>XRECHNUNG</fx:ConformanceLevel>", xmp);
            Assert.Contains("<fx:DocumentFileName>xrechnung.xml</fx:DocumentFileName>", xmp);
        }
    }
}
