using Microsoft.VisualBasic.CompilerServices;

/// <summary>
/// The program's shared state. bc holds the title, account and password of the entry being edited
/// while bd is set; PasswordGeneratorForm writes the new account and password back into it, and
/// Cancel empties bc[0].
/// </summary>
[StandardModule]
internal sealed class c
{
    public static int ap;
    public static int au;
    public static int av;
    public static int ay;
    public static string ax;
    public static string ar;
    public static string[] bc = new string[3];
    public static bool bd;
    public static bool az;
}
