/*
 * Positional records for request and response payloads; requests name a System with either a key,
 * or a login token and a list of ids or keys.
 */
using System.Collections.Generic;

namespace Shared;


public record Request(string System, string Key);
public record IdListRequest(string System, string Logintoken, List<int> Ids);
public record KeyListRequest(string System, string Logintoken, List<string> keys);


public record Response(string MessageType, string Message);

public record IdValue(int Id, string Value);
public record KeyValue(string Key,string Value);
public record IdValueWithKey(int Id,string Key, string Value);

/// <summary>
/// Bundles the returned values with the same MessageType and Message pair that Response carries.
/// </summary>
public record IdValueListResponse(List<IdValue> Values,string MessageType, string Message);
public record IdKeyValueListResponse(List<IdValueWithKey> Values,string MessageType, string Message);
