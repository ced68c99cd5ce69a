/*
 * Runs one external program and reports the outcome as a Result that carries the exit code.
 * CallProcess builds the program path from ExePath and Cmd and starts it with Args in the given
 * working directory. It streams the program's standard output and error line by line into two
 * files named after uniqueId. Only an exit code equal to ExitCodeOnSuccess counts as success. On
 * success the command line is logged, and the two files can be removed.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;
using eInvoice.Abstractions.Interfaces;
using System.Text;

namespace eInvoiceBridge.Core;

/// <summary>
/// Properties are settable, and CallProcess itself changes ExePath by adding a trailing directory
/// separator.
/// </summary>
public record ShellCommand
{
    public string ExePath { get; set; } = null!;
    public string Cmd { get; set; } = null!;
    public string Args { get; set; } = null!;
    public int ExitCodeOnSuccess { get; set; } = 0;
    public bool RemoveLogFilesOnSuccess { get; set; } = false;
    public string TempfileExtension { get; set; } = null!;
    public bool RunTwice { get; set; } = false;

    /// <summary>
    /// Called after ExePath has its trailing separator, so the logged text names the program that
    /// is actually started.
    /// </summary>
    private string GetFullCommand()
    {
        return ExePath + Cmd + " " + Args;
    }

    public Result<int> CallProcess(ILog log, string workingDirectory, string uniqueId)
    {
        bool outputToFile = true;
        bool outputErrToFile = true;

        StringBuilder hintLines = new StringBuilder();

        StreamWriter? stdoutWriter = null;
        StreamWriter? stderrWriter = null;

        bool callWasSuccess = false;

        // With an empty working directory these are relative file names, and the process then
        // starts in the current directory.
        var logFile = Path.Combine(workingDirectory, uniqueId + ".log");
        var errFile = Path.Combine(workingDirectory, uniqueId + "_err.log");

        try
        {
            // The separator is added to the property itself, and the EndsWith check stops repeated
            // calls from adding a second one. For example, "tools" with Cmd "conv" becomes
            // "tools/conv" on Unix-like systems.
            if (!string.IsNullOrEmpty(ExePath) && !ExePath.EndsWith(Path.DirectorySeparatorChar))
            {
                ExePath += Path.DirectorySeparatorChar;
            }
            // Cmd itself stays as configured, so a second call on the same object runs the same
            // command.
            var cmd = ExePath + Cmd;

            if (outputErrToFile)
            {
                // Files are truncated, not appended to. They are opened before the process starts,
                // so a file that cannot be opened ends the call as a Failure without running
                // anything.
                stderrWriter = new StreamWriter(errFile, append: false);
            }

            if (outputToFile)
            {
                stdoutWriter = new StreamWriter(logFile, append: false);
            }

            var psi = new ProcessStartInfo
            {
                FileName = cmd,
                Arguments = Args,
                UseShellExecute = false,
                CreateNoWindow = false,
                RedirectStandardError = outputErrToFile,
            };

            if (!string.IsNullOrEmpty(workingDirectory))
            {
                psi.WorkingDirectory = workingDirectory;
            }

            // Build the full command line for logging
            hintLines.Append($"Command Line: {GetFullCommand()} in {workingDirectory}");

            // Umleiten von stdout und stderr
            if (outputToFile)
            {
                psi.RedirectStandardOutput = true;
                psi.StandardOutputEncoding = System.Text.Encoding.UTF8;

                hintLines.Append($" with output redirected to {logFile}");
            }

            if (outputErrToFile)
            {
                psi.RedirectStandardError = true;
                psi.StandardErrorEncoding = System.Text.Encoding.UTF8;

                hintLines.Append($" with error output redirected to {errFile}; ");
            }

            using (var process = new Process { StartInfo = psi })
            {
                if (outputToFile)
                {
                    process.OutputDataReceived += (sender, e) =>
                    {
                        if (e.Data != null)
                        {
                            stdoutWriter!.WriteLine(e.Data);
                        }
                    };
                }

                if (outputErrToFile)
                {
                    process.ErrorDataReceived += (sender, e) =>
                    {
                        if (e.Data != null)
                        {
                            stderrWriter!.WriteLine(e.Data);
                        }
                    };
                }

                // Reading can begin only after Start. Reading both streams asynchronously stops
                // the child from blocking on a full pipe.
                process.Start();

                if (outputToFile)
                {
                    process.BeginOutputReadLine();
                }

                if (outputErrToFile)
                {
                    process.BeginErrorReadLine();
                }

                // With no timeout, this waits for the process to end and for the remaining
                // redirected output to reach the handlers, so the files are complete before the
                // writers are closed.
                process.WaitForExit();

                int exitCode = process.ExitCode;
                hintLines.Append("Exit code: ").Append(exitCode).AppendLine();

                if (exitCode != ExitCodeOnSuccess)
                {
                    // A failure skips the info log. The message carries the command line and the
                    // exit code instead.
                    return Result<int>.Failure($"Unexpected exit code {exitCode} expecting {ExitCodeOnSuccess}! Check log files for details!\r\n{hintLines.ToString()}");
                }

                log?.Info(hintLines.ToString());
                callWasSuccess = true;


                return Result<int>.Success(exitCode);
            }
        }
        catch (Exception ex)
        {
            // Start errors, such as a program that cannot be found, end here with whatever hint
            // text had been built so far.
            return Result<int>.Failure(hintLines.ToString() + " Error: " + ex.Message);
        }
        finally
        {
            // Writers are closed before deletion so the files are no longer held open. Their
            // references stay set after disposal and only show which files were created.
            stdoutWriter?.Dispose();
            stderrWriter?.Dispose();

            if (callWasSuccess && RemoveLogFilesOnSuccess)
            {
                // Attempt to delete log/err files if requested
                if (stdoutWriter != null)
                {
                    try
                    {
                        File.Delete(logFile);
                    }
                    catch (Exception ex)
                    {
                        log?.Warn($"Failed to delete stdout file: {logFile}; " + ex.Message);
                    }
                }
                if (stderrWriter != null)
                {
                    try
                    {
                        File.Delete(errFile);
                    }
                    catch (Exception ex)
                    {
                        log?.Warn($"Failed to delete stderr file: {errFile}; " + ex.Message);
                    }
                }
            }
        }
    }
}
