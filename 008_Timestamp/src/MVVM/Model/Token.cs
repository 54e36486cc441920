using CommunityToolkit.Mvvm.ComponentModel;

namespace Timestamp.MVVM.Model;

/// <summary>
/// Declares a record holding a token entry - an identifier and its description
/// </summary>
public record class Token
{

    #region Data

    string idToken = "";
    /// <summary>
    /// <c>idToken</c> is the identifier of the token
    /// </summary>
    public string IdToken
    {
        set => idToken = value;
        get => idToken;
    }

    string description = "";
    /// <summary>
    /// <c>description</c> holds information about the token
    /// </summary>
    public string Description
    {
        set => description = value;
        get => description;
    }

    #endregion
}
