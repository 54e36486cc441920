using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using AikaleimaShared;
using Shared;

namespace Aikaleima.Data;

public class AikaleimaApi
{
    private IGetAndPost getAndPost;

    public AikaleimaApi(IGetAndPost getAndPost)
    {
        this.getAndPost = getAndPost;
    }

    public async Task<DeviceResponse> DeviceByKeyAsync(KeyRequest request)
    {
        var response = await getAndPost.PostAsync<KeyRequest, DeviceResponse>("56D2B1FB-F6E4-49C1-9843-982E14B6BCA4", request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<DeviceResponse> DeviceByIdAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, DeviceResponse>("FCAFBDE4-5E49-4957-AA3F-47D9AED9E7F7", request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<DeviceResponse> SaveDeviceAsync(DeviceSaveRequest request)
    {
        var response = await getAndPost.PostAsync<DeviceSaveRequest, DeviceResponse>("F60F17D5-3448-4B11-9E73-95EF4D4A9F58", request);
        if (response.Item1 != null) return response.Item1;
        else return new DeviceResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<IdValueListResponse> DeviceNamesByUserAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdValueListResponse>("78D80309-C932-4520-B662-8C9390F0769C", request);
        if (response.Item1 != null) return response.Item1;
        else return new IdValueListResponse(new List<IdValue>(), "alert-warning", response.Item2);
    }

    public async Task<SettingsResponse> GetSettingsAsync()
    {
        try
        {
            var response = await getAndPost.GetAsync<SettingsResponse>("61B2A634-3336-4423-ABCD-C0B1BF371F33");

            if (response.Item1 != null) return response.Item1;
            else return new SettingsResponse { MessageType = "alert-warning", Message = response.Item2 };
        }
        catch (Exception ex)
        {
            return new SettingsResponse { MessageType = "alert-warning", Message = ex.Message };
        }
    }

    public async Task<Response> SaveSettingsAsync(SettingsResponse loginRequest)
    {
        try
        {
            var response = await getAndPost.PostAsync<SettingsResponse, Response>("59842D52-7865-4425-BA6A-F344C454531D", loginRequest);

            if (response.Item1 != null) return response.Item1;
            else return new Response("alert-warning", response.Item2);
        }
        catch (Exception ex)
        {
            return new Response("alert-warning", ex.Message);
        }
    }

    public async Task<StampsResponse> SaveDeviceStampsAsync(SaveDeviceStampsRequest request)
    {
        var response = await getAndPost.PostAsync<SaveDeviceStampsRequest, StampsResponse>("E45539F9-3020-4EA6-AB25-091D1691DB9E", request);
        if (response.Item1 != null) return response.Item1;
        else return new StampsResponse("alert-warning", response.Item2, new List<StampResponse>());
    }

    public async Task<Response> SaveStampCacheAsync()
    {
        var response = await getAndPost.GetAsync<Response>("A3F1FD26-3523-429E-A168-8C482A5884C7");
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> SaveStampAsync(StampingRequest request)
    {
        var response = await getAndPost.PostAsync<StampingRequest, Response>("24DE5977-0465-492C-A6EA-826689B4DD00", request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<StampsResponse> StampsAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, StampsResponse>("E3C1F2A4-5678-4B9A-BCDE-F0123456789A", request);
        if (response.Item1 != null) return response.Item1;
        else return new StampsResponse("alert-warning", response.Item2, new List<StampResponse>());
    }
    public async Task<Response> MarkTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>("920F65DD-93B8-4FDF-AEF0-4FF191097680", request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> RestoreTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>("1FA5DAE8-2F46-4DC1-A8A4-E743A5E9FEE0", request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<Response> DeleteTransferedAsync(KeyListRequest request)
    {
        var response = await getAndPost.PostAsync<KeyListRequest, Response>("109B2D25-52E8-4440-BD38-558D6A88F8E8", request);
        if (response.Item1 != null) return response.Item1;
        else return new Response("alert-warning", response.Item2);
    }

    public async Task<IdKeyValueListResponse> StampcategoryNamesAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdKeyValueListResponse>("A1B2C3D4-E5F6-4711-8910-1234567890AB", request);
        if (response.Item1 != null) return response.Item1;
        else return new IdKeyValueListResponse(new List<IdValueWithKey>(), "alert-warning", response.Item2);
    }

    public async Task<StampcategoryResponse> StampcategoryAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, StampcategoryResponse>("12187CBD-3FD3-4CCA-B009-DE52066E6FE6", request);
        if (response.Item1 != null) return response.Item1;
        else return new StampcategoryResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<StampcategoryResponse> SaveStampcategoryAsync(StampcategorySaveRequest request)
    {
        var response = await getAndPost.PostAsync<StampcategorySaveRequest, StampcategoryResponse>("A3110075-61B9-48A6-ACD5-142BDDD56BAD", request);
        if (response.Item1 != null) return response.Item1;
        else return new StampcategoryResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<StamperNamesResponse> StamperNamesByUserAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, StamperNamesResponse>("F9DC59E8-0B62-4A53-A8B2-50F43102D94D", request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperNamesResponse(new List<IdValueWithKey>(), "alert-warning", response.Item2);
    }

    public async Task<StamperResponse> StamperAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, StamperResponse>("0BF023A8-1DAE-494D-9AD4-7A7046922E5B", request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<StamperResponse> SaveStamperAsync(StamperSaveRequest request)
    {
         var response = await getAndPost.PostAsync<StamperSaveRequest, StamperResponse>("9362B462-EC53-436D-9668-1BF5DFDE8CCA", request);
        if (response.Item1 != null) return response.Item1;
        else return new StamperResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<UserResponse> UserLoginAsync(Request loginRequest)
    {
        var response = await getAndPost.PostAsync<Request, UserResponse>("D5CDDE71-27DF-4882-A188-1FEBCA0FB490", loginRequest);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<UserResponse> UserAsync(IdRequest request)
    {
        var response = await getAndPost.PostAsync<IdRequest, UserResponse>("38B8D322-57E0-47BB-9C60-F2E365584B27", request);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<UserResponse> SaveUserAsync(UserSaveRequest request)
    {
        var response = await getAndPost.PostAsync<UserSaveRequest, UserResponse>("8D0B6420-5E14-463C-9057-4F0830EE65DF", request);
        if (response.Item1 != null) return response.Item1;
        else return new UserResponse() { MessageType = "alert-warning", Message = response.Item2 };
    }

    public async Task<IdValueListResponse> UsernamesAsync(Request request)
    {
        var response = await getAndPost.PostAsync<Request, IdValueListResponse>("D3A7A812-BF9F-4C69-87D2-46DED6456697", request);
        if (response.Item1 != null) return response.Item1;
        else return new IdValueListResponse(new List<IdValue>(), "alert-warning", response.Item2);
    }
}
