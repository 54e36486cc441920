// Stand-in for the time-stamp back end (Aikaleima API) and the sign-in service (Kirjautuminen API):
// each endpoint constant of AikaleimaShared and KirjautuminenShared served at /{constant}, data in memory.
// System and login-token fields are not checked. The pin that PinCodeCheck accepts is the setting PinCode.
using AikaleimaShared;
using KirjautuminenShared;
using Shared;

namespace BackendStandIn;

public static class StandInServer
{
    const string Ok = MessageTypes.AlertSuccess;
    const string Refused = MessageTypes.AlertWarning;

    class Store
    {
        public List<DeviceResponse> Devices = [];
        public List<StamperResponse> Stampers = [];
        public List<StampcategoryResponse> Categories = [];
        public List<UserResponse> Users = [];
        public List<StampResponse> Stamps = [];
        public List<StampResponse> Cache = [];
        public SettingsResponse Settings = new();
        public List<AccountResponse> Accounts = [];
        public Dictionary<string, string> States = [];
    }

    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var data = new Store();
        var pin = app.Configuration["PinCode"];

        // One request at a time, so that the lists in memory need no other guard.
        var gate = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            await gate.WaitAsync();
            try { await next(); } finally { gate.Release(); }
        });

        // Devices
        app.MapPost("/" + DeviceAPICalls.DeviceByKey, (KeyRequest r) =>
        {
            var device = data.Devices.Find(d => d.Key == r.Value);
            if (device == null) return Answer(new DeviceResponse(), DeviceMessages.DeviceError, Refused);
            device.Stampername = data.Stampers.Find(s => s.ExternalKey == device.StamperKey)?.Name ?? "";
            return Answer(device, DeviceMessages.DeviceLoginSuccess);
        });
        app.MapPost("/" + DeviceAPICalls.DeviceById, (IdRequest r) =>
            Find(data.Devices, r.Id, DeviceMessages.DeviceLoginSuccess, DeviceMessages.DeviceNotExistError));
        app.MapPost("/" + DeviceAPICalls.SaveDevice, (DeviceSaveRequest r) =>
        {
            var valid = r.Device.IsValidDeviceResponse();
            if (valid && r.Device.Id == 0 && r.Device.Key == "") r.Device.Key = Guid.NewGuid().ToString();
            return Save(data.Devices, r.Device, valid ? null : r.Device.NameError, DeviceMessages.DeviceNotExistError, DeviceMessages.DeviceSaveSuccess);
        });
        app.MapPost("/" + DeviceAPICalls.DeviceNamesByUser, (Request r) =>
            new IdValueListResponse(data.Devices.Select(d => new IdValue(d.Id, d.Name)).ToList(), Ok, DeviceMessages.UserDeviceListSuccess));

        // Settings
        app.MapGet("/" + SettingAPICalls.GetSettings, () => Answer(data.Settings, SettingMessages.SettingsLoadSuccess));
        app.MapPost("/" + SettingAPICalls.SaveSettings, (SettingsResponse r) =>
        {
            if (r.RaceMode == data.Settings.RaceMode && r.System == data.Settings.System)
                return new Response(Refused, SettingMessages.SettingsSaveNothingToSave);
            data.Settings = r;
            return new Response(Ok, SettingMessages.SettingsSaveSuccess);
        });

        // Stamps: a stamp is taken when its StamperKey is a stamper's ExternalKey.
        StampResponse? Check(StampingRequest s, string deviceKey)
        {
            var stamper = data.Stampers.Find(x => x.ExternalKey == s.StamperKey);
            if (stamper == null) return null;
            return new StampResponse
            {
                Key = s.Key, DeviceKey = deviceKey, StamperKey = s.StamperKey, StamperName = stamper.Name,
                StampcategoryKey = s.StampcategoryKey, Timestamp = s.Timestamp, Latitude = s.Latitude, Longitude = s.Longitude,
                StampcategoryName = data.Categories.Find(c => c.ExternalKey == s.StampcategoryKey)?.Name ?? "",
            };
        }
        void Keep(StampResponse stamp)
        {
            if (!data.Stamps.Any(x => x.Key == stamp.Key)) data.Stamps.Add(stamp);
        }
        app.MapPost("/" + StampAPICalls.SaveDeviceStamps, (SaveDeviceStampsRequest r) =>
        {
            if (!data.Devices.Any(d => d.Key == r.Key)) return new StampsResponse(Refused, DeviceMessages.DeviceError, []);
            var saved = new List<StampResponse>();
            foreach (var stamp in r.Stamps.Select(s => Check(s, r.Key)).OfType<StampResponse>())
            {
                Keep(stamp);
                saved.Add(data.Stamps.First(x => x.Key == stamp.Key));
            }
            return saved.Count == r.Stamps.Count
                ? new StampsResponse(Ok, StampMessages.SaveStampsSuccess, saved)
                : new StampsResponse(Refused, StampMessages.StamperKeyInvalidError, saved);
        });
        app.MapPost("/" + StampAPICalls.SaveStamp, (StampingRequest r) =>
        {
            var stamp = Check(r, r.DeviceKey);
            if (stamp == null) return new Response(Refused, StampMessages.SaveStampError);
            data.Cache.Add(stamp);
            return new Response(Ok, StampMessages.SaveStampsSuccess);
        });
        app.MapGet("/" + StampAPICalls.SaveStampCache, () =>
        {
            if (data.Cache.Count == 0) return new Response(Refused, StampMessages.NoStampingData);
            data.Cache.ForEach(Keep);
            data.Cache.Clear();
            return new Response(Ok, StampMessages.SaveStampCacheSuceess);
        });
        app.MapPost("/" + StampAPICalls.Stamps, (Request r) => new StampsResponse(Ok, StampMessages.StampingDataLoadSuccess, data.Stamps));
        app.MapPost("/" + StampAPICalls.MarkTransfered, (KeyListRequest r) =>
            SetState(data.Stamps.Where(s => r.keys.Contains(s.Key)), s => s.State = StampMessages.Transfered,
                StampMessages.MarkTransferedSuccess, StampMessages.NoStampDataToMove));
        app.MapPost("/" + StampAPICalls.RestoreTransfered, (KeyListRequest r) =>
            SetState(data.Stamps.Where(s => r.keys.Contains(s.Key) && s.State == StampMessages.Transfered), s => s.State = "",
                StampMessages.RestoreTransferedSuccess, StampMessages.NoStampDataToChange));
        app.MapPost("/" + StampAPICalls.DeleteTransfered, (KeyListRequest r) =>
            SetState(data.Stamps.Where(s => r.keys.Contains(s.Key) && s.State == StampMessages.Transfered), s => data.Stamps.Remove(s),
                StampMessages.DeleteTransferedSuccess, StampMessages.NoRowsToUpdate));

        // Stamp categories
        app.MapPost("/" + StampcategoryAPICalls.StampcategoryNames, (Request r) =>
            new IdKeyValueListResponse(data.Categories.Select(c => new IdValueWithKey(c.Id, c.ExternalKey, c.Name)).ToList(), Ok, StampcategoryMessages.StampcategoryLoadSuccess));
        app.MapPost("/" + StampcategoryAPICalls.Stampcategory, (IdRequest r) =>
            Find(data.Categories, r.Id, StampcategoryMessages.StampcategoryLoadSuccess, StampcategoryMessages.StampcategoryLoadFail));
        app.MapPost("/" + StampcategoryAPICalls.SaveStampcategory, (StampcategorySaveRequest r) =>
        {
            var category = r.Stampcategory;
            var error = category.IsValidStampcategoryResponse() ? null : (category.NameError + " " + category.ExternalKeyError).Trim();
            return Save(data.Categories, category, error, StampcategoryMessages.StampcategoryLoadFail, StampcategoryMessages.StampcategorySaveSuccess);
        });

        // Stampers
        app.MapPost("/" + StamperAPICalls.StamperNamesByUser, (Request r) =>
            new StamperNamesResponse(data.Stampers.Select(s => new IdValueWithKey(s.Id, s.ExternalKey, s.Name)).ToList(), Ok, StamperMessages.StamperNamesLoadSuccess));
        app.MapPost("/" + StamperAPICalls.Stamper, (IdRequest r) =>
            Find(data.Stampers, r.Id, StamperMessages.StamperLoadSuccess, StamperMessages.StamperNotExistError));
        app.MapPost("/" + StamperAPICalls.SaveStamper, (StamperSaveRequest r) =>
        {
            var stamper = r.Stamper;
            var error = stamper.IsValidStamperResponse() ? null : (stamper.NameError + " " + stamper.ExternalKeyError).Trim();
            return Save(data.Stampers, stamper, error, StamperMessages.StamperNotExistError, StamperMessages.StamperSaveSuccess);
        });

        // Users
        app.MapPost("/" + UserAPICalls.UserLogin, (Request r) =>
        {
            var user = data.Users.Find(u => u.LoginKey != "" && u.LoginKey == r.Key);
            return user == null ? Answer(new UserResponse(), UserMessages.UserNotExistError, Refused) : Answer(user, UserMessages.UserLoginSuccess);
        });
        app.MapPost("/" + UserAPICalls.User, (IdRequest r) =>
            Find(data.Users, r.Id, UserMessages.UserFoundSuccess, UserMessages.UserNotExistError));
        app.MapPost("/" + UserAPICalls.SaveUser, (UserSaveRequest r) =>
            Save(data.Users, r.User, r.User.IsValidUserResponse() ? null : r.User.NameError, UserMessages.UserNotExistError, UserMessages.UserSaveSuccess));
        app.MapPost("/" + UserAPICalls.Usernames, (Request r) =>
            new IdValueListResponse(data.Users.Select(u => new IdValue(u.Id, u.Name)).ToList(), Ok, UserMessages.UserListSuccess));

        // Sign-in accounts
        AccountResponse? Account(string key) => data.Accounts.Find(a => a.Key == key);
        app.MapPost("/" + KirjautuminenAPICalls.CreateAuthenticationAccount, (KeyRequest r) =>
        {
            if (Account(r.Key) != null) return Answer(new AccountResponse(), KirjautuminenMessages.AccountExists, Refused);
            var account = new AccountResponse { SystemKey = r.System, Key = r.Key, LoginKey = r.Value };
            data.Accounts.Add(account);
            return Answer(account, KirjautuminenMessages.CreateAuthenticationAccountSuccess);
        });
        app.MapPost("/" + KirjautuminenAPICalls.CreateAccountLoginKey, (KeyRequest r) =>
        {
            var account = Account(r.Key);
            if (account == null || r.Value == "") return new Response(Refused, KirjautuminenMessages.CreateAccountKeyFailed);
            account.LoginKey = r.Value;
            return new Response(Ok, KirjautuminenMessages.DeviceMFASetSuccess);
        });
        app.MapPost("/" + KirjautuminenAPICalls.LoadAccount, (KeyRequest r) => Account(r.Key) is { } account
            ? Answer(account, KirjautuminenMessages.LoadAccountSuccess)
            : Answer(new AccountResponse(), KirjautuminenMessages.LoadAccountFailed, Refused));
        app.MapPost("/" + KirjautuminenAPICalls.Login, (Request r) =>
            data.Accounts.Find(a => a.LoginKey != "" && a.LoginKey == r.Key) is { } account
                ? Answer(account, KirjautuminenMessages.AuthenticationAccepted)
                : Answer(new AccountResponse(), KirjautuminenMessages.AuthenticationFailed, Refused));

        // Authorizer approval: the authorizer is known by its key, the account's state is an AccountState value.
        app.MapPost("/" + KirjautuminenAPICalls.SetAccountAuthorizer, (KeyRequest r) =>
        {
            var account = Account(r.Key);
            if (account == null) return new Response(Refused, KirjautuminenMessages.NoAccountKey);
            account.AuthorizerKey = r.Value;
            return new Response(Ok, KirjautuminenMessages.AccountAuthorizerSetSuccess);
        });
        app.MapPost("/" + KirjautuminenAPICalls.AccountActivateAuthentication, (Request r) =>
        {
            var account = Account(r.Key);
            if (account == null) return new Response(Refused, KirjautuminenMessages.CreateAuthenticationFailed);
            if (account.AuthorizerKey == "") return new Response(Refused, KirjautuminenMessages.AuthorizerError);
            data.States[account.Key] = AccountState.Active;
            return new Response(Ok, KirjautuminenMessages.CreateAuthenticationSuccess);
        });
        AccountResponse? Pending(string authorizerKey) =>
            data.Accounts.Find(a => a.AuthorizerKey != "" && a.AuthorizerKey == authorizerKey && data.States.ContainsKey(a.Key));
        app.MapPost("/" + KirjautuminenAPICalls.AuthorizerCheckAuthenticationState, (Request r) => Pending(r.Key) is { } account
            ? new Response(Ok, data.States[account.Key])
            : new Response(Refused, KirjautuminenMessages.CheckAuthenticationStateFailed));
        app.MapPost("/" + KirjautuminenAPICalls.AuthorizerSetAuthenticationState, (KeyRequest r) =>
        {
            var account = Pending(r.Key);
            if (account == null || data.States[account.Key] != AccountState.Active || r.Value is not (AccountState.Accepted or AccountState.Dismissed))
                return new Response(Refused, KirjautuminenMessages.SetAuthenticationStateFailed);
            data.States[account.Key] = r.Value;
            return new Response(Ok, KirjautuminenMessages.SetAuthenticationStateSuccess);
        });
        app.MapPost("/" + KirjautuminenAPICalls.AccountCheckState, (Request r) => data.States.TryGetValue(r.Key, out var state)
            ? new Response(Ok, state)
            : new Response(Refused, KirjautuminenMessages.CheckAuthenticationStateFailed));
        app.MapPost("/" + KirjautuminenAPICalls.PinCodeCheck, (KeyRequest r) =>
            r.Value.Length < 4 ? new Response(Refused, KirjautuminenMessages.PincodeLengtError)
            : r.Value == pin ? new Response(Ok, KirjautuminenMessages.PincodeSuccess)
            : new Response(Refused, KirjautuminenMessages.PincodeInvalidError));

        return app;
    }

    /// <summary>Sets the message of a response type that carries MessageType and Message.</summary>
    static T Answer<T>(T item, string message, string type = Ok) where T : class
    {
        dynamic response = item;
        response.MessageType = type;
        response.Message = message;
        return item;
    }

    static T Find<T>(List<T> list, int id, string found, string missing) where T : class, new() =>
        list.Find(x => ((dynamic)x).Id == id) is { } item ? Answer(item, found) : Answer(new T(), missing, Refused);

    /// <summary>Id 0 adds the entry with a new Id, another Id replaces the stored one.</summary>
    static T Save<T>(List<T> list, T item, string? error, string missing, string success) where T : class
    {
        if (error != null) return Answer(item, error, Refused);
        dynamic entry = item;
        if (entry.Id == 0)
        {
            entry.Id = list.Select(x => (int)((dynamic)x).Id).DefaultIfEmpty().Max() + 1;
            list.Add(item);
            return Answer(item, success);
        }
        var index = list.FindIndex(x => ((dynamic)x).Id == entry.Id);
        if (index < 0) return Answer(item, missing, Refused);
        list[index] = item;
        return Answer(item, success);
    }

    static Response SetState(IEnumerable<StampResponse> stamps, Action<StampResponse> change, string success, string nothing)
    {
        var found = stamps.ToList();
        found.ForEach(change);
        return new Response(found.Count > 0 ? Ok : Refused, found.Count > 0 ? success : nothing);
    }
}
