/*
 * Loads invoice-type translations from a JSON configuration file into a static table keyed by the
 * InvoiceTypes enum, and looks up a display text per language. Initialize must run before
 * GetTranslation, because it fills the table that GetTranslation reads. Each JSON entry carries a
 * type name and a map from language code to text. Lookups fall back from the requested language to
 * English and then to the enum name.
 */
using eInvoice.Abstractions.Interfaces;
using log4net;
using System.Text.Json.Serialization;
using System.Text.Json;
using eInvoice.Abstractions.Dto;

namespace eInvoice.Abstractions.Utilities;

public class InvoiceTypeHelper
{
    public class InvoiceTypeData
    {
        [JsonPropertyName("invoiceType")] // This links "invoiceType" from JSON to InvoiceTypeString
        public string InvoiceString { get; set; }
        /// <summary>
        /// Not read from JSON; ReadFromJson sets it by parsing InvoiceString.
        /// </summary>
        [JsonIgnore]
        public InvoiceTypes InvoiceType { get; set; }

        private Dictionary<string, string>? _invoiceTypesCIs;

        [JsonPropertyName("invoiceTypes")]
        public Dictionary<string, string>? InvoiceTypesCIs
        {
            get => _invoiceTypesCIs;
            // The deserializer assigns through this setter, so the loaded map is copied into a
            // case-insensitive dictionary and "DE" and "de" find the same text.
            set
            {
                // Normalize the keys to ensure case-insensitive comparison
                _invoiceTypesCIs = value == null
                    ? null
                    : new Dictionary<string, string>(value, StringComparer.OrdinalIgnoreCase);
            }
        }
    }

    static string InvoiceDataFile = "InvoiceTypes.json";

    static Dictionary<InvoiceTypes,InvoiceTypeData>_invoiceData = null;

    const string DefaultLanguage = "en";

    /// <summary>
    /// Initialize the InvoiceTypeHelper with data from the InvoiceTypes.json file
    /// </summary>
    /// <param name="log"></param>
    /// <exception cref="FileNotFoundException"></exception>
    public static void Initialize(ILog log)
    {
        // Returns null or empty when no candidate location holds the file, which turns into the
        // FileNotFoundException below.
        string dataPath = StaticHelper.FindAndExpandConfigurationFile(InvoiceDataFile);
        if (string.IsNullOrEmpty(dataPath))
        {
            throw new FileNotFoundException($"InvoiceDataFile could not be found in the config directory.");
        }

        log.Info("Loading invoice data from : " + dataPath);
        // Replaces the whole table, so a second call reloads it from scratch.
        _invoiceData = ReadFromJson(dataPath); 
    }

    private static Dictionary<InvoiceTypes, InvoiceTypeData> ReadFromJson(string filePath)
    {
        try
        {
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true, // Make property names case-insensitive
                ReadCommentHandling = JsonCommentHandling.Skip, // Skip comments
                AllowTrailingCommas = true, // Allow trailing commas
                Converters = { new JsonStringEnumConverter() } // Handle Enums as strings
            };

            var jsonString = File.ReadAllText(filePath);
            List<InvoiceTypeData> list = JsonSerializer.Deserialize<List<InvoiceTypeData>>(jsonString, options);
            var ret = new Dictionary<InvoiceTypes, InvoiceTypeData>();
            foreach (var item in list)
            {
                // An entry without a language map or with a name that does not parse, ignoring
                // case, to InvoiceTypes stops the load; the catch below wraps it with the file
                // path and keeps it as the inner exception.
                if (item.InvoiceTypesCIs == null)
                {
                    throw new Exception($"Error parsing '{Path.GetFileName(filePath)}'! Translation data missing for key :{item.InvoiceString}");
                }
                if (!Enum.TryParse(item.InvoiceString, true, out InvoiceTypes iType))
                {
                    throw new Exception($"Error parsing '{Path.GetFileName(filePath)}'! The key '{item.InvoiceString}' is unknown");
                }
                item.InvoiceType = iType;
                // If two entries parse to the same type, the later one wins without a warning.
                ret[item.InvoiceType] = item;
            }
            return ret;
        }
        catch (Exception e)
        {
            throw new Exception($"Error reading tax data from JSON file '{filePath}':\r\n" + e.Message, e);
        }
    }

    /// <summary>
    /// Get the invoice type translation for a given language. If the translation is not found, the invoice type is used as translation
    /// </summary>
    /// <param name="invoiceType"></param>
    /// <param name="ci">Culture to retrieve the translation for</param>
    /// <returns></returns>
    public static string GetTranslation(InvoiceTypes invoiceType, System.Globalization.CultureInfo? ci = null)
    {
        // A null culture means English.
        string lang = ci?.TwoLetterISOLanguageName ?? DefaultLanguage;
        if (!_invoiceData.TryGetValue(invoiceType, out var data))
        {
            return invoiceType.ToString();
        }
        // Example: for de-DE the code is "de"; if only "en" is present, the English text is
        // returned, and if neither is present, the enum name is used.
        if (!data.InvoiceTypesCIs.TryGetValue(lang, out var t) && !data.InvoiceTypesCIs.TryGetValue(DefaultLanguage, out t))
        {
            t = invoiceType.ToString();
        }
        return t;
    }
}
