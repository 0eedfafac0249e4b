using System;
using System.Windows.Forms;

/// <summary>
/// The program's forms: Instance.GetMainForm() returns the one main window, made on first use.
/// </summary>
internal sealed class Program
{
    internal static readonly Program Instance = new Program();
    private MainForm mainForm;

    internal MainForm GetMainForm()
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
        Application.Run(Instance.GetMainForm());
    }
}
