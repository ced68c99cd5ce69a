using System.Reflection;
using eInvoice.Abstractions.Utilities;
using eInvoice.Connector.GnuCash.DatabaseHelper;
using log4net;
using log4net.Config;
using Microsoft.Extensions.Configuration;

namespace eInvoiceBridge.Core;

/// <summary>
/// Settings, logging and the database connection shared by the programs.
/// </summary>
public static class CoreCommon
{
    public const string ConfigFileName = "appsettings.json";
    public const string LoggerConfigFileName = "log4net.config";
    public const string ConnectionSection = "eInvoiceBridge.Core:Connection";

    /// <summary>
    /// appsettings.json (beside the program or in its config/ folder), then the command line
    /// (--Section:Key=value). Null when there is no settings file; configName names the file.
    /// </summary>
    public static IConfiguration? GetConfiguration(string[] args, out string configName)
    {
        var path = StaticHelper.FindAndExpandConfigurationFile(ConfigFileName);
        configName = path ?? ConfigFileName;
        if (path == null)
        {
            return null;
        }
        return new ConfigurationBuilder().AddJsonFile(path, optional: false).AddCommandLine(args).Build();
    }

    /// <summary>
    /// Configures log4net from the log4net.config shipped with the program.
    /// </summary>
    public static bool SetGlobalLoggerStatus(out Exception? ex)
    {
        ex = null;
        try
        {
            var path = StaticHelper.FindAndExpandConfigurationFile(LoggerConfigFileName)
                ?? throw new FileNotFoundException($"Logger configuration '{LoggerConfigFileName}' not found", LoggerConfigFileName);
            XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()), new FileInfo(path));
            return true;
        }
        catch (Exception e)
        {
            ex = e;
            return false;
        }
    }

    /// <summary>
    /// The connection: the root ConnectionKey or Connection:EncryptedKey, else the plain settings of
    /// the Connection section. dbConfig is null when none is configured; a broken key fails.
    /// </summary>
    public static bool TryGetDatabaseConfiguration(IConfiguration config, ILog log, out DatabaseConfiguration? dbConfig, out Exception? ex)
    {
        dbConfig = null;
        ex = null;
        try
        {
            var key = config["ConnectionKey"];
            if (string.IsNullOrWhiteSpace(key))
            {
                key = config[ConnectionSection + ":EncryptedKey"];
            }
            if (!string.IsNullOrWhiteSpace(key))
            {
                dbConfig = DatabaseConfiguration.Deserialize(key);
                log?.Info($"Database connection from encrypted key: {dbConfig.DatabaseType}");
                return true;
            }

            var section = config.GetSection(ConnectionSection);
            var plain = section.Get<DatabaseConfiguration>();
            if (plain == null || (string.IsNullOrWhiteSpace(plain.FileName) && string.IsNullOrWhiteSpace(plain.DatabaseName)))
            {
                return true;
            }
            dbConfig = plain;
            return true;
        }
        catch (Exception e)
        {
            ex = new Exception("Cannot read the database connection: " + e.Message, e);
            return false;
        }
    }
}
