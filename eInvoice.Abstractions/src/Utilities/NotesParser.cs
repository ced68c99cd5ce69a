using System.Collections.ObjectModel;

namespace eInvoice.Abstractions.Utilities;

/// <summary>
/// Helper class to parse notes in a common form:  "key=value\r\nkey2=value2" or "key=value\r\nvalue2"
/// </summary>
public class NotesParser
{
    /// <summary>
    /// Keys are case-insensitive. The indexer returns null for a missing key or for unparsed notes.
    /// </summary>
    public string? this[string key]
    {
        get => (Dict != null && Dict.TryGetValue(key, out var l))?l:null;
    }

    /// <summary>
    /// Contains all "key=value" entries
    /// </summary>
    public IReadOnlyDictionary<string, string> Dict = new Dictionary<string, string>();

    /// <summary>
    /// Contains all lines which have no new line it is separated with "," and line ending code is removed
    /// </summary>
    public string[] List = new string[0];

    /// <summary>
    /// Notes line separated with comas entry
    /// </summary>
    public string Line;

    public const string DefaultNotesDelimiter = ":=";
    /// <summary>
    /// constructor to parse the "notes" field 
    /// </summary>
    /// <param name="notes"></param>
    /// <param name="delimiter">all notes entry are split after this delimiter => &lt;indice&gt;&lt;delemiter&gt;&lt;value&gt;</param>
    /// <param name="additionalLineDelimeter">additional line delimiter </param>
    public NotesParser(string notes, string delimiter, string additionalLineDelimeter = null)
    {
        var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (string.IsNullOrEmpty(notes))
        {
            // Empty notes leave Dict and List empty, and Line stays null because UpdateLine is not
            // called.
            return;
        }

        if (delimiter == null)
        {
            delimiter = DefaultNotesDelimiter;
        }

        // A doubled delimiter stands for a literal one. With ":=", "a:=:=b" turns into the single
        // token a:=b.
        string dupDelim = delimiter + delimiter;

        // to be able to have a deliimiter inside an entry we replace double delimiter and restore it afterwards
        notes = notes.Replace(dupDelim, "↥");

        var lst = new List<string>();
        if (!string.IsNullOrEmpty(notes))
        {
            var ends = new List<string>(LineEndings);
            if (!string.IsNullOrWhiteSpace(additionalLineDelimeter))
            {
                ends.Add(additionalLineDelimeter);
            }

            // Lines are split on CRLF, CR, LF and the optional extra delimiter. Empty lines are
            // dropped.
            foreach (var l in notes.Split(ends.ToArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrEmpty(l))
                {
                    var idx = l.IndexOf(delimiter);
                    // A delimiter at index 0 gives no key, so that line is kept as a plain list
                    // entry.
                    if (idx > 0)
                    {
                        var key = l.Substring(0, idx).Trim().Replace("↥", delimiter);
                        // A duplicate key overwrites the earlier value.
                        dict[key] = l.Substring(idx + delimiter.Length).Trim().Replace("↥", delimiter);
                    }
                    else
                    {
                        lst.Add(l.Replace("↥", delimiter));
                    }
                }
            }
        }
        Dict = new ReadOnlyDictionary<string, string>(dict);
        List = lst.ToArray();
        UpdateLine();
    }

    /// <summary>
    /// Call this after changing List so that Line matches it again.
    /// </summary>
    public void UpdateLine()
    {
        Line = string.Join(
            ", ", List);
    }

    static readonly List<string> LineEndings = new List<string> { "\r\n", "\r", "\n" };
}
