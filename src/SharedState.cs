using Microsoft.VisualBasic.CompilerServices;

/// <summary>
/// The program's shared state. EditedEntry holds the title, account and password of the entry
/// being edited while EditMode is set; PasswordGeneratorForm writes the new account and password
/// back into it, and Cancel empties EditedEntry[0].
/// </summary>
[StandardModule]
internal sealed class SharedState
{
    public static int MessageResult;
    public static int PasswordIndex;
    public static int CharacterPosition;
    public static int RowIndex;
    public static string TrimmedText;
    public static string RowTitle;
    public static string[] EditedEntry = new string[3];
    public static bool EditMode;
    public static bool EntryAdded;
}
