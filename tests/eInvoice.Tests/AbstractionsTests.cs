/*
 * Tests the address and notes parsers, the per-culture tax reasons and the alias lookups, each
 * through small inputs with the expected results written out.
 */
using System.Globalization;
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Utilities;
using eInvoice.Core;
using log4net;

namespace eInvoice.Tests;

/// <summary>
/// The rules of eInvoice.Abstractions and the alias lookups that reading a book rests on.
/// </summary>
public class AbstractionsTests
{
    private static readonly ILog Log = LogManager.GetLogger("tests");

    /// <summary>
    /// Runs once before any test in the class, so CountryHelper is set up before the address parser
    /// is called.
    /// </summary>
    static AbstractionsTests() => CountryHelper.Initialize(Log);

    /// <summary>
    /// Wraps the given lines in an AddressData for a contact and parses them with Germany as the
    /// default country.
    /// </summary>
    private static AddressData Parse(params string?[] lines)
    {
        var address = new AddressData("contact", lines, null, null, null);
        AddressParser.Parse(address, "Germany");
        return address;
    }

    [Fact]
    public void Address_parser_finds_town_and_postcode_per_country()
    {
        // The expectations show the postcode found on its own line, after the town and province,
        // or behind the postal mark, and a comma in the street line not taken for the town.
        var ie = Parse("1 Grafton Street", "Dublin 2", "D02 X285", "Ireland");
        Assert.Equal(("D02 X285", "Dublin", "IE", "en-IE"), (ie.PostCode, ie.City, ie.CountryCode, ie.Culture));
        var ca = Parse("100 Queen St W", "Toronto ON M5H 2N2", "Canada");
        Assert.Equal(("M5H 2N2", "Toronto", "ON"), (ca.PostCode, ca.City, ca.SubCountry));
        var jp = Parse("1-1 Chiyoda", "〒100-0001", "Chiyoda, Tokyo", "Japan");
        Assert.Equal(("100-0001", "Chiyoda", "Tokyo"), (jp.PostCode, jp.City, jp.SubCountry));
        var jpComma = Parse("1-1 Marunouchi, Chiyoda-ku", "〒100-0005", "Chiyoda, Tokyo", "Japan");
        Assert.Equal(("100-0005", "Chiyoda", "Tokyo"), (jpComma.PostCode, jpComma.City, jpComma.SubCountry));
        // a short country code in front of the postcode line: "US - ..."
        var us = Parse("5th Avenue 1", "US - New York, NY 10001");
        Assert.Equal(("US", "New York", "NY", "10001"), (us.CountryCode, us.City, us.SubCountry, us.PostCode));
        // no country line: the default country, and the last line gives postcode and town
        var noCountry = Parse("Marktplatz 1", null, "1010 Wien");
        // With no country line Germany gives DE, the null line is skipped, and the last line still
        // splits into postcode 1010 and its town.
        Assert.Equal(("1010", "Wien", "DE", "Marktplatz 1"), (noCountry.PostCode, noCountry.City, noCountry.CountryCode, noCountry.Street));
        Assert.Equal("Marktplatz 1", Parse("Marktplatz 1", "1010 Wien", "Oesterreich").Street);
        Assert.Equal("AT", Parse("Marktplatz 1", "1010 Wien", "Oesterreich").CountryCode);
        // An unknown default country with no country line is expected to throw a plain Exception.
        Assert.Throws<Exception>(() => AddressParser.Parse(new AddressData(null, new[] { "Somewhere 1" }, null, null, null), "Atlantis"));
    }

    [Fact]
    public void Notes_parser_splits_keys_lists_and_doubled_delimiters()
    {
        // Keys match in any case, a doubled delimiter gives a literal one, a pipe starts a new
        // entry, and lines without a key are joined with a comma into Line.
        var notes = new NotesParser("vat:=DE1\r\nfree text\nkey:=a:=:=b\n:=nokey|other:=x", ":=", "|");
        Assert.Equal("DE1", notes["VAT"]);
        Assert.Equal("a:=b", notes["key"]);
        Assert.Equal("x", notes["other"]);
        Assert.Null(notes["missing"]);
        Assert.Equal("free text, :=nokey", notes.Line);
        // Null text and null delimiters give an empty dictionary rather than an exception.
        Assert.Empty(new NotesParser(null!, null!).Dict);
    }

    [Fact]
    public void Tax_data_reason_is_english_then_the_invoice_language()
    {
        var taxes = new TaxDataHelper(Log, "TaxData.json");
        TaxData? data = null;
        // A German invoice gets the English reason, a slash, then the German one; an English
        // invoice gets only the English text; the invariant culture finds nothing.
        Assert.True(taxes.GetDataForCulture(new CultureInfo("de-DE"), "ae", ref data));
        Assert.Equal("Reverse charge / Steuerschuldnerschaft des Leistungsempfängers", data!.TaxReason);
        Assert.True(taxes.GetDataForCulture(new CultureInfo("en-US"), "G", ref data));
        Assert.Equal("Export outside the EU", data!.TaxReason);
        Assert.False(taxes.GetDataForCulture(CultureInfo.InvariantCulture, "S", ref data));
        Assert.Throws<Exception>(() => new TaxDataHelper(Log, "missing.json"));
    }

    [Fact]
    public void Alias_table_maps_names_and_note_keys()
    {
        IReadOnlyDictionary<string, string> notes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["USt-IdNr"] = "DE1", ["vat"] = "DE2" };
        // A key present as it stands wins over one found through the alias table; Filter maps a
        // name through the table in any case, or returns the fallback.
        Assert.Equal("DE2", notes.FindUsingAlias(Book.AliasTable, "vat"));
        Assert.Equal("DE1", new Dictionary<string, string> { ["USt-IdNr"] = "DE1" }.AsReadOnly().FindUsingAlias(Book.AliasTable, "vat"));
        Assert.Null(notes.FindUsingAlias(Book.AliasTable, "tin"));
        Assert.Equal("buyerRef", ((IReadOnlyDictionary<string, string>)Book.AliasTable).Filter("leitweg-id", null));
        Assert.Equal("fallback", ((IReadOnlyDictionary<string, string>)Book.AliasTable).Filter("VAT 19%", "fallback"));
    }
}
