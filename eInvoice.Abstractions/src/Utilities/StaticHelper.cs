using eInvoice.Abstractions.Interfaces;
using log4net;
using Microsoft.Extensions.Configuration;

namespace eInvoice.Abstractions.Utilities;

public static class StaticHelper
{
    /// <summary>
    /// Bind a configuration section to type. If not available a new object is created (from the default ctor)
    /// </summary>
    /// <typeparam name="T">type to bind the configuration data to</typeparam>
    /// <param name="log"></param>
    /// <param name="config">configuratio root</param>
    /// <param name="sectionName">section name to bind</param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static Result<T> TryGetConfiguration<T>(ILog log, IConfiguration config, string sectionName) where T : new()
    {
        // GetSection never returns null, so this branch is never taken. A missing section instead
        // makes Get return null, which is handled below.
        if (config.GetSection(sectionName) == null)
        {
            return Result<T>.Failure($"Configuration section '{sectionName}' not found.");
        }

        // Get<T> needs the configuration binder extension.
        var res = config.GetSection(sectionName).Get<T>();
        if (res == null)
        {
            log.Warn($"Section {sectionName} not found in configuration! Using default values.");
            res = new T();
        }
        return Result<T>.Success(res);
    }

    /// <summary>
    /// TryGetConfiguration or throw on error
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="log"></param>
    /// <param name="config"></param>
    /// <param name="sectionName"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static T TryGetConfigurationOrThrow<T>(ILog log, IConfiguration config, string sectionName) where T : new()
    {
        var res = TryGetConfiguration<T>(log, config, sectionName);
        if (res.IsFailure)
        {
            throw new Exception(res.ErrorMessage!);
        }
        return res.Value!;
    }

    /// <summary>
    /// Search for a file and return full expanded path
    ///  1. If a rooted path was provided we return it
    ///  2. Search in the current directory, AppContext.BaseDirectory, the process and entry assembly directories and their "config" and "images" subfolders
    ///  3. Walk upwards from each of these directories
    /// </summary>
    public static string? FindAndExpandConfigurationFile(string relativeOrFileName)
    {
        if (string.IsNullOrWhiteSpace(relativeOrFileName))
        {
            return null;
        }

        if (Path.IsPathRooted(relativeOrFileName))
        {
            // absolute path - just normalize it
            return Path.GetFullPath(relativeOrFileName)
                .Replace('/', Path.DirectorySeparatorChar);
        }

        // Search order: current directory, base directory, process directory, then entry assembly
        // directory. Duplicates and empty entries are removed.
        var candidates = new[]
        {
            Directory.GetCurrentDirectory(),
            AppContext.BaseDirectory,
            Path.GetDirectoryName(Environment.ProcessPath),
            Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly()?.Location),
        }.Where(s => !string.IsNullOrWhiteSpace(s))
         .Distinct()
         .ToList();

        // For each base the file is tried directly, then under "config", then under "images", and
        // then in every parent directory. The whole chain finishes for one base before the next
        // base is tried.
        foreach (var b in candidates)
        {
            // 1) base: "filename.json"
            var p = Path.GetFullPath(Path.Combine(b, relativeOrFileName));
            if (File.Exists(p)) return p.Replace('/', Path.DirectorySeparatorChar);

            // 2) base: "config/filename.json"
            p = Path.GetFullPath(Path.Combine(b, "config", relativeOrFileName));
            if (File.Exists(p)) return p.Replace('/', Path.DirectorySeparatorChar);

            p = Path.GetFullPath(Path.Combine(b, "images", relativeOrFileName));
            if (File.Exists(p)) return p.Replace('/', Path.DirectorySeparatorChar);

            // 3) walk upwards in case cwd != repo root
            if (!relativeOrFileName.Contains(Path.DirectorySeparatorChar)
                && !relativeOrFileName.Contains(Path.AltDirectorySeparatorChar))
            {
                var up = FindFileUpwards(b, relativeOrFileName);
                if (up != null) return up.Replace('/', Path.DirectorySeparatorChar);
            }
        }
        return null;
    }

    public static string? FindFileUpwards(string startDir, string fileName)
    {
        var dir = new DirectoryInfo(startDir);
        // The loop stops at the filesystem root, where Parent is null.
        while (dir is not null)
        {
            var candidate = Path.Combine(dir.FullName, fileName);
            if (File.Exists(candidate)) return Path.GetFullPath(candidate); // normalize
            dir = dir.Parent;
        }
        return null;
    }
}
