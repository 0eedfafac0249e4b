/*
 * Exercises the password dialog end to end through the main window. Each test opens the dialog
 * with a main-window button through Open and runs its step from inside the dialog's modal loop,
 * because PerformClick on a button that shows a modal form returns only after that form closes.
 * Click's timer tick takes the topmost open form, runs the step on it and closes the form, so
 * message boxes raised inside the dialog are handled the same way. A failed assertion inside a
 * step is captured and rethrown after the click returns. The constructor shows the main window and
 * empties its list, so every test starts without rows.
 */
using Microsoft.VisualBasic;
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Drives the program as it joins itself: the main window from Program.Instance.GetMainForm()
/// opens the real PasswordGeneratorForm modally. Captions and messages are the hidden strings'
/// placeholders, so no test reads them.
/// </summary>
public class PasswordGeneratorTests
{
    /// <summary>
    /// The four character sets the dialog's check boxes should draw from; the theory below compares
    /// drawn characters against unions of them.
    /// </summary>
    private const string Lowercase = "abcdefghijklmnopqrstuvwxyz";
    private const string Uppercase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private const string Digits = "0123456789";
    private const string Symbols = "!#$%&()*+<=>?";

    private readonly MainForm main = Program.Instance.GetMainForm();

    public PasswordGeneratorTests()
    {
        main.Show();
        // Clearing here makes each test start from an empty list, whatever the form held before.
        main.GetEntryList().Items.Clear();
    }

    /// <summary>
    /// Clicks button and, from a timer tick inside the modal loop that the click opens (the dialog
    /// or a message box), runs step on the form on top, then closes that form if it is still open.
    /// Returns that form, or null when the click opened none.
    /// </summary>
    private static Form Click(Button button, Action<Form> step = null)
    {
        Form top = null;
        ExceptionDispatchInfo error = null;
        // This is the Windows Forms timer, whose ticks come through the message loop, so it fires
        // inside the modal loop that PerformClick enters; 50 ms gives that loop time to show its
        // form.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            // Stopping first makes the handler run once, even when the step pumps messages itself,
            // for example through a nested Click with its own modal loop.
            timer.Stop();
            // The last entry of OpenForms is taken as the form on top; when the click opened
            // nothing modal, PerformClick returns before any tick, so top stays null.
            top = Application.OpenForms[Application.OpenForms.Count - 1];
            try
            {
                step?.Invoke(top);
            }
            catch (Exception ex)
            {
                // An exception thrown from a tick handler would not reach the test, so it is kept
                // with its stack trace and rethrown once the modal loop has ended.
                error = ExceptionDispatchInfo.Capture(ex);
            }
            // The step may already have closed the form, for example by Save or Cancel; closing it
            // otherwise ends the modal loop so PerformClick can return.
            if (top.Visible)
            {
                top.Close();
            }
        };
        timer.Start();
        try
        {
            button.PerformClick();
        }
        finally
        {
            // Disposing in finally stops a timer that never ticked from firing later, during
            // another test.
            timer.Dispose();
        }
        error?.Throw();
        return top;
    }

    private void Open(string mainButton, Action<PasswordGeneratorForm> step)
    {
        // Single throws unless exactly one main-window button has this text.
        Button button = main.Controls.OfType<Button>().Single(b => b.Text == mainButton);
        // Fails unless the form on top was the dialog itself and not, for example, a message box.
        Assert.IsType<PasswordGeneratorForm>(Click(button, form => step((PasswordGeneratorForm)form)));
    }

    private ListViewItem AddRow(string title, string account, string password)
    {
        // Subitems are title, account and password, the same order Rows reads back.
        return main.GetEntryList().Items.Add(new ListViewItem(new[] { title, account, password }));
    }

    private string[][] Rows()
    {
        // Each row becomes a three-string array, so a test compares the whole list with one
        // Assert.Equal.
        return main.GetEntryList().Items.Cast<ListViewItem>()
            .Select(row => new[] { row.SubItems[0].Text, row.SubItems[1].Text, row.SubItems[2].Text }).ToArray();
    }

    [Fact]
    public void NewEntryMadeInTheDialogBecomesARowOfTheMainList()
    {
        string picked = null;
        Open("New", d =>
        {
            d.GetGenerateButton().PerformClick();
            // Index 3 needs at least four results; the default count of 10 gives that.
            d.GetResultList().SelectedIndex = 3;
            picked = (string)d.GetResultList().SelectedItem;
            d.GetTitleTextBox().Text = "Mail";
            d.GetAccountTextBox().Text = "me@example.org";
            d.GetSaveButton().PerformClick();
            // Save closing the dialog is what ends Open's modal loop before the row check below.
            Assert.False(d.Visible);
        });
        Assert.Equal(new[] { new[] { "Mail", "me@example.org", picked } }, Rows());
    }

    [Fact]
    public void NewEntryDialogOpensWithItsDefaults()
    {
        // A non-empty preset shows that New ignores it and still opens with empty fields.
        SharedState.EditedEntry = new[] { "Mail", "me", "pw" };
        Open("New", d =>
        {
            Assert.All(new[] { d.GetLowercaseCheckBox(), d.GetUppercaseCheckBox(), d.GetDigitsCheckBox(), d.GetSymbolsCheckBox() },
                box => Assert.Equal(CheckState.Checked, box.CheckState));
            Assert.Equal(new[] { "10", "10" }, new[] { d.GetLengthTextBox().Text, d.GetCountTextBox().Text });
            Assert.False(d.GetEntropyButton().Enabled);
            Assert.Equal(new[] { "", "", "" }, new[] { d.GetTitleTextBox().Text, d.GetAccountTextBox().Text, d.GetPasswordTextBox().Text });
            Assert.True(d.GetTitleTextBox().Enabled);
        });
    }

    [Fact]
    public void GenerateListsCountPasswordsOfLengthAndSelectsTheFirst()
    {
        Open("New", d =>
        {
            d.GetLengthTextBox().Text = "7";
            d.GetCountTextBox().Text = "5";
            // Generate must clear a typed password, as the last assertion checks.
            d.GetPasswordTextBox().Text = "typed";
            d.GetGenerateButton().PerformClick();
            Assert.Equal(5, d.GetResultList().Items.Count);
            Assert.All(d.GetResultList().Items.Cast<string>(), password => Assert.Equal(7, password.Length));
            Assert.Equal(0, d.GetResultList().SelectedIndex);
            Assert.Equal("", d.GetPasswordTextBox().Text);
        });
    }

    [Theory]
    [InlineData(true, false, false, false, Lowercase)]
    [InlineData(false, true, false, false, Uppercase)]
    [InlineData(false, false, true, false, Digits)]
    [InlineData(false, false, false, true, Symbols)]
    [InlineData(true, false, true, false, Lowercase + Digits)]
    [InlineData(false, true, false, true, Uppercase + Symbols)]
    [InlineData(true, true, true, true, Lowercase + Uppercase + Digits + Symbols)]
    public void GeneratedCharactersAreThePoolOfTheCheckedSets(bool lower, bool upper, bool digits, bool symbols, string pool)
    {
        string drawn = null;
        Open("New", d =>
        {
            d.GetLowercaseCheckBox().Checked = lower;
            d.GetUppercaseCheckBox().Checked = upper;
            d.GetDigitsCheckBox().Checked = digits;
            d.GetSymbolsCheckBox().Checked = symbols;
            d.GetLengthTextBox().Text = "30";
            d.GetCountTextBox().Text = "50";
            d.GetGenerateButton().PerformClick();
            drawn = string.Concat(d.GetResultList().Items.Cast<string>());
        });
        // 1500 draws: a pool character is missed with a chance below one in a million.
        Assert.Equal(1500, drawn.Length);
        // Sorting both sides makes this an exact set match: every pool character appears and
        // nothing outside the pool does; lowercase plus digits, for example, must yield exactly 36
        // distinct characters.
        Assert.Equal(pool.OrderBy(ch => ch), drawn.Distinct().OrderBy(ch => ch));
    }

    [Theory]
    [InlineData(false, "10", "10")]
    [InlineData(true, "ten", "10")]
    [InlineData(true, "10", "ten")]
    public void GenerationRefusesBadInputWithAMessageAndNoList(bool anySet, string length, string count)
    {
        Open("New", d =>
        {
            foreach (CheckBox box in new[] { d.GetLowercaseCheckBox(), d.GetUppercaseCheckBox(), d.GetDigitsCheckBox(), d.GetSymbolsCheckBox() })
            {
                box.Checked = anySet;
            }
            d.GetLengthTextBox().Text = length;
            d.GetCountTextBox().Text = count;
            // Here the form on top is a message box over the dialog; NotNull proves one opened,
            // and Click closes it.
            Assert.NotNull(Click(d.GetGenerateButton()));
            Assert.Empty(d.GetResultList().Items);
            Assert.False(d.GetEntropyButton().Enabled);
        });
    }

    [Fact]
    public void StrengthEstimateIsShownOnceForEachGeneration()
    {
        Open("New", d =>
        {
            d.GetGenerateButton().PerformClick();
            Assert.True(d.GetEntropyButton().Enabled);
            // After the estimate is shown the button stays disabled until the next Generate.
            Assert.NotNull(Click(d.GetEntropyButton()));
            Assert.False(d.GetEntropyButton().Enabled);
            d.GetGenerateButton().PerformClick();
            Assert.True(d.GetEntropyButton().Enabled);
            d.GetLengthTextBox().Text = "ten";
            // With an unreadable length the button still opens a form rather than doing nothing.
            Assert.NotNull(Click(d.GetEntropyButton()));
        });
    }

    [Fact]
    public void SavePrefersTheTypedPasswordAndTrimsEveryFieldAndDropsChr175()
    {
        // Strings.Chr gives the character for code 175; it is placed inside and at the edges of
        // values so Save must remove it anywhere, besides trimming spaces.
        string mark = Strings.Chr(175).ToString();
        Open("New", d =>
        {
            // Generating first puts a selected result beside the typed password, so the saved
            // "Secret" shows the typed one wins.
            d.GetGenerateButton().PerformClick();
            d.GetPasswordTextBox().Text = " Se" + mark + "cret ";
            d.GetTitleTextBox().Text = " Ba" + mark + "nk ";
            d.GetAccountTextBox().Text = mark + "me ";
            d.GetSaveButton().PerformClick();
        });
        Assert.Equal(new[] { new[] { "Bank", "me", "Secret" } }, Rows());
    }

    [Theory]
    [InlineData("", "Bank", "me")]
    [InlineData("pw", "", "me")]
    [InlineData("pw", "Bank", "")]
    [InlineData("pw", "MAIL", "me")]
    public void SaveRefusesWithAMessageAndAddsNoRow(string password, string title, string account)
    {
        // The existing Mail row makes the fourth case a title differing only in letter case, which
        // is still refused.
        AddRow("Mail", "me", "pw");
        Open("New", d =>
        {
            d.GetPasswordTextBox().Text = password;
            d.GetTitleTextBox().Text = title;
            d.GetAccountTextBox().Text = account;
            Assert.NotNull(Click(d.GetSaveButton()));
            // A refusal keeps the dialog open, so Click's tick in Open closes it afterwards.
            Assert.True(d.Visible);
        });
        Assert.Single(Rows());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EditWritesTheNewAccountAndPasswordIntoTheRow(bool typeOne)
    {
        // The selected row is the one Edit loads into the dialog.
        AddRow("Mail", "old@example.org", "old").Selected = true;
        string expected = "typed";
        Open("Edit", d =>
        {
            Assert.Equal(new[] { "Mail", "old@example.org", "old" }, new[] { d.GetTitleTextBox().Text, d.GetAccountTextBox().Text, d.GetPasswordTextBox().Text });
            // Editing locks the title, so only account and password can change.
            Assert.False(d.GetTitleTextBox().Enabled);
            d.GetGenerateButton().PerformClick();
            d.GetResultList().SelectedIndex = 1;
            d.GetAccountTextBox().Text = "new@example.org";
            if (typeOne)
            {
                d.GetPasswordTextBox().Text = "typed";
            }
            else
            {
                // With no typed password, the result selected at index 1 is what Save writes.
                expected = (string)d.GetResultList().SelectedItem;
            }
            d.GetSaveButton().PerformClick();
        });
        Assert.Equal(new[] { new[] { "Mail", "new@example.org", expected } }, Rows());
    }

    [Theory]
    [InlineData("New")]
    [InlineData("Edit")]
    public void CancelClosesTheDialogAndLeavesTheListAsItWas(string mainButton)
    {
        AddRow("Mail", "me", "pw").Selected = true;
        Open(mainButton, d =>
        {
            d.GetGenerateButton().PerformClick();
            d.GetTitleTextBox().Text = "Bank";
            d.GetAccountTextBox().Text = "other";
            d.GetCancelButton().PerformClick();
            Assert.False(d.Visible);
        });
        // After Cancel the first field of EditedEntry is empty, for New and for Edit alike.
        Assert.Equal("", SharedState.EditedEntry[0]);
        Assert.Equal(new[] { new[] { "Mail", "me", "pw" } }, Rows());
    }
}
