/*
 * Starts the built command-line program through dotnet in a new temporary folder, handing it this
 * instance's copy of the sample book as its connection file unless a case turns that off. The
 * folder and the book file are created with each instance and removed together by Dispose. Files
 * lists what a run left behind, as sorted paths relative to the folder, so a case can compare it
 * with a fixed array.
 */
using System.Diagnostics;

namespace eInvoice.Tests;

/// <summary>
/// Runs the built program (eInvoiceBridge.Cli) as a user would, in a folder of its own.
/// </summary>
public sealed class Cli : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory("cli-").FullName;
    public readonly string BookFile = Book.CreateSqlite();

    public static string RepoRoot
    {
        get
        {
            // Walks up from the folder of the test binaries until it reaches the one that holds
            // the solution file.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir!.FullName, "eInvoiceBridge.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// Takes Release only when the test binaries themselves lie under a Release folder, otherwise
    /// Debug, so the program tried is the one built alongside the tests.
    /// </summary>
    public static string ProgramDll => Path.Combine(RepoRoot, "eInvoiceBridge.Cli", "bin",
        AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug", "net10.0", "eInvoiceBridge.Cli.dll");

    /// <summary>Runs with the sample book as connection, unless connect is false.</summary>
    public (int Exit, string Out, string Err) Run(bool connect, params string[] args)
    {
        var psi = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardOutput = true, RedirectStandardError = true };
        psi.ArgumentList.Add(ProgramDll);
        if (connect) psi.ArgumentList.Add($"--eInvoiceBridge.Core:Connection:FileName={BookFile}");
        foreach (var a in args) psi.ArgumentList.Add(a);
        using var p = Process.Start(psi)!;
        // Standard error is drained in the background while standard output is read to its end, so
        // a full error pipe cannot stall the child process while output is awaited.
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return (p.ExitCode, output, err.Result);
    }

    public (int Exit, string Out, string Err) Run(params string[] args) => Run(true, args);

    public string[] Files() => Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)
        .Select(f => Path.GetRelativePath(Folder, f)).OrderBy(f => f).ToArray();

    public void Dispose()
    {
        Directory.Delete(Folder, true);
        File.Delete(BookFile);
    }
}
