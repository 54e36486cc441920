/*
 * Positional record pairing System and loginToken strings with a StamperResponse.
 */
namespace AikaleimaShared;

public record StamperSaveRequest(string System, string loginToken, StamperResponse Stamper);
