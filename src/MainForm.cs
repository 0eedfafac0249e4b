using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The main window: the list of saved entries, one row each of title, account and password, and
/// the two buttons that open PasswordGeneratorForm for a new entry or for the selected row.
/// </summary>
public sealed class MainForm : Form
{
    private ListView entryList;
    private Button newButton;
    private Button editButton;

    public MainForm()
    {
        entryList = new ListView();
        entryList.View = View.Details;
        entryList.FullRowSelect = true;
        entryList.MultiSelect = false;
        entryList.Columns.Add("Title", 150);
        entryList.Columns.Add("Account", 150);
        entryList.Columns.Add("Password", 200);
        entryList.Location = new Point(12, 12);
        entryList.Size = new Size(510, 300);
        newButton = new Button();
        newButton.Text = "New";
        newButton.Location = new Point(12, 322);
        newButton.Click += new EventHandler(NewButton_Click);
        editButton = new Button();
        editButton.Text = "Edit";
        editButton.Location = new Point(96, 322);
        editButton.Click += new EventHandler(EditButton_Click);
        Controls.Add(entryList);
        Controls.Add(newButton);
        Controls.Add(editButton);
        ClientSize = new Size(534, 357);
        Text = "Passwords";
    }

    internal ListView GetEntryList()
    {
        return entryList;
    }

    /// <summary>
    /// The dialog adds the new row itself when it saves.
    /// </summary>
    private void NewButton_Click(object sender, EventArgs e)
    {
        SharedState.EditMode = false;
        using (PasswordGeneratorForm dialog = new PasswordGeneratorForm())
        {
            dialog.ShowDialog(this);
        }
    }

    /// <summary>
    /// Hands the selected row to the dialog in SharedState.EditedEntry and writes back its account
    /// and password, unless the dialog was cancelled, which empties SharedState.EditedEntry[0].
    /// </summary>
    private void EditButton_Click(object sender, EventArgs e)
    {
        if (entryList.SelectedItems.Count == 0)
        {
            return;
        }
        ListViewItem row = entryList.SelectedItems[0];
        SharedState.EditMode = true;
        SharedState.EditedEntry[0] = row.SubItems[0].Text;
        SharedState.EditedEntry[1] = row.SubItems[1].Text;
        SharedState.EditedEntry[2] = row.SubItems[2].Text;
        using (PasswordGeneratorForm dialog = new PasswordGeneratorForm())
        {
            dialog.ShowDialog(this);
        }
        if (Operators.CompareString(SharedState.EditedEntry[0], string.Empty, false) != 0)
        {
            row.SubItems[1].Text = SharedState.EditedEntry[1];
            row.SubItems[2].Text = SharedState.EditedEntry[2];
        }
    }
}
