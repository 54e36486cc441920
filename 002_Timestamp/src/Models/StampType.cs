/*
 * Names one stamp category; lists of these are stored as JSON.
 */
namespace Timestamp.Models;

public class StampType
{

    public string Key { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}
