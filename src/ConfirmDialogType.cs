/// <summary>
/// The type of a confirm dialog
/// </summary>
public enum ConfirmDialogType
{
    /// <summary>
    /// None is zero, the default of an unset field.
    /// </summary>
    None,

    /// <summary>
    /// Restart an running mission
    /// </summary>
    Restart,

    /// <summary>
    /// Return to the main menu
    /// </summary>
    MainMenu,

    /// <summary>
    /// Quit the game
    /// </summary>
    Quit,
}
