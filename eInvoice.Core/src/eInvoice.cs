/*
 * Turns one IInvoice into an XRechnung in UN/CEFACT CII syntax, then can embed that XML into an
 * existing PDF as a ZUGFeRD attachment. TryGenerate first gathers every missing required value and
 * checks the invoice's totals against its lines. Only then does it build the XDocument from small
 * element helpers that drop empty optional parts. The bytes are kept in _xml, so TryEmbedIntoPDF
 * works only after a successful TryGenerate on the same instance. Embedding adds a file
 * specification through PDFsharp, saves, and appends an incremental update that swaps in ZUGFeRD
 * XMP metadata.
 */
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Interfaces;
using log4net;
using Microsoft.Extensions.Configuration;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace eInvoice.Core;

/// <summary>
/// Creates the XRechnung 3.0 (UN/CEFACT CII D16B) of one invoice and embeds it into a PDF as a
/// ZUGFeRD 2.x document (profile XRECHNUNG).
/// </summary>
public class eInvoice
{
    /// <summary>
    /// Written as the specification identifier (BT-24). BusinessProcessId goes into the business
    /// process parameter (BT-23).
    /// </summary>
    public const string GuidelineId = "urn:cen.eu:en16931:2017#compliant#urn:xeinkauf.de:kosit:xrechnung_3.0";
    public const string BusinessProcessId = "urn:fdc:peppol.eu:2017:poacc:billing:01:1.0";
    /// <summary>
    /// Used as the attachment's file name, as its key in the /EmbeddedFiles name tree and as
    /// fx:DocumentFileName in the XMP.
    /// </summary>
    public const string XmlFileName = "xrechnung.xml";

    /// <summary>
    /// Every business element is created in Ram through R. Rsm holds only the root and its three
    /// sections, Udt holds the date strings, and Qdt is only declared with a prefix.
    /// </summary>
    static readonly XNamespace Rsm = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100";
    static readonly XNamespace Ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
    static readonly XNamespace Udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100";
    static readonly XNamespace Qdt = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100";

    /// <summary>Categories whose tax breakdown carries an exemption reason and VATEX code.</summary>
    static readonly HashSet<string> ExemptCategories = new(StringComparer.OrdinalIgnoreCase) { "AE", "E", "K", "G", "O", "Z" };

    /// <summary>
    /// Shared by all instances. A constructor uses it only when called with a null log.
    /// </summary>
    private static ILog? _defaultLog;

    private readonly ILog? _log;
    private readonly IInvoice _invoice;
    /// <summary>
    /// Holds the last XRechnung produced by TryGenerate. It stays null until a run succeeds, and
    /// TryEmbedIntoPDF reports that as nothing to embed.
    /// </summary>
    private byte[]? _xml;

    /// <summary>
    /// Keeps the log for the instances that follow.
    /// </summary>
    public static void SetConfiguration(ILog log, IConfiguration config, IReadOnlyDictionary<string, string> aliasTable)
    {
        _defaultLog = log;
    }

    public eInvoice(ILog log, IInvoice invoice)
    {
        _log = log ?? _defaultLog;
        _invoice = invoice;
    }

    /// <summary>
    /// Fills data with the XRechnung of the invoice; fails, naming the value, where a value that
    /// XRechnung requires is missing.
    /// </summary>
    public Result TryGenerate(ref byte[] data)
    {
        var inv = _invoice;
        var nr = inv.InvoiceId;
        // Problems are collected instead of returned one at a time, so one failure lists every
        // missing value joined by "; ". Blank or whitespace-only text counts as missing.
        var missing = new List<string>();
        void Require(string? value, string what)
        {
            if (string.IsNullOrWhiteSpace(value)) missing.Add(what);
        }

        // Missing parties become empty objects, so each absent field is reported by Require
        // instead of causing a null dereference. Nothing is written back to the invoice.
        var seller = inv.Seller ?? new SellerData();
        var sellerCompany = seller.Company ?? new CompanyData();
        var sellerAddress = seller.Address ?? new AddressData();
        var buyer = inv.Buyer ?? new CustomerData();
        var buyerAddress = buyer.Address ?? new AddressData();
        var account = seller.Account ?? new BankAccount();

        Require(nr, "BT-1 invoice number (the invoice's id)");
        if (inv.InvoiceDate == null) missing.Add("BT-2 invoice date (the invoice is not posted)");
        Require(inv.Currency, "BT-5 currency (the invoice's currency)");
        Require(buyer.BuyerReference, "BT-10 buyer reference (the customer's notes, setting BuyerRefNotes)");
        Require(sellerCompany.Name, "BT-27 seller name (book options: Company Name)");
        Require(sellerAddress.City, "BT-37 seller city (book options: Company Address)");
        Require(sellerAddress.PostCode, "BT-38 seller post code (book options: Company Address)");
        Require(sellerAddress.CountryCode, "BT-40 seller country (book options: Company Address or setting DefaultCountry)");
        Require(sellerAddress.Contact, "BT-41 seller contact (book options: Company Contact Person)");
        Require(sellerAddress.Phone, "BT-42 seller phone (book options: Company Phone Number)");
        Require(sellerAddress.Mail, "BT-43/BT-34 seller email (book options: Company Email Address)");
        // Either identifier is enough; both are written when present.
        if (string.IsNullOrWhiteSpace(sellerCompany.Vat) && string.IsNullOrWhiteSpace(sellerCompany.TaxRegistration))
            missing.Add("BT-31/BT-32 seller VAT id or tax number (book options: Company ID or Tax Number)");
        Require(buyer.Company?.Name, "BT-44 buyer name (the customer's name)");
        Require(buyerAddress.City, "BT-52 buyer city (the customer's address)");
        Require(buyerAddress.PostCode, "BT-53 buyer post code (the customer's address)");
        Require(buyerAddress.CountryCode, "BT-55 buyer country (the customer's address or setting DefaultCountry)");
        Require(buyerAddress.Mail, "BT-49 buyer electronic address (the customer's email)");
        Require(account.IBAN, "BT-84 IBAN (setting AccountIBAN)");
        // Null entries are dropped. The remaining lines feed the tax breakdown, the sums and the
        // XML lines.
        var items = inv.Items.Where(i => i != null).Select(i => i!).ToList();
        if (items.Count == 0) missing.Add("BG-25 invoice lines (the invoice has none)");
        if (missing.Count > 0)
        {
            return Result.Failure($"Nr:{nr}: XRechnung requires: " + string.Join("; ", missing));
        }

        // tax breakdown: one per category and rate, the tax computed from its basis (BR-S-09)
        var breakdown = items.GroupBy(i => (Category: i.TaxCategory ?? "S", Rate: i.TaxPercent))
            .Select(g => (g.Key.Category, g.Key.Rate, Basis: g.Sum(i => i.NetAmount),
                          Tax: Math.Round(g.Sum(i => i.NetAmount) * g.Key.Rate / 100M, 2, MidpointRounding.AwayFromZero),
                          Data: g.First().TaxData))
            .OrderBy(b => b.Rate).ThenBy(b => b.Category).ToList();
        // The breakdown groups lines by category (S when none) and rate, rounding each group's tax
        // once from its summed basis. For example, two lines of 0.02 at 19 % give 0.04 × 19 / 100
        // = 0.0076, rounded to 0.01, so a TaxSum of 0.00 fails below. lineTotal is the plain sum
        // of the lines' net amounts.
        var lineTotal = items.Sum(i => i.NetAmount);
        var prepaid = inv.Payed ?? 0M;
        // AmountToPay wins when set; otherwise due is gross minus prepaid, e.g. 119.00 − 19.00 =
        // 100.00.
        var due = inv.AmountToPay ?? inv.GrossAmountSum - prepaid;
        var sums = new List<string>();
        // All four rules compare decimals exactly with no tolerance, and every broken rule is
        // listed. The last rule can only fail when AmountToPay was delivered, since the fallback
        // above satisfies it.
        if (lineTotal != inv.NetAmountSum) sums.Add($"lines {lineTotal} <> net total {inv.NetAmountSum}");
        if (breakdown.Sum(b => b.Tax) != inv.TaxSum) sums.Add($"tax per rate {breakdown.Sum(b => b.Tax)} <> tax total {inv.TaxSum}");
        if (lineTotal + inv.TaxSum != inv.GrossAmountSum) sums.Add($"net + tax {lineTotal + inv.TaxSum} <> gross {inv.GrossAmountSum}");
        if (inv.GrossAmountSum - prepaid != due) sums.Add($"gross - paid {inv.GrossAmountSum - prepaid} <> due {due}");
        if (sums.Count > 0)
        {
            return Result.Failure($"Nr:{nr}: The invoice's figures break the sums of EN 16931: " + string.Join("; ", sums));
        }
        // Only a positive due amount needs BT-9 or BT-20. A fully paid invoice or a negative due
        // passes without either.
        if (due > 0 && inv.DueDate == null && string.IsNullOrWhiteSpace(inv.TermsDescription))
        {
            return Result.Failure($"Nr:{nr}: XRechnung requires BT-9 due date or BT-20 payment terms (bill terms or setting PaymentTerms) for an amount due");
        }

        // Not null here, because Require rejected a blank currency.
        var cur = inv.Currency!;
        // Child order follows the sequence the CII schema demands, so moving an element can break
        // validation. Helpers that return null leave no element, since LINQ to XML skips null
        // content. TypeCode 380 marks an invoice and 381 a credit note. Payment means 58 is a SEPA
        // credit transfer. Both parties' e-mail goes out with scheme EM. A blank project name
        // falls back to the project id.
        var doc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
            new XElement(Rsm + "CrossIndustryInvoice",
                new XAttribute(XNamespace.Xmlns + "rsm", Rsm), new XAttribute(XNamespace.Xmlns + "ram", Ram),
                new XAttribute(XNamespace.Xmlns + "qdt", Qdt), new XAttribute(XNamespace.Xmlns + "udt", Udt),
                new XElement(Rsm + "ExchangedDocumentContext",
                    R("BusinessProcessSpecifiedDocumentContextParameter", R("ID", BusinessProcessId)),
                    R("GuidelineSpecifiedDocumentContextParameter", R("ID", GuidelineId))),
                new XElement(Rsm + "ExchangedDocument",
                    R("ID", nr),
                    R("TypeCode", inv.InvoiceTypeName == InvoiceTypes.CreditNote ? "381" : "380"),
                    R("IssueDateTime", Date(inv.InvoiceDate)),
                    (inv.Notes?.List ?? Array.Empty<string>()).Select(n => R("IncludedNote", R("Content", n)))),
                new XElement(Rsm + "SupplyChainTradeTransaction",
                    items.Select(Line),
                    R("ApplicableHeaderTradeAgreement",
                        R("BuyerReference", buyer.BuyerReference),
                        R("SellerTradeParty",
                            R("Name", sellerCompany.Name),
                            Opt("Description", sellerCompany.LegalInformation),
                            string.IsNullOrWhiteSpace(sellerCompany.TradingName) ? null : R("SpecifiedLegalOrganization", R("TradingBusinessName", sellerCompany.TradingName)),
                            R("DefinedTradeContact", R("PersonName", sellerAddress.Contact),
                                R("TelephoneUniversalCommunication", R("CompleteNumber", sellerAddress.Phone)),
                                R("EmailURIUniversalCommunication", R("URIID", sellerAddress.Mail))),
                            Address(sellerAddress),
                            R("URIUniversalCommunication", R("URIID", new XAttribute("schemeID", "EM"), sellerAddress.Mail)),
                            TaxRegistration("VA", sellerCompany.Vat),
                            TaxRegistration("FC", sellerCompany.TaxRegistration)),
                        R("BuyerTradeParty",
                            Opt("ID", buyer.Id),
                            R("Name", buyer.Company!.Name),
                            string.IsNullOrWhiteSpace(buyerAddress.Contact) ? null : R("DefinedTradeContact", R("PersonName", buyerAddress.Contact)),
                            Address(buyerAddress),
                            R("URIUniversalCommunication", R("URIID", new XAttribute("schemeID", "EM"), buyerAddress.Mail)),
                            TaxRegistration("VA", buyer.Company.Vat)),
                        Reference("SellerOrderReferencedDocument", inv.SalesOrder),
                        Reference("BuyerOrderReferencedDocument", inv.PurchaseOrder),
                        Reference("ContractReferencedDocument", inv.Contract),
                        string.IsNullOrWhiteSpace(inv.ProjectId) ? null
                            : R("SpecifiedProcuringProject", R("ID", inv.ProjectId), R("Name", string.IsNullOrWhiteSpace(inv.ProjectName) ? inv.ProjectId : inv.ProjectName))),
                    R("ApplicableHeaderTradeDelivery",
                        inv.DeliveryDate == null ? null : R("ActualDeliverySupplyChainEvent", R("OccurrenceDateTime", Date(inv.DeliveryDate)))),
                    R("ApplicableHeaderTradeSettlement",
                        R("InvoiceCurrencyCode", cur),
                        R("SpecifiedTradeSettlementPaymentMeans",
                            R("TypeCode", "58"),
                            R("PayeePartyCreditorFinancialAccount", R("IBANID", account.IBAN), Opt("AccountName", account.Owner)),
                            string.IsNullOrWhiteSpace(account.BIC) ? null : R("PayeeSpecifiedCreditorFinancialInstitution", R("BICID", account.BIC))),
                        breakdown.Select(b => R("ApplicableTradeTax",
                            R("CalculatedAmount", Amount(b.Tax)),
                            R("TypeCode", "VAT"),
                            ExemptCategories.Contains(b.Category) ? Opt("ExemptionReason", b.Data?.TaxReason) : null,
                            R("BasisAmount", Amount(b.Basis)),
                            R("CategoryCode", b.Category),
                            ExemptCategories.Contains(b.Category) ? Opt("ExemptionReasonCode", b.Data?.VatexCode) : null,
                            R("RateApplicablePercent", Number(b.Rate)))),
                        string.IsNullOrWhiteSpace(inv.TermsDescription) && inv.DueDate == null ? null
                            : R("SpecifiedTradePaymentTerms", Opt("Description", inv.TermsDescription),
                                inv.DueDate == null ? null : R("DueDateDateTime", Date(inv.DueDate))),
                        R("SpecifiedTradeSettlementHeaderMonetarySummation",
                            R("LineTotalAmount", Amount(lineTotal)),
                            R("TaxBasisTotalAmount", Amount(lineTotal)),
                            R("TaxTotalAmount", new XAttribute("currencyID", cur), Amount(inv.TaxSum)),
                            R("GrandTotalAmount", Amount(inv.GrossAmountSum)),
                            R("TotalPrepaidAmount", Amount(prepaid)),
                            R("DuePayableAmount", Amount(due)))))));

        // The bytes go to the caller through data and to _xml for a later TryEmbedIntoPDF.
        using var ms = new MemoryStream();
        doc.Save(ms);
        data = ms.ToArray();
        _xml = data;
        _log?.Debug($"Nr:{nr}: XRechnung generated ({data.Length} bytes)");
        return Result.Success();
    }

    /// <summary>
    /// Embeds the generated XRechnung into pdfFile as ZUGFeRD (attachment xrechnung.xml, XMP fx
    /// metadata). With keepOrgPDF the file stays and the result is written beside it.
    /// </summary>
    public Result TryEmbedIntoPDF(string pdfFile, bool keepOrgPDF)
    {
        // Enforces the call order: generate first, then embed.
        if (_xml == null)
            return Result.Failure($"Nr:{_invoice.InvoiceId}: TryGenerate has not run, no XRechnung to embed");
        // With keepOrgPDF the source is only read and the result goes to the -zugferd file;
        // otherwise the source is overwritten.
        var target = keepOrgPDF ? ZugferdFileName(pdfFile) : pdfFile;
        try
        {
            using (var document = PdfReader.Open(pdfFile, PdfDocumentOpenMode.Modify))
            {
                var now = DateTime.Now;
                // Builds the embedded file stream. /Params carries its size in bytes and a local
                // modification time in the PDF form "D:" followed by yyyyMMddHHmmss.
                var embedded = new PdfDictionary(document);
                embedded.Elements.SetName("/Type", "/EmbeddedFile");
                embedded.Elements.SetName("/Subtype", "/text/xml");
                var param = new PdfDictionary(document);
                param.Elements.SetInteger("/Size", _xml.Length);
                param.Elements.SetString("/ModDate", $"D:{now:yyyyMMddHHmmss}");
                embedded.Elements["/Params"] = param;
                embedded.CreateStream(_xml);
                // AddObject makes the dictionary an indirect object, so /F, /UF and the name tree
                // can reference it.
                document.Internals.AddObject(embedded);

                var fileRefs = new PdfDictionary(document);
                fileRefs.Elements.SetReference("/F", embedded);
                fileRefs.Elements.SetReference("/UF", embedded);
                // Builds the file specification. /AFRelationship /Alternative marks the XML as an
                // alternative form of the document's content.
                var spec = new PdfDictionary(document);
                spec.Elements.SetName("/Type", "/Filespec");
                spec.Elements.SetString("/F", XmlFileName);
                spec.Elements.SetString("/UF", XmlFileName);
                spec.Elements.SetString("/Desc", "XRechnung");
                spec.Elements.SetName("/AFRelationship", "/Alternative");
                spec.Elements["/EF"] = fileRefs;
                document.Internals.AddObject(spec);

                var catalog = document.Internals.Catalog;
                // An existing /Names dictionary is reused, but its /EmbeddedFiles entry is
                // replaced by a name tree holding only this file. The catalog's /AF lists just
                // this file spec.
                var names = catalog.Elements.GetDictionary("/Names") ?? new PdfDictionary(document);
                var files = new PdfDictionary(document);
                files.Elements["/Names"] = new PdfArray(document, new PdfString(XmlFileName), spec.Reference!);
                names.Elements["/EmbeddedFiles"] = files;
                catalog.Elements["/Names"] = names;
                catalog.Elements["/AF"] = new PdfArray(document, spec.Reference!);

                // PDFsharp writes its own XMP on every save; the ZUGFeRD one replaces it afterwards
                var xmp = Xmp(ReadMetadata(catalog));
                // ReadMetadata ran before Save, so the packet that gets extended is the PDF's own
                // one.
                using var saved = new MemoryStream();
                document.Save(saved);
                // After Save, the catalog's /Metadata reference names the object PDFsharp wrote.
                // ReplaceObject appends a new, unfiltered version of that object number holding
                // the merged XMP, which the newest cross-reference section points to.
                File.WriteAllBytes(target, ReplaceObject(saved.ToArray(), catalog.Elements.GetReference("/Metadata")!.ObjectNumber,
                    "<</Type/Metadata/Subtype/XML/Length {0}>>", Encoding.UTF8.GetBytes(xmp)));
            }
            _log?.Info($"Nr:{_invoice.InvoiceId}: ZUGFeRD written to '{target}'");
            return Result.Success();
        }
        catch (Exception ex)
        {
            // Any exception while opening, saving or writing becomes a failed Result instead of
            // propagating.
            return Result.Failure($"Nr:{_invoice.InvoiceId}: Cannot embed XRechnung into '{pdfFile}': {ex.Message}");
        }
    }

    /// <summary>
    /// Appends an incremental update to the PDF that gives object number a new stream: header is
    /// the stream's dictionary ({0} its length); the trailer is the last one with /Prev added.
    /// </summary>
    private static byte[] ReplaceObject(byte[] pdf, int number, string header, byte[] stream)
    {
        // Latin-1 maps each byte to exactly one char and back, so string indices equal byte
        // offsets.
        var text = Encoding.Latin1.GetString(pdf);
        // The last startxref gives the offset of the newest cross-reference section; 9 is the
        // length of "startxref". That offset becomes /Prev of the appended section.
        var prev = text.LastIndexOf("startxref", StringComparison.Ordinal);
        var prevOffset = text.Substring(prev + 9).Trim().Split('\n', '\r')[0].Trim();
        // The trailer dictionary runs from after the last "trailer" before startxref up to its
        // last ">>"; 7 is the length of "trailer".
        var trailerStart = text.LastIndexOf("trailer", prev, StringComparison.Ordinal);
        var trailer = text.Substring(trailerStart + 7, prev - trailerStart - 7);
        trailer = trailer.Substring(0, trailer.LastIndexOf(">>", StringComparison.Ordinal) + 2).Trim();
        // Any old /Prev is removed and the new one put first. With the previous section at 5000,
        // "<</Size 12/Root 1 0 R>>" becomes "<</Prev 5000 /Size 12/Root 1 0 R>>".
        trailer = System.Text.RegularExpressions.Regex.Replace(trailer, @"/Prev\s+\d+", string.Empty);
        trailer = "<</Prev " + prevOffset + " " + trailer.Substring(2);

        using var ms = new MemoryStream();
        ms.Write(pdf);
        void Write(string s) => ms.Write(Encoding.Latin1.GetBytes(s));
        // The newline separates the new object from the old file's end. objectOffset is taken
        // after it, so the xref entry points at the "obj" line itself.
        Write("\n");
        var objectOffset = ms.Position;
        // Generation 0 matches the xref entry below. The header's {0} is filled with the stream's
        // byte count.
        Write($"{number} 0 obj\n{string.Format(header, stream.Length)}\nstream\n");
        ms.Write(stream);
        Write("\nendstream\nendobj\n");
        var xrefOffset = ms.Position;
        // Writes one subsection holding one entry: a 10-digit offset, generation 00000 and n. A
        // trailing space and newline make each entry 20 bytes long. startxref then points at this
        // new section.
        Write($"xref\n{number} 1\n{objectOffset:D10} 00000 n \ntrailer\n{trailer}\nstartxref\n{xrefOffset}\n%%EOF\n");
        return ms.ToArray();
    }

    /// <summary>"out/inv.pdf" gives "out/inv-zugferd.pdf".</summary>
    public static string ZugferdFileName(string pdfFile) =>
        Path.Combine(Path.GetDirectoryName(pdfFile) ?? string.Empty, Path.GetFileNameWithoutExtension(pdfFile) + "-zugferd.pdf");

    /// <summary>
    /// Returns the decoded content of the catalog's /Metadata stream read as UTF-8, or null when
    /// there is none.
    /// </summary>
    private static string? ReadMetadata(PdfDictionary catalog)
    {
        var meta = catalog.Elements.GetDictionary("/Metadata");
        if (meta?.Stream == null) return null;
        return Encoding.UTF8.GetString(meta.Stream.UnfilteredValue);
    }

    /// <summary>
    /// The XMP packet: the PDF's own one (e.g. Ghostscript's PDF/A-3 description) with the fx
    /// description of ZUGFeRD and its extension schema added, or a new one.
    /// </summary>
    private static string Xmp(string? existing)
    {
        const string fx = "urn:factur-x:pdfa:CrossIndustryDocument:invoice:1p0#";
        var zugferd = $@"<rdf:Description rdf:about="""" xmlns:fx=""{fx}"">
<fx:DocumentType>INVOICE</fx:DocumentType><fx:DocumentFileName>{XmlFileName}</fx:DocumentFileName>
<fx:Version>1.0</fx:Version><fx:ConformanceLevel>XRECHNUNG</fx:ConformanceLevel></rdf:Description>
<rdf:Description rdf:about="""" xmlns:pdfaExtension=""http://www.aiim.org/pdfa/ns/extension/"" xmlns:pdfaSchema=""http://www.aiim.org/pdfa/ns/schema#"" xmlns:pdfaProperty=""http://www.aiim.org/pdfa/ns/property#"">
<pdfaExtension:schemas><rdf:Bag><rdf:li rdf:parseType=""Resource"">
<pdfaSchema:schema>Factur-X PDFA Extension Schema</pdfaSchema:schema><pdfaSchema:namespaceURI>{fx}</pdfaSchema:namespaceURI><pdfaSchema:prefix>fx</pdfaSchema:prefix>
<pdfaSchema:property><rdf:Seq>{Property("DocumentFileName", "Name of the embedded XML invoice file")}{Property("DocumentType", "INVOICE")}{Property("Version", "Version of the XML schema")}{Property("ConformanceLevel", "Conformance level of the invoice")}</rdf:Seq></pdfaSchema:property>
</rdf:li></rdf:Bag></pdfaExtension:schemas></rdf:Description>
";
        // Plain text insertion before the closing tag, so the rest of the existing packet, such as
        // its PDF/A identification, stays as it was.
        if (!string.IsNullOrEmpty(existing) && existing.Contains("</rdf:RDF>"))
            return existing.Replace("</rdf:RDF>", zugferd + "</rdf:RDF>");
        // Without a usable packet, a new one declares PDF/A-3 conformance B beside the fx
        // descriptions. Its begin attribute carries a byte order mark, as XMP packets expect.
        return $@"<?xpacket begin=""{'\uFEFF'}"" id=""W5M0MpCehiHzreSzNTczkc9d""?>
<x:xmpmeta xmlns:x=""adobe:ns:meta/""><rdf:RDF xmlns:rdf=""http://www.w3.org/1999/02/22-rdf-syntax-ns#"">
<rdf:Description rdf:about="""" xmlns:pdfaid=""http://www.aiim.org/pdfa/ns/id/""><pdfaid:part>3</pdfaid:part><pdfaid:conformance>B</pdfaid:conformance></rdf:Description>
{zugferd}</rdf:RDF></x:xmpmeta>
<?xpacket end=""w""?>";
    }

    /// <summary>
    /// Builds one property entry of the extension schema, typed Text with category external.
    /// </summary>
    private static string Property(string name, string description) =>
        $@"<rdf:li rdf:parseType=""Resource""><pdfaProperty:name>{name}</pdfaProperty:name><pdfaProperty:valueType>Text</pdfaProperty:valueType><pdfaProperty:category>external</pdfaProperty:category><pdfaProperty:description>{description}</pdfaProperty:description></rdf:li>";

    /// <summary>
    /// Uses the same category fallback S as the breakdown, so line and header categories agree. An
    /// empty description becomes "-". The net price is rounded to four decimals away from zero,
    /// e.g. 1.23455 gives 1.2346. Quantities carry unit code C62.
    /// </summary>
    private XElement Line(IInvoiceEntry item) =>
        R("IncludedSupplyChainTradeLineItem",
            R("AssociatedDocumentLineDocument", R("LineID", item.Position)),
            R("SpecifiedTradeProduct", R("Name", string.IsNullOrWhiteSpace(item.Description) ? "-" : item.Description)),
            R("SpecifiedLineTradeAgreement", R("NetPriceProductTradePrice", R("ChargeAmount", Number(Math.Round(item.PriceElement, 4, MidpointRounding.AwayFromZero))))),
            R("SpecifiedLineTradeDelivery", R("BilledQuantity", new XAttribute("unitCode", "C62"), Number(item.Quantity))),
            R("SpecifiedLineTradeSettlement",
                R("ApplicableTradeTax", R("TypeCode", "VAT"), R("CategoryCode", item.TaxCategory ?? "S"), R("RateApplicablePercent", Number(item.TaxPercent))),
                R("SpecifiedTradeSettlementLineMonetarySummation", R("LineTotalAmount", Amount(item.NetAmount)))));

    /// <summary>
    /// Every element goes into the ram namespace. XElement ignores null content items, which lets
    /// Opt and the other helpers leave parts out.
    /// </summary>
    private static XElement R(string name, params object?[] content) => new(Ram + name, content);

    /// <summary>
    /// Blank or whitespace-only values produce no element at all.
    /// </summary>
    private static XElement? Opt(string name, string? value) => string.IsNullOrWhiteSpace(value) ? null : R(name, value);

    private static XElement? Reference(string name, string? id) => string.IsNullOrWhiteSpace(id) ? null : R(name, R("IssuerAssignedID", id));

    private static XElement? TaxRegistration(string scheme, string? id) =>
        string.IsNullOrWhiteSpace(id) ? null : R("SpecifiedTaxRegistration", R("ID", new XAttribute("schemeID", scheme), id));

    /// <summary>
    /// Post code, street and subdivision are optional. City and country code are always written,
    /// and TryGenerate has already required them for both parties.
    /// </summary>
    private static XElement Address(AddressData a) =>
        R("PostalTradeAddress", Opt("PostcodeCode", a.PostCode), Opt("LineOne", a.Street), R("CityName", a.City), R("CountryID", a.CountryCode), Opt("CountrySubDivisionName", a.SubCountry));

    /// <summary>
    /// Format 102 is yyyyMMdd. The value must not be null, which holds because callers pass only
    /// the required invoice date or dates they checked first.
    /// </summary>
    private static XElement Date(DateTime? date) =>
        new(Udt + "DateTimeString", new XAttribute("format", "102"), date!.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

    /// <summary>
    /// Formats monetary amounts in the invariant culture with always two decimals, e.g. 1234.5
    /// gives "1234.50".
    /// </summary>
    private static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Formats quantities, prices and rates with up to four decimals and no trailing zeros, e.g.
    /// 19.00 gives "19" and 2.5000 gives "2.5".
    /// </summary>
    private static string Number(decimal value) => value.ToString("0.####", CultureInfo.InvariantCulture);
}
