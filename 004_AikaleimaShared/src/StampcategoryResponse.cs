/*
 * Stamp category with status message and per-field errors, which IsValidStampcategoryResponse
 * clears and refills; all strings start empty.
 */
namespace AikaleimaShared {
	public class StampcategoryResponse
	{
		public int Id { get; set; }
		public string MessageType { get; set; } = "";
		public string Message { get; set; } = "";
		public string Name { get; set; } = "";
		public string NameError { get; set; } = "";
		public string ExternalKey { get; set; } = "";
		public string ExternalKeyError { get; set; } = "";
	}
}
