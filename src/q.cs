using System;
using System.Windows.Forms;

/// <summary>
/// The program's forms: q.ig.io() returns the one main window, made on first use.
/// </summary>
internal sealed class q
{
    internal static readonly q ig = new q();
    private MainForm mainForm;

    internal MainForm io()
    {
        if (mainForm == null)
        {
            mainForm = new MainForm();
        }
        return mainForm;
    }

    [STAThread]
    public static void Main()
    {
        Application.Run(ig.io());
    }
}
