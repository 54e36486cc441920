/*
 * Positional record pairing System and UserToken strings with a StampcategoryResponse.
 */
namespace AikaleimaShared;

public record StampcategorySaveRequest(string System, string UserToken, StampcategoryResponse Stampcategory);
