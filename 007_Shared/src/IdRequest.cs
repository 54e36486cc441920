/*
 * Value-compared immutable record pairing system and key strings with an integer id.
 */
namespace Shared;

public record IdRequest(string System, string Key, int Id);
