using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using eInvoice.Connector.GnuCash.DatabaseHelper;

namespace eInvoiceBridge.Core;

/// <summary>
/// A GnuCash database connection. Serialize gives it as one encrypted key (the EncryptedKey
/// setting), so that the password cannot be read in the settings file; Deserialize reverses it.
/// </summary>
public class DatabaseConfiguration
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public DatabaseTypes DatabaseType { get; set; } = DatabaseTypes.SQLite;
    public string? FileName { get; set; }
    public string? Host { get; set; }
    public string? Port { get; set; }
    public string? DatabaseName { get; set; }
    public string? User { get; set; }
    public string? Password { get; set; }

    private static readonly byte[] Salt = Encoding.UTF8.GetBytes("eInvoiceBridge.Core.DatabaseConfiguration");

    private static byte[] DeriveKey() =>
        Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(nameof(DatabaseConfiguration) + ":GnuCash"), Salt, 10000, HashAlgorithmName.SHA256, 32);

    public string Serialize()
    {
        using var aes = Aes.Create();
        aes.Key = DeriveKey();
        aes.GenerateIV();
        var plain = JsonSerializer.SerializeToUtf8Bytes(this);
        var cipher = aes.EncryptCbc(plain, aes.IV);
        return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
    }

    /// <summary>
    /// Throws for a key that is not one made by Serialize.
    /// </summary>
    public static DatabaseConfiguration Deserialize(string key)
    {
        var data = Convert.FromBase64String(key.Trim());
        using var aes = Aes.Create();
        aes.Key = DeriveKey();
        var plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
        return JsonSerializer.Deserialize<DatabaseConfiguration>(plain)
            ?? throw new InvalidDataException("Empty database configuration");
    }
}
