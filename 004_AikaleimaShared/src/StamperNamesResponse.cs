/*
 * Record carrying IdValueWithKey list plus MessageType and Message strings.
 */
using Shared;

namespace AikaleimaShared;

public record StamperNamesResponse(List<IdValueWithKey> Values, string MessageType, string Message);
