/*
 * Pairs an icon string with its description text as two settable properties.
 */
namespace Timestamp.Models;

public class IconData
{
    public string Icon { get; set; }
    public string Description { get; set; }
}
