/*
 * Small helpers: flattening an exception chain into indented text, a dictionary lookup with a
 * fallback, and reading a key/value text file.
 */
using System.Text;

namespace eInvoice.Connector.GnuCash.Utilities
{
  public static class StaticHelpers
  {
    public static string ExtMessage(this Exception? ex, char identChar = ' ')
    {
      // ReSharper disable once MergeConditionalExpression
      if (ex == null)
        return string.Empty;

      StringBuilder sbTrace = new(256);
      int level = 1;
      while (ex != null)
      {
        // The indent grows by one character per level; e.g. outer message A with inner B gives one
        // space before A and two before B, each on its own line.
        sbTrace.Append(identChar, level);
        sbTrace.AppendLine(ex.Message);
        ex = ex.InnerException;
        level++;
      }
      return sbTrace.ToString();
    }

    public static string? GetOrDefault(this IReadOnlyDictionary<string, string> dict, string? key, string? defaultValue)
    {
      // A null key returns the fallback without touching the dictionary.
      if (key == null)
        return defaultValue;

      if (dict.TryGetValue(key, out var value) == true)
        return value;

      return defaultValue;
    }

    public static Dictionary<string, string> ReadKeyValueFile(string filePath, char separator = ':')
    {
      if (string.IsNullOrWhiteSpace(filePath))
        throw new ArgumentException("filePath must be provided", nameof(filePath));

      if (File.Exists(filePath) == false)
        throw new FileNotFoundException("Key/value file not found", filePath);

      string[] lines = File.ReadLines(filePath, Encoding.UTF8).ToArray();
      // Keys match regardless of case, so a later line with the same key in other case overwrites
      // an earlier one.
      var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      foreach (string? raw in lines)
      {
        if (raw == null)
          continue;

        string line = raw.Trim();
        if (line.Length == 0)
          continue;
        if (line.StartsWith("#"))    // Skip comments
          continue;

        // Splits at the first separator only, so "time: 10:30" gives key time and value 10:30.
        // Lines that start with the separator, or that have an empty key or value after trimming,
        // are skipped.
        int idx = line.IndexOf(separator);
        if (idx <= 0)
          continue; // No valid key:value

        string key   = line.Substring(0, idx).Trim();
        string value = line.Substring(idx + 1).Trim();

        if (key.Length == 0 || value.Length == 0)
          continue;

        result[key] = value; // Last occurrence wins
      }

      return result;
    }
  }
}
