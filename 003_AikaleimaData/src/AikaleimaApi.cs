/*
 * Wraps calls to a remote API behind typed async methods that all go through the injected
 * IGetAndPost. Each method sends its request to a fixed endpoint constant and gets back a tuple.
 * If the typed result in Item1 is non-null it is returned as is. Otherwise the method builds a
 * fallback response of the same type, with MessageType "alert-warning" and the tuple's Item2 as
 * the message. Only the two settings methods catch exceptions; in every other method, an exception
 * thrown by IGetAndPost reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using AikaleimaShared;
using Shared;

namespace Aikaleima.Data;

/// <summary>
/// Callers can tell success from failure by the MessageType on the returned object, since a failed
/// call still yields a non-null response instead of null, as long as nothing throws.
/// </summary>
public class AikaleimaApi
{
    /// <summary>
    /// The single shared dependency, assigned only in the constructor; every method reads it and
    /// none changes it.
    /// </summary>
    private IGetAndPost getAndPost;

    /// <summary>
    /// Nothing checks the argument for null, so a null getAndPost only fails at the first call,
    /// with a NullReferenceException.
    /// </summary>
    public AikaleimaApi(IGetAndPost getAndPost)
    {
        this.getAndPost = getAndPost;
    }

    public async Task<DeviceResponse> DeviceByKeyAsync(KeyRequest request)
    {
        // Item1 is the deserialized DeviceResponse and Item2 is a string. For example, if Item1 is
        // null and Item2 is "timeout", the caller gets a DeviceResponse with MessageType
        // "alert-warning" and Message "timeout".
        var response = await getAndPost.PostAsync<KeyRequest, DeviceResponse>(DeviceAPICalls.DeviceByKey, request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<DeviceResponse> DeviceByIdAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, DeviceResponse>(DeviceAPICalls.DeviceById, request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<DeviceResponse> SaveDeviceAsync(DeviceSaveRequest request)
    {
        var response = await getAndPost.PostAsync<DeviceSaveRequest, DeviceResponse>(DeviceAPICalls.SaveDevice, request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    /// <summary>
    /// Device names come back as an id/value list keyed to the user the request identifies.
    /// </summary>
    public async Task<IdValueListResponse> DeviceNamesByUserAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdValueListResponse>(DeviceAPICalls.DeviceNamesByUser, request);
        // The fallback carries an empty list rather than null, so callers can iterate the result
        // without a null check even after a failed call.
        if (response.Item1 != null) return response.Item1;
        else return new IdValueListResponse(new List<IdValue>(), "alert-warning", response.Item2);
    }

    public async Task<SettingsResponse> GetSettingsAsync()
    {
        // Unlike most methods here, this call is wrapped in try/catch, so a thrown exception also
        // comes back as a warning response instead of propagating.
        try
        {
            // GET with no body; the endpoint constant alone selects the settings.
            var response = await getAndPost.GetAsync<SettingsResponse>(SettingAPICalls.GetSettings);

            if (response.Item1 != null) return response.Item1;
            else return new SettingsResponse { MessageType = "alert-warning", Message = response.Item2 };
        }
        catch (Exception ex)
        {
            // Only the exception's Message is kept; its type and stack trace are dropped.
            return new SettingsResponse { MessageType = "alert-warning", Message = ex.Message };
        }
    }

    /// <summary>
    /// The parameter is named loginRequest but holds a SettingsResponse, which is posted back
    /// unchanged as the body to save.
    /// </summary>
    public async Task<Response> SaveSettingsAsync(SettingsResponse loginRequest)
    {
        try
        {
            var response = await getAndPost.PostAsync<SettingsResponse, Response>(SettingAPICalls.SaveSettings, loginRequest);

            if (response.Item1 != null) return response.Item1;
            else return new Response("alert-warning", response.Item2);
        }
        catch (Exception ex)
        {
            // Same handling as GetSettingsAsync: any exception becomes a plain Response with the
            // exception message.
            return new Response("alert-warning", ex.Message);
        }
    }

    public async Task<StampsResponse> SaveDeviceStampsAsync(SaveDeviceStampsRequest request)
    {
        // Sends a batch of stamps for one device; the result is a StampsResponse holding a list of
        // StampResponse items.
        var response = await getAndPost.PostAsync<SaveDeviceStampsRequest, StampsResponse>(StampAPICalls.SaveDeviceStamps, request);
        if (response.Item1 != null) return response.Item1;
        else return new StampsResponse("alert-warning", response.Item2, new List<StampResponse>());
    }

    public async Task<Response> SaveStampCacheAsync()
    {
        // A GET with no request body; it returns only a status Response, not data.
        var response = await getAndPost.GetAsync<Response>(StampAPICalls.SaveStampCache);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> SaveStampAsync(StampingRequest request)
    {
        var response = await getAndPost.PostAsync<StampingRequest, Response>(StampAPICalls.SaveStamp, request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    /// <summary>
    /// Posts a plain Request and gets back stamps in the same StampsResponse shape that
    /// SaveDeviceStampsAsync uses.
    /// </summary>
    public async Task<StampsResponse> StampsAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, StampsResponse>(StampAPICalls.Stamps, request);
        if (response.Item1 != null) return response.Item1;
        else return new StampsResponse("alert-warning", response.Item2, new List<StampResponse>());
    }
    /// <summary>
    /// MarkTransferedAsync, RestoreTransferedAsync and DeleteTransferedAsync all take a
    /// KeyListRequest and return a bare Response. They differ only in the endpoint constant.
    /// </summary>
    public async Task<Response> MarkTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>(StampAPICalls.MarkTransfered, request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> RestoreTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>(StampAPICalls.RestoreTransfered, request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> DeleteTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>(StampAPICalls.DeleteTransfered, request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    /// <summary>
    /// The names list uses IdValueWithKey entries, unlike the IdValue entries in the device and
    /// user name lists.
    /// </summary>
    public async Task<IdKeyValueListResponse> StampcategoryNamesAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdKeyValueListResponse>(StampcategoryAPICalls.StampcategoryNames, request);
        if (response.Item1 != null) return response.Item1;
        else return new IdKeyValueListResponse(new List<IdValueWithKey>(), "alert-warning", response.Item2);
    }

    /// <summary>
    /// Single category by id; on failure, the fallback leaves every field except MessageType and
    /// Message at its default.
    /// </summary>
    public async Task<StampcategoryResponse> StampcategoryAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, StampcategoryResponse>(StampcategoryAPICalls.Stampcategory, request);
        if (response.Item1 != null) return response.Item1;
        else return new StampcategoryResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<StampcategoryResponse> SaveStampcategoryAsync(StampcategorySaveRequest request)
    {
        var response = await getAndPost.PostAsync<StampcategorySaveRequest, StampcategoryResponse>(StampcategoryAPICalls.SaveStampcategory, request);
        if (response.Item1 != null) return response.Item1;
        else return new StampcategoryResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    /// <summary>
    /// StamperNamesResponse also carries IdValueWithKey entries, and its constructor takes the list
    /// first, then the type and message.
    /// </summary>
    public async Task<StamperNamesResponse> StamperNamesByUserAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, StamperNamesResponse>(StamperAPICalls.StamperNamesByUser, request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperNamesResponse(new List<IdValueWithKey>(), "alert-warning", response.Item2);
    }

    public async Task<StamperResponse> StamperAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, StamperResponse>(StamperAPICalls.Stamper, request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<StamperResponse> SaveStamperAsync(StamperSaveRequest request)
    {
         // Same pattern as SaveStampcategoryAsync: the saved entity is returned in its own
         // response type.
         var response = await getAndPost.PostAsync<StamperSaveRequest, StamperResponse>(StamperAPICalls.SaveStamper, request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    /// <summary>
    /// Login posts a plain Request and expects a UserResponse; a failed login looks the same to the
    /// caller as any other failed call here.
    /// </summary>
    public async Task<UserResponse> UserLoginAsync(Request loginRequest)
    {
        var response = await getAndPost.PostAsync<Request, UserResponse>(UserAPICalls.UserLogin, loginRequest);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<UserResponse> UserAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, UserResponse>(UserAPICalls.User, request);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    /// <summary>
    /// Saving a user returns the UserResponse from the server, or a warning-only UserResponse if
    /// Item1 is null.
    /// </summary>
    public async Task<UserResponse> SaveUserAsync(UserSaveRequest request)
    {
        var response = await getAndPost.PostAsync<UserSaveRequest, UserResponse>(UserAPICalls.SaveUser, request);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    /// <summary>
    /// Returns the same IdValueListResponse shape as DeviceNamesByUserAsync, with the same
    /// empty-list fallback.
    /// </summary>
    public async Task<IdValueListResponse> UsernamesAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdValueListResponse>(UserAPICalls.Usernames, request);
        if (response.Item1 != null) return response.Item1;
        else return new IdValueListResponse(new List<IdValue>(), "alert-warning", response.Item2);
    }
}
