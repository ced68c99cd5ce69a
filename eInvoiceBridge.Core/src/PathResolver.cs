using System;
using System.IO;

namespace eInvoiceBridge.Core;

public static class PathResolver
{
    /// <summary>
    /// Versucht, den vollständigen Pfad zu einer ausführbaren Datei ausschließlich anhand
    /// der PATH‑Umgebungsvariable zu finden.
    /// </summary>
    /// <param name="binaryName">Name der Datei; kann die Endung bereits enthalten.</param>
    /// <returns>Voll qualifizierter Pfad oder <c>null</c>, wenn nichts gefunden wurde.</returns>
    public static string? GetFullPathFromPath(string binaryName)
    {
        // Bei Windows müssen ggf. PATHEXT‑Erweiterungen berücksichtigt werden.
        string[] extensions = OperatingSystem.IsWindows()
            ? GetWindowsExtensions(binaryName)
            : new[] { string.Empty };

        string? rawPath = Environment.GetEnvironmentVariable("PATH");
        if (string.IsNullOrEmpty(rawPath))
        {
            return null;
        }

        // Folders are searched in PATH order and, within each folder, extensions in PATHEXT order;
        // the first existing file wins.
        foreach (var folder in rawPath.Split(
                     Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (var ext in extensions)
            {
                var candidate = Path.Combine(folder, binaryName + ext);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Liefert die unter Windows zu prüfenden Dateiendungen.
    /// </summary>
    private static string[] GetWindowsExtensions(string binaryName)
    {
        // Wenn der Nutzer bereits eine Endung angibt, wird diese strikt verwendet.
        if (!string.IsNullOrEmpty(Path.GetExtension(binaryName)))
        {
            // A single empty suffix means the given name is tried unchanged.
            return new[] { string.Empty };
        }

        string? pathExt = Environment.GetEnvironmentVariable("PATHEXT");
        return string.IsNullOrEmpty(pathExt)
            ? new[] { ".exe", ".cmd", ".bat" }          // Fallback falls PATHEXT fehlt (sehr unwahrscheinlich)
            : pathExt.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
