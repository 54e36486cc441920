using System.Text.Json.Serialization;
using Timestamp.Models;

namespace Timestamp;

[JsonSerializable(typeof(Settings))]
[JsonSerializable(typeof(Models.Timestamp))]
public partial class JsonContext : JsonSerializerContext;
