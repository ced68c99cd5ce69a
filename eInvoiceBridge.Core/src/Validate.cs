/*
 * Runs an external Java validator over an invoice XML file and turns the process output into a
 * ValidateResults. DoValidate finds the Java executable from settings or JAVA_HOME. It gets the
 * validator folder from DetectValidatorPath, then the scenario file and the last JAR matching a
 * mask, and starts Java with that folder as working directory. Any stderr text, a Rejected count
 * above zero or a positive exit code gives an error result; otherwise it returns success with the
 * derived report paths. Exceptions inside its try block are logged and returned as error results
 * rather than thrown.
 */
using eInvoice.Connector.GnuCash.Data.Gnucash;
using log4net;
using Microsoft.Extensions.Configuration;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace eInvoiceBridge.Core
{
    public static class Validate
    {
        /// <summary>
        /// Values combine bitwise; None (0) adds no extra validator switches.
        /// </summary>
        [Flags]
        public enum ValidateOptions
        {
            None = 0,
            CreateHtmlReport = 1,
            xrechnungCII = 2
        };

        /// <summary>
        /// Built only through the two factories below. Error results carry only ErrorMsg, and
        /// success results carry only the two report paths.
        /// </summary>
        public class ValidateResults
        {
            public bool Success { get; private set; }
            public string ErrorMsg { get; private set; }
            public string ReportHtml { get; private set; }
            public string ReportXml { get; private set; }

            /// <summary>
            /// The report paths stay null on an error result.
            /// </summary>
            internal static ValidateResults CreateError(string errorMsg)
            {
                return new ValidateResults { Success = false, ErrorMsg = errorMsg };
            }

            /// <summary>
            /// ErrorMsg stays null on a success result.
            /// </summary>
            internal static ValidateResults CreateSuccess(string reportHtml, string reportXml)
            {
                return new ValidateResults
                {
                    Success = true,
                    ReportHtml = reportHtml,
                    ReportXml = reportXml
                };
            }
        }

        /// <summary>
        /// Executes validation of a generated UBL XML using the EDI-UBL Validation Engine JRE runtime.
        /// Extensively logs each step and error condition for diagnostics.
        /// </summary>
        public static ValidateResults DoValidate(ILog log,
            IConfiguration config,
            Invoice invoice,
            string xmlFile,
            string resultPath,
            ValidateOptions opts)
        {
            // This is read before the try block, so a null invoice throws out of DoValidate
            // instead of becoming an error result.
            var invoiceId = invoice.InvoiceId;
            log.Info($"Nr:{invoiceId}: Starting DoValidate()");
            log.Debug($"Nr:{invoiceId}: Parameters -> xmlFile: {xmlFile}, resultPath: {resultPath}, options: {opts}");

            try
            {
                // Step 1: Resolve Java path
                string jrePath = Environment.ExpandEnvironmentVariables(config.GetValue<string>("eInvoiceBridge.Core:Validation:JavaHome") ?? string.Empty);
                // The setting has its environment-variable references expanded first. A missing or
                // empty setting falls back to the JAVA_HOME environment variable.
                if (string.IsNullOrEmpty(jrePath))
                {
                    log.Debug($"Nr:{invoiceId}: JAVA_HOME not set in application settings, checking system environment variable...");
                    jrePath = Environment.GetEnvironmentVariable("JAVA_HOME");
                }

                if (string.IsNullOrEmpty(jrePath))
                {
                    string msg = $"Nr:{invoiceId}: JAVA_HOME not configured. Validation cannot continue. If not installed, install Java or remove validation options.";
                    log.Error(msg);
                    return ValidateResults.CreateError(msg);
                }

                // For example, a jrePath of C:\jdk on Windows gives C:\jdk\bin\java.exe.
                string javaExe = Path.Combine(jrePath, "bin", OperatingSystem.IsWindows() ? "java.exe" : "java");
                log.Debug($"Nr:{invoiceId}: Resolved Java executable path: {javaExe}");
                
                if (!File.Exists(javaExe))
                {
                    string msg = $"Nr:{invoiceId}: Java not found at path: {javaExe}. If not installed, install Java or remove validation options.";
                    log.Error(msg);
                    return ValidateResults.CreateError(msg);
                }

                // Step 2: Validator parameters
                string javaOpts = config.GetValue<string>("eInvoiceBridge.Core:Validation:JavaOptions");
                // jarMask is used as a Directory.GetFiles search pattern. javaOpts and
                // validatorExtOpts go into the command line unquoted and verbatim, and a null
                // value becomes empty text there.
                string jarMask = config.GetValue<string>("eInvoiceBridge.Core:Validation:ValidatorJarMask");
                string validatorExtOpts = config.GetValue<string>("eInvoiceBridge.Core:Validation:ValidatorExtOptions");
                string validatorResults = config.GetValue<string>("eInvoiceBridge.Core:Validation:ValidatorResultsPath");
                string validationSceFile = config.GetValue<string>("eInvoiceBridge.Core:Validation:ValidatorScenarioFile");

                // Detect validator path dynamically
                string validatorPath = DetectValidatorPath(log, config);
                log.Debug($"Nr:{invoiceId}: Validator path: {validatorPath}");
                // Both are made absolute before use, because the process runs with the validator folder
                // as its working directory, so a relative path would resolve against that folder.
                resultPath = Path.GetFullPath(resultPath);
                xmlFile = Path.GetFullPath(xmlFile);

                // Path.GetFullPath above throws for a null or empty path, and the catch below
                // turns that into an error result before this check is reached.
                if (string.IsNullOrEmpty(validatorPath))
                {
                    log.Error($"Nr:{invoiceId}: Validator folder not found.");
                    return ValidateResults.CreateError($"Nr:{invoiceId}: Validator folder not found. Please configure ValidatorPath or place a 'Validator' folder in a parent directory.");
                }

                // If no results path is configured, the validator writes into the caller's result
                // path, which was made absolute just above; a configured one is made absolute too.
                if (string.IsNullOrEmpty(validatorResults))
                {
                    validatorResults = resultPath;
                    log.Debug($"Nr:{invoiceId}: Validator result path not configured, using default: {validatorResults}");
                }
                validatorResults = Path.GetFullPath(validatorResults);

                // A scenario path that does not exist as given is retried relative to the
                // validator folder. Either way it is made absolute.
                if (!File.Exists(validationSceFile))
                {
                    // Path.Combine returns the second part unchanged when it is rooted, so a
                    // missing absolute scenario path is simply checked again as given.
                    string scenarioFileInValidatorFolder = Path.Combine(validatorPath, validationSceFile);
                    log.Debug($"Nr:{invoiceId}: Validator scenario file not found in settings, trying local path: {scenarioFileInValidatorFolder}");
                    if (!File.Exists(scenarioFileInValidatorFolder))
                    {
                        log.Error($"Nr:{invoiceId}: Validator scenario file not found: {scenarioFileInValidatorFolder}");
                        return ValidateResults.CreateError($"Nr:{invoiceId}: Validator scenario file '{scenarioFileInValidatorFolder}' not found.");
                    }
                    else
                    {
                        validationSceFile = Path.GetFullPath(scenarioFileInValidatorFolder);
                    }
                }
                else
                {
                    validationSceFile = Path.GetFullPath(validationSceFile);
                }

                log.Debug($"Nr:{invoiceId}: Using validator scenario file: {validationSceFile}");

                // The search is not recursive, and the default string sort is textual. For
                // example, with tool-1.9.jar and tool-1.10.jar, tool-1.9.jar sorts last and is the
                // one used.
                string[] files = Directory.GetFiles(validatorPath, jarMask);
                Array.Sort(files);

                if (files.Length == 0)
                {
                    log.Error($"Nr:{invoiceId}: Validator JAR file not found in path: {validatorPath}");
                    return ValidateResults.CreateError($"Nr:{invoiceId}: Validator jar '{jarMask}' not found in '{validatorPath}'.");
                }

                string validatorJar = Path.GetFullPath(files[files.Length - 1]);
                log.Debug($"Nr:{invoiceId}: Using validator JAR: {validatorJar}");

                // Step 3: Output path resolution
                string outputPath = Path.GetFullPath(Path.Combine(validatorResults, Path.GetFileNameWithoutExtension(xmlFile)) + "-report.html");
                log.Debug($"Nr:{invoiceId}: Report output path resolved: {outputPath}");

                // Step 4: Validation options
                string validateOpts = string.Empty;
                // Only CreateHtmlReport maps to a switch, and it is appended as -h at the very end
                // of the argument list.
                if (opts.HasFlag(ValidateOptions.CreateHtmlReport))
                {
                    validateOpts += " -h";
                    log.Debug($"Nr:{invoiceId}: HTML report generation enabled.");
                }

                log.Info($"Nr:{invoiceId}: Launching Java-based validator process...");

                var stopwatch = Stopwatch.StartNew();

                // Arguments come out as: javaOpts -jar "jar" -s "scenario" extOptions "xml" -o
                // "results" [-h]. Only the paths are quoted. UseShellExecute must be false for
                // stdout and stderr redirection to work.
                var procStartInfo = new ProcessStartInfo
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    FileName = javaExe,
                    Arguments = $"{javaOpts} -jar \"{validatorJar}\" -s \"{validationSceFile}\" {validatorExtOpts} \"{xmlFile}\" -o \"{validatorResults}\" {validateOpts}",
                    CreateNoWindow = true,
                    ErrorDialog = false,
                    UseShellExecute = false,
                    WorkingDirectory = validatorPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                };

                log.Debug($"Nr:{invoiceId}: ProcessStartInfo arguments: {procStartInfo.Arguments}");

                // The using declaration disposes the Process when the method returns.
                // Process.Start can return null, which is reported as an error.
                using var proc = Process.Start(procStartInfo);
                if (proc == null)
                {
                    log.Error($"Nr:{invoiceId}: Failed to start Java process for validation.");
                    return ValidateResults.CreateError($"Nr:{invoiceId}: Failed to start Java process for validation.");
                }

                // stderr is drained asynchronously while stdout is read synchronously. Reading one
                // pipe to the end before the other could stall the child once the unread pipe's
                // buffer fills.
                var errorReader = proc.StandardError.ReadToEndAsync();
                string output = proc.StandardOutput.ReadToEnd();
                string error = errorReader.Result;

                // This runs after both streams reached end of output, so the process has closed
                // them, and ExitCode is then safe to read.
                proc.WaitForExit();
                stopwatch.Stop();
                string validationLog = $"Nr:{invoiceId}: Validation of '{xmlFile}' completed in {stopwatch.ElapsedMilliseconds} ms (ExitCode: {proc.ExitCode}).";
                log.Info(validationLog);

                // Any non-whitespace stderr text fails validation whatever the exit code. The text
                // is also echoed to the console.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    log.Error($"Nr:{invoiceId}: Validator stderr: {error}");
                    Console.WriteLine(error);
                    return ValidateResults.CreateError($"Nr:{invoiceId}: Validation Command line error: " + error);
                }

                if (!string.IsNullOrWhiteSpace(output))
                {
                    log.Debug($"Nr:{invoiceId}: Validator stdout: {output}");
                }

                // For example, output containing "Acceptable: 1 Rejected: 0" yields 1 and 0. Only
                // the first such match is used.
                string pattern = @"Acceptable:\s*(\d+)\s*Rejected:\s*(\d+)";
                var match = Regex.Match(output, pattern);
                
                if (match.Success)
                {
                    // The groups hold only digits, so parsing fails only on overflow, and that
                    // exception is caught below as an error result.
                    int acceptable = int.Parse(match.Groups[1].Value);
                    int rejected = int.Parse(match.Groups[2].Value);
                    log.Debug($"Nr:{invoiceId}: Validator results: Acceptable={acceptable}, Rejected={rejected}");

                    // For example, "Acceptable: 0 Rejected: 1" fails even with exit code 0. A zero
                    // or negative exit code with no rejections falls through to success.
                    if (rejected > 0 || proc.ExitCode > 0)
                    {
                        log.Warn($"Nr:{invoiceId}: Validation result indicates rejection. Check report for details.");
                        Console.WriteLine(output);
                        return ValidateResults.CreateError($"Nr:{invoiceId}: Validation failed! Check report.");
                    }                    
                }
                else if (proc.ExitCode > 0)
                {
                    // Without a count line, only a positive exit code fails. Otherwise the output
                    // is accepted as success.
                    log.Warn($"Nr:{invoiceId}: Validation failed without standard match output. Exit code > 0.");
                    Console.WriteLine(output);
                    return ValidateResults.CreateError($"Nr:{invoiceId}: Validation failed! Check report.");
                }

                log.Info($"Nr:{invoiceId}: Validation completed successfully, returning success result.");
                // These report paths are derived from the results folder and the input file name
                // and are not checked for existence. They are returned even when CreateHtmlReport
                // was not requested.
                return ValidateResults.CreateSuccess(outputPath, Path.ChangeExtension(outputPath, ".xml"));
            }
            catch (Exception ex)
            {
                // The log gets the full exception text including the stack trace, while the caller
                // receives only the message.
                log.Error($"Nr:{invoiceId}: Exception during validation: {ex}");
                return ValidateResults.CreateError($"Nr:{invoiceId}: Exception during validation: " + ex.Message);
            }
            finally
            {
                // The finally block runs on every return path, including the early error returns
                // and the catch.
                log.Debug($"Nr:{invoiceId}: Exiting DoValidate()");
            }
        }

        /// <summary>
        /// Attempts to locate the 'Validator' folder dynamically in the application directory and its parents.
        /// If ValidatorPath is explicitly set in config, that path is used.
        /// </summary>
        private static string? DetectValidatorPath(ILog log, IConfiguration config)
        {
            try
            {
                // Check config first
                string? configured = config.GetValue<string>("eInvoiceBridge.Core:Validation:ValidatorPath");
                // A configured path is used only if the directory exists. Otherwise detection
                // silently falls through to the search below. Unlike JavaHome, this value is not
                // environment-expanded.
                if (!string.IsNullOrEmpty(configured) && Directory.Exists(configured))
                {
                    log.Info($"Validator path found in settings: {configured}");
                    return configured;
                }

                // Otherwise, try auto-detection from the current application base
                DirectoryInfo? current = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
                while (current != null)
                {
                    string candidate = Path.Combine(current.FullName, "Validator");
                    log.Debug($"Checking for Validator folder in: {candidate}");

                    if (Directory.Exists(candidate))
                    {
                        log.Info($"Validator folder detected: {candidate}");
                        return candidate;
                    }

                    current = current.Parent;
                }

                log.Warn("Validator folder not found in any parent directories.");
                return null;
            }
            catch (Exception ex)
            {
                // Any exception during detection yields null, and DoValidate reports that as a
                // missing validator folder.
                log.Error($"Error while detecting validator path: {ex.Message}");
                return null;
            }
            finally
            {
                log.Debug($"Exiting DetectValidatorPath()");
            }
        }
    }
}
