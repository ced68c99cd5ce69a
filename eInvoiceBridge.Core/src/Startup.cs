/*
 * Loads everything the application needs before it can run: an alias table from
 * config/AliasTable.txt in the program's base directory, the configuration, a logger named after
 * the entry assembly, and the default database configuration. The constructor throws on any
 * failure, so a constructed instance always has a configuration and a database configuration.
 */
using log4net;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using eInvoice.Core;
using eInvoice.Connector.GnuCash.Utilities;

namespace eInvoiceBridge.Core;

public class Startup
{
    private IConfiguration _config;
    public IConfiguration Configuration => _config;
    private DatabaseConfiguration _dbConfig;
    private ILog _logger;
    public ILog Logger => _logger;
    public DatabaseConfiguration DatabaseConfiguration => _dbConfig;
    private Dictionary<string, string> aliasTable;
    public Dictionary<string, string> AliasTable => aliasTable;

    /// <summary>
    /// Constructs instance of Startup and loads all configurations. Might thorw an exception
    /// </summary>
    public Startup(string[] args, string lastConnection = null!)
    {
        var domain = Assembly.GetEntryAssembly()!.GetName().Name;
        // Read before the configuration so it can be passed to the library setup below.
        aliasTable = StaticHelpers.ReadKeyValueFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "AliasTable.txt"), ':');

        _config = CoreCommon.GetConfiguration(args, out var configName)!;
        _logger = LogManager.GetLogger(domain);

        _logger.Info("Start Application with parameters: " + Environment.CommandLine);
        _logger.Debug("Configuration file used: " + configName);

        // Set/read global config settings.
        if (!CoreCommon.SetGlobalLoggerStatus(out var ex))
        {
            throw ex!;
        }

        // This check comes after the logger is created, so the failure can be logged. configName
        // is still available for the message.
        if (_config is null)
        {
            var txt = "Cannot load configuration file from '" + configName + "'";
            _logger.Error(txt);
            throw new Exception(txt);
        }

        // The override is written before the library setup and the database lookup, so both see
        // the last connection. A null or empty value keeps the configured key.
        if (!string.IsNullOrEmpty(lastConnection))
        {
            // override connection key wih last connection
            _config["ConnectionKey"] = lastConnection;
        }

        // set central configurations in eInvoice library
        eInvoice.Core.eInvoice.SetConfiguration(_logger, _config, aliasTable!);

        // load default connection
        if (!CoreCommon.TryGetDatabaseConfiguration(_config, _logger, out _dbConfig!, out var dbConfigEx))
        {
            // A reported exception is rethrown as is; otherwise a generic one is raised.
            if (dbConfigEx != null) throw dbConfigEx;
            throw new Exception("Could not use default database connection");
        }

        if (_dbConfig == null)
        {
            throw new Exception("No default database connection configured. Check setting in configuration file: " + configName);
        }
    }
}
