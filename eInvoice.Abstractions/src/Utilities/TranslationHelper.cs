using System.Globalization;
using System.Text.Json.Serialization;
using System.Text.Json;
using log4net;

namespace eInvoice.Abstractions.Utilities;

/// <summary>
/// Container class to retrieve a translated key from the Translations.json
/// </summary>
public class TranslationHelper
{
    private static readonly ILog _log = LogManager.GetLogger(nameof(TranslationHelper)); 
    /// <summary>
    /// Outer keys are translation keys. The inner dictionaries map a culture or language name to
    /// text.
    /// </summary>
    private Dictionary<string,Dictionary<string, string>> _translations = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
    public const string DefaultLanguage = "en";

    /// <summary>
    /// Create a new translation table from a json file
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    /// <exception cref="FileNotFoundException"></exception>
    /// <exception cref="Exception"></exception>
    public static TranslationHelper CreateFromJson(string filePath)
    {
        var res  = new TranslationHelper();
        try
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"The file '{filePath}' was not found.");
            }

            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true, // Make property names case-insensitive
                ReadCommentHandling = JsonCommentHandling.Skip, // Skip comments
                AllowTrailingCommas = true, // Allow trailing commas
            };

            var jsonString = File.ReadAllText(filePath);
            List<TranslationEntry> list = JsonSerializer.Deserialize<List<TranslationEntry>>(jsonString, options);
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(item.Key))
                {
                    throw new InvalidDataException("Translation entry is missing a key: " +
                                        JsonSerializer.Serialize(item));
                }
                if (res._translations.ContainsKey(item.Key))
                {
                    _log.Warn("Duplicate translation key found: '" + item.Key + "'. Take latest");
                }
                var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // The loop throws if an entry has no "translations" object, and the catch turns
                // that into InvalidDataException.
                foreach (var a in item.Translations)
                {
                    dict[a.Key] = a.Value;
                }
                res._translations[item.Key] = dict;
            }

            return res;
        }
        catch (Exception e)
        {
            var message = $"Error reading tax data from JSON file '{filePath}':\r\n" + e.Message;
            _log.Error(message);
            // The inner exception is dropped, and only its message is kept in the new exception.
            throw new InvalidDataException(message);
        }
    }

    public CultureInfo Culture2Use { get; set; } = CultureInfo.CurrentCulture;

    /// <summary>
    /// For a specified culture - retrieve all translated key/value-pairs. 
    /// </summary>
    /// <param name="ci"></param>
    /// <param name="includeDefaultValue">if true - non translated keys have the english key as text</param>
    /// <returns></returns>
    public Dictionary<string, string> GetTranslations(CultureInfo ci, bool includeDefaultValue = true)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // Should be true if the current culture is not the default culture
        bool shouldInclude = !ci.TwoLetterISOLanguageName.Equals(DefaultLanguage, StringComparison.CurrentCultureIgnoreCase);

        foreach (var translation in _translations)
        {
            // The full culture name is tried first, such as "de-AT", then the language, such as
            // "de".
            if (translation.Value.TryGetValue(ci.Name, out var localizedValue))
            {
                result[translation.Key] = localizedValue;
                continue;
            }
            else if (translation.Value.TryGetValue(ci.TwoLetterISOLanguageName, out localizedValue))
            {
                result[translation.Key] = localizedValue;
                continue;
            }

            // no translation wanted - delete the key
            if (!includeDefaultValue)
            {
                continue;
            }

            // Check for a default culture translation
            if (shouldInclude && translation.Value.TryGetValue(DefaultLanguage, out var defaultTranslation))
            {
                result[translation.Key] = defaultTranslation;
            }
            else
            {
                result[translation.Key] = translation.Key; // Fallback to using the key itself
            }
        }
        return result;
    }
}

/// <summary>
/// Helper for JSON serialisation 
/// </summary>
public class TranslationEntry
{
    [JsonPropertyName("key")]
    public string Key { get; set; }

    [JsonPropertyName("translations")]
    public Dictionary<string, string> Translations { get; set; }
}
