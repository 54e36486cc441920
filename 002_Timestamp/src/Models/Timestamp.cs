/*
 * Describes one stored stamp; GetAsync fills Id, Token and StampingTime, leaving location and
 * IsSend at defaults.
 */
using System.ComponentModel.DataAnnotations;

namespace Timestamp.Models;

public class Timestamp
{
    public string? Id { get; set; }
    public string Token { get; set; } = string.Empty;
    public DateTime StampingTime { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public bool IsSend { get; set; } = false;
}
