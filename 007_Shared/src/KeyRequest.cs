/*
 * Value-compared immutable record holding system, key and a string value rather than an integer
 * id.
 */
namespace Shared;
public record KeyRequest(string System, string Key, string Value);
