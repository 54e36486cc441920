/*
 * Defines string constants whose values name alert styles, such as alert-success or alert-danger,
 * so callers can refer to them by constant rather than by literal.
 */
namespace Shared;

public class MessageTypes
{
   public const string AlertPrimary = "alert-primary";
   public const string AlertCheck = "alert—check";
   public const string Alertecondary = "alert-secondary";
   public const string AlertSuccess = "alert-success";
   public const string AlertDanger = "alert-danger";
   public const string AlertWarning = "alert-warning";
   public const string AlertInfo = "alert-info";
   public const string AlertLight = "alert-light";
   public const string AlertDark = "alert-dark";


}
