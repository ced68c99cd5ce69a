using System.Text.Json;
using log4net;
using eInvoice.Abstractions.Dto;

namespace eInvoice.Abstractions.Utilities;

/// <summary>
/// Helper class to retrieve additional tax data depending on the VATCode entry
/// </summary>
public class TaxDataHelper
{
    const string DefaultLanguage = "en";
    private Dictionary<string, TaxData> _taxData = new Dictionary<string, TaxData>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// CTOR: Initializes a new instance of the TaxData class and loads tax information from the specified tax data file:
    /// The file expects a JSON data array like: 
    /// <![CDATA[   
    /// [
    ///     {
    ///         "country_code": "DE",
    ///         "tax_category": "S",
    ///         "vatex_code": "VATEX-EU-132",
    ///         "description_en": "Services exempt from VAT in Germany due to domestic exemption under paragraph §26 lit. 4 UStG",
    ///         "description_de": "Steuerfreie Dienstleistungen in Deutschland aufgrund der innerstaatlichen Befreiung gemäß §26 Lit. 4 UStG",
    ///         "vat_law_en": "UStG § 26 lit. 4",
    ///         "vat_law_de": "UStG § 26 lit. 4"
    ///     },
    ///     ... more entries
    /// ]
    /// ]]>
    /// </summary>
    /// <param name="log">Optional logging</param>
    /// <param name="filePath">If relative - it is expanded with BaseDir or "Config"-underneath it</param>
    /// <exception cref="Exception"></exception>
    public TaxDataHelper(ILog log, string filePath)
    {
        try
        {
            // Null or a blank path returns null here and is reported as a missing file.
            var fullpath = StaticHelper.FindAndExpandConfigurationFile(filePath);
            if (string.IsNullOrEmpty(fullpath))
            {
                throw new FileNotFoundException($"The file '{filePath}' was not found.");
            }
            if (log != null)
            {
                log.Info($"Loading tax data from: " + fullpath);
            }

            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true, // Make property names case-insensitive
                ReadCommentHandling = JsonCommentHandling.Skip, // Skip comments
                AllowTrailingCommas = true, // Allow trailing commas
            };            

            var jsonString = File.ReadAllText(fullpath);
            List<TaxData> list = JsonSerializer.Deserialize<List<TaxData>>(jsonString, options);
            int r = 1;
            // The null-forgiving operator only quiets the compiler. A JSON "null" would throw here
            // and be wrapped by the catch below.
            foreach (var item in list!)
            {
                if (string.IsNullOrEmpty(item.TaxCategory) || string.IsNullOrEmpty(item.VatexCode) || item.TaxReasons == null)
                {
                    throw new Exception($"Data missing in TaxData.json for entry:{r}! Check syntax");
                }
                // Entries are keyed by TaxCategory alone, so a later entry with the same category
                // replaces the earlier one whatever its country or VATEX code.
                _taxData[item.TaxCategory] = item;
                r++;
            }
        }
        catch (Exception e)
        {
            throw new Exception($"Error reading tax data from JSON file '{filePath}':\r\n" + e.Message, e);
        }
    }

    /// <summary>
    /// Retrieves tax data for a specific category and culture.
    /// </summary>
    /// <param name="ci">The CultureInfo object representing the language and region.</param>
    /// <param name="category">The category of tax data to retrieve.</param>
    /// <param name="taxData">The object containing the tax data if the retrieval is successful. This parameter is set to null if the retrieval fails.</param>
    /// <returns>True if the tax data is successfully retrieved; otherwise, false.</returns>
    public bool GetDataForCulture(System.Globalization.CultureInfo ci, string category, ref TaxData? taxData)
    {
        taxData = null;
        if (!_taxData.TryGetValue(category, out var t))
        {
            return false;
        }
        // A copy is returned so that callers cannot change the cached entry.
        taxData = new TaxData();
        taxData.TaxCategory = t.TaxCategory;
        taxData.VatexCode = t.VatexCode;
        taxData.TaxReasons = new Dictionary<string, string>(t.TaxReasons, StringComparer.OrdinalIgnoreCase);
        taxData.TaxReason = GetCultureReason(taxData, ci);
        return true;
    }

    private string GetCultureReason(TaxData taxData, System.Globalization.CultureInfo ci = null)
    {
        string ret = string.Empty;
        if (taxData.TaxReasons == null || taxData.TaxReasons.Count == 0)
        {
            return ret;
        }
        // English text is always first. A missing English reason produces a placeholder text
        // instead of failing.
        if (!taxData.TaxReasons.TryGetValue(DefaultLanguage, out var s))
        {
            s = "Internal error. Tax reason not found";
        }
        ret = s;
        // Another language is appended, giving for example "English text / German text".
        if (ci != null && ci.TwoLetterISOLanguageName != DefaultLanguage && taxData.TaxReasons.TryGetValue(ci.TwoLetterISOLanguageName, out s))
        {
            ret += $" / {s}";
        }
        return ret;
    }
}
