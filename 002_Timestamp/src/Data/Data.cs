/*
 * Stores the stamping app's data in a SQLite database through two repositories. One repository
 * keeps settings as key-value rows, and the other keeps stamp records with an IsSend marker. Every
 * method opens its own connection from the string given at construction, runs its commands and
 * disposes the connection, so calls share no connection state. Each repository's Init must run
 * before its other calls, because only Init creates the table. SeedDataService holds both
 * repositories so it can drop their tables together.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using AikaleimaShared;
using Microsoft.Data.Sqlite;
using Timestamp.Models;

namespace Timestamp.Data;

public class SeedDataService
{
    private readonly SettingsRepository settingsRepository;
    private readonly TimeStampRepository timeStampRepository;
    public SeedDataService(SettingsRepository settingsRepository,TimeStampRepository timeStampRepository) { 
        this.settingsRepository = settingsRepository;
        this.timeStampRepository = timeStampRepository;
    }

    /// <summary>
    /// Drops both tables in parallel, each repository on its own connection; being async void, it
    /// cannot be awaited, so a failure surfaced by Task.WhenAll is only written to the console.
    /// </summary>
    async void ClearTables() { 
        try
        {
            await Task.WhenAll(
                settingsRepository.DropTableAsync(),
                timeStampRepository.DropTableAsync());
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
}


/// <summary>
/// Persists Settings as one row per property in a two-column table whose Key is the primary key, so
/// each setting name is stored once.
/// </summary>
public class SettingsRepository
{
    /// <summary>
    /// The constructor argument replaces this value, and SqliteConnection receives it as its
    /// connection string.
    /// </summary>
    string databasePath = "AppSQLite.db3";
    public SettingsRepository(string databasePath)
    {
        this.databasePath = databasePath;
    }

    /// <summary>
    /// Returns an empty string on success or a message if creating the table fails; a failure while
    /// opening the connection happens before the try and propagates as an exception.
    /// </summary>
    public async Task<string> Init()
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();
        try
        {
            var command = connection.CreateCommand();
            command.CommandText = @"
            CREATE TABLE IF NOT EXISTS Settings (
                Key TEXT NOT NULL PRIMARY KEY,
                Value TEXT NOT NULL
            );";
            await command.ExecuteNonQueryAsync();
            return "";
        }
        catch (Exception ex)
        {
            return "Error creating Settings table";
        }
    }

    public async Task<Models.Settings> LoadAsync()
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        // Column 0 is Key and column 1 is Value, matching the table Init creates.
        command.CommandText = "SELECT * FROM Settings";

        // Starts from model defaults, so any key absent from the table keeps its empty value.
        var settings = new Models.Settings();
        var jsonOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };
        // These options let stored JSON match property names in any casing and read enums written
        // as camelCase strings.
        jsonOptions.Converters.Add(new JsonStringEnumConverter(JsonNamingPolicy.CamelCase));

        await using SqliteDataReader reader = await command.ExecuteReaderAsync();

        while (await reader.ReadAsync())
        {
            // Key names are matched case-sensitively and must equal those SaveAsync writes,
            // including the lowercase stampTypes; unknown keys fall to default and are ignored.
            switch (reader.GetString(0))
            {
                case "Key":
                    settings.Key = reader.GetString(1);
                    break;
                case "Id":
                    settings.Id = reader.GetString(1);
                    break;
                case "SystemToken":
                    settings.SystemToken = reader.GetString(1);
                    break;
                case "LoginToken":
                    settings.LoginToken = reader.GetString(1);
                    break;
                case "StamperKey":
                    settings.StamperKey = reader.GetString(1);
                    break;
                case "StamperName":
                    settings.StamperName = reader.GetString(1);
                    break;
                case "DeviceName":
                    settings.DeviceName = reader.GetString(1);
                    break;
                case "stampTypes":
                    string jsonData = reader.GetString(1);
                    try
                    {
                        // A stored JSON null yields an empty list rather than null.
                        settings.StampTypes = JsonSerializer.Deserialize<List<StampType>>(jsonData, jsonOptions) ?? new List<StampType>();
                    }
                    catch (Exception ex)
                    {
                        // Bad JSON does not fail the load; the caller learns of it only through
                        // Message.
                        settings.Message = "Failed to deserialize StampTypes. Loading empty List instead.";
                        settings.StampTypes = new List<StampType>();
                    }
                    break;
                default:

                    break;
            }
        }

        return settings;
    }
    /// <summary>
    /// Upserts each property as its own row, one command per key with no transaction, so if a later
    /// command fails the keys written before it stay saved.
    /// </summary>
    public async Task SaveAsync(Models.Settings settings)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        string stampTypesJson = string.Empty;
        try
        {
            // Uses default serializer options rather than the ones LoadAsync reads with; a null
            // list is stored as [].
            stampTypesJson = JsonSerializer.Serialize(settings.StampTypes ?? new List<StampType>()); // Serialize to JSON
        }
        catch (Exception ex)
        {
            settings.Message = "Failed to serialize StampTypes. Saving empty JSON array instead.";
            stampTypesJson = "[]";
        }

        // Message is not among these keys, so it is not saved.
        var parameters = new Dictionary<string, object>
        {
            { "Key", settings.Key },
            { "SystemToken", settings.SystemToken },
            { "LoginToken", settings.LoginToken },
            { "Id", settings.Id },
            { "StamperKey", settings.StamperKey },
            { "StamperName", settings.StamperName },
            { "DeviceName", settings.DeviceName },
            { "stampTypes", stampTypesJson } // Store as JSON string
        };

        foreach (var param in parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = @"
                    INSERT INTO Settings (Key, Value)
                    VALUES (@Key, @Value)
                    ON CONFLICT(Key) DO UPDATE SET Value = @Value;";
            command.Parameters.AddWithValue("@Key", param.Key);
            // Null property values are stored as empty strings because the Value column is NOT
            // NULL.
            command.Parameters.AddWithValue("@Value", param.Value ?? string.Empty);
            await command.ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// Removes the table and all settings; Init must run again before loading or saving.
    /// </summary>
    public async Task DropTableAsync()
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = "DROP TABLE IF EXISTS Settings";
        await command.ExecuteNonQueryAsync();
    }
}

/// <summary>
/// Keeps stamp records in a table with no primary key, so IDs and timestamps can repeat across
/// rows.
/// </summary>
public class TimeStampRepository
{
    string databasePath = "AppSQLite.db3";
    public TimeStampRepository(string databasePath)
    {
        this.databasePath = databasePath;
    }

    public async Task<string> Init()
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();
        try
        {
            var command = connection.CreateCommand();
            // Every column is text, including Timestamp and the IsSend flag.
            command.CommandText = @"
                CREATE TABLE IF NOT EXISTS Stamps (
                    ID TEXT,
                    DeviceName TEXT NOT NULL,
                    StamperKey TEXT NOT NULL,
                    StampcategoryKey TEXT NOT NULL,
                    Timestamp text NOT NULL,
                    IsSend TEXT Not NULL
                );";
            await command.ExecuteNonQueryAsync();
            return "";
        }
        catch (Exception ex)
        {
            return "Error creating Timestamps table";
        }
    }


    /// <summary>
    /// Returns stamps whose IsSend text equals the argument exactly; since AddItemAsync writes an
    /// empty IsSend, passing an empty string lists newly added stamps.
    /// </summary>
    public async Task<List<StampingRequest>> ListAsync(string IsSend)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = "SELECT Id,DeviceName,StamperKey,StampcategoryKey,Timestamp FROM Stamps WHERE IsSend = @IsSend";
        command.Parameters.AddWithValue("@IsSend", IsSend);

        var stamps = new List<StampingRequest>();
        await using SqliteDataReader reader = await command.ExecuteReaderAsync();

        while (await reader.ReadAsync())
        {
            // The stored ID is placed in Key, and IsSend is not read back.
            stamps.Add(new StampingRequest
            {
                Key = reader.GetString(0),
                DeviceName = reader.GetString(1),
                StamperKey = reader.GetString(2),
                StampcategoryKey = reader.GetString(3),
                Timestamp = reader.GetString(4),
            });
        }

        return stamps;
    }

    /// <summary>
    /// Returns null when no row matches; if several rows share the ID, only the first row read is
    /// returned.
    /// </summary>
    public async Task<Models.Timestamp> GetAsync(string id)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        // StamperKey is read here and mapped into the model's Token.
        command.CommandText = "SELECT ID,StamperKey,Timestamp FROM Stamps WHERE ID = @id";
        command.Parameters.AddWithValue("@id", id);

        await using SqliteDataReader reader = await command.ExecuteReaderAsync();
        if (await reader.ReadAsync())
        {
            // Stored text must match day.month.year hour.minute.second with dots as separators,
            // two-digit fields and a four-digit year; any other layout makes ParseExact throw
            // FormatException.
            return new Models.Timestamp
            {
                Id = reader.GetString(0),
                Token = reader.GetString(1),
                StampingTime = DateTime.ParseExact(reader.GetString(2), "dd.MM.yyyy HH.mm.ss", System.Globalization.CultureInfo.InvariantCulture),
            };
        }

        return null;
    }

    /// <summary>
    /// Deletes every row whose Timestamp text matches exactly and returns the number of rows
    /// removed, 0 when none match.
    /// </summary>
    public async Task<int> DeleteItemByTimestampAsync(string timestamp)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = "DELETE FROM Stamps WHERE Timestamp = @timestamp";
        command.Parameters.AddWithValue("@timestamp", timestamp);
        return await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Deletes every row with this ID and returns how many were removed, 0 when none match.
    /// </summary>
    public async Task<int> DeleteItemAsync(string id)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = "DELETE FROM Stamps WHERE ID = @id";
        command.Parameters.AddWithValue("@id", id);
        return await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Removes the table with all stamps; Init must run again before further calls.
    /// </summary>
    public async Task DropTableAsync()
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = "DROP TABLE IF EXISTS Stamps";
        await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Inserts a new row on each call without checking for an existing ID.
    /// </summary>
    public async Task AddItemAsync(StampingRequest item)
    {
        await using var connection = new SqliteConnection(databasePath);
        await connection.OpenAsync();

        var command = connection.CreateCommand();
        command.CommandText = @"
                INSERT INTO Stamps (Id,DeviceName, StamperKey,StampcategoryKey, Timestamp, IsSend) 
                VALUES (@Id,@DeviceName, @StamperKey,@StampcategoryKey, @Timestamp, @IsSend);";

        command.Parameters.AddWithValue("@Id", item.Key);
        command.Parameters.AddWithValue("@DeviceName", item.DeviceName);
        command.Parameters.AddWithValue("@StamperKey", item.StamperKey);
        command.Parameters.AddWithValue("@Timestamp", item.Timestamp);
        command.Parameters.AddWithValue("@StampcategoryKey", item.StampcategoryKey);
        // New stamps start unsent, marked by an empty IsSend value.
        command.Parameters.AddWithValue("@IsSend", "");

        await command.ExecuteNonQueryAsync();
    }
}
