/*
 * Shows a dialog that builds random passwords from chosen character sets and saves one, or a typed
 * one, as a title, account and password row in the main form's entry list. On load it either
 * starts blank or, when SharedState.EditMode is set, fills its boxes from SharedState.EditedEntry.
 * GenerateButton_Click builds characterPool from the checked sets, checks length and count, and
 * fills the result list through GeneratePassword, which draws each character with NextSecureIndex
 * from one shared cryptographic generator. SaveButton_Click prefers a typed password over the list
 * selection, then either updates SharedState.EditedEntry or adds a row. EntropyButton_Click
 * reports a strength estimate for the checked sets and length.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

/// <summary>
/// Each control field is reached through a Get/Set pair. The Set methods for the result list and
/// the four buttons also move their event handler onto the new control, so handlers are wired as
/// InitializeComponent assigns each control.
/// </summary>
[DesignerGenerated]
public sealed class PasswordGeneratorForm : Form
{
    /// <summary>
    /// One static generator serves every NextSecureIndex call, across all instances of this form.
    /// </summary>
    private static readonly RandomNumberGenerator SecureRandom = RandomNumberGenerator.Create();

    private IContainer components;
    private ListBox resultList;
    private Button generateButton;
    private Button saveButton;
    private Button cancelButton;
    private CheckBox lowercaseCheckBox;
    private CheckBox uppercaseCheckBox;
    private CheckBox digitsCheckBox;
    private CheckBox symbolsCheckBox;
    private TextBox lengthTextBox;
    private Label lengthLabel;
    private GroupBox optionsGroupBox;
    private Label countLabel;
    private TextBox countTextBox;
    private Label headerLabel;
    private TextBox accountTextBox;
    private Label accountLabel;
    private Button entropyButton;
    private TextBox passwordTextBox;
    private Label passwordLabel;
    private Label titleLabel;
    private TextBox titleTextBox;
    /// <summary>
    /// Built by GenerateButton_Click and read by GeneratePassword. Each slot holds one
    /// single-character string, and no slot is null once generation passes the empty-pool check.
    /// </summary>
    private string[] characterPool;
    /// <summary>
    /// Running total used to place each set's characters. With symbols checked it ends one below
    /// characterPool.Length, for example 74 for 75 strings.
    /// </summary>
    private int poolSize;
    private int charIndex;

    public PasswordGeneratorForm()
    {
        // Load fires when the form is first shown, after InitializeComponent has created every
        // control that PasswordGeneratorForm_Load touches.
        Load += new EventHandler(PasswordGeneratorForm_Load);
        InitializeComponent();
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Contained components are released only on an explicit Dispose, not during
            // finalization. The finally block still runs the base cleanup if that release throws.
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Creates each control through its Set method, so the list and button handlers are attached at
    /// that point. Fonts, positions, text and tab order are set while layout is suspended, and the
    /// form gets no control box in its title bar.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordGeneratorForm));
        SetResultList(new ListBox());
        SetGenerateButton(new Button());
        SetSaveButton(new Button());
        SetCancelButton(new Button());
        SetLowercaseCheckBox(new CheckBox());
        SetUppercaseCheckBox(new CheckBox());
        SetDigitsCheckBox(new CheckBox());
        SetSymbolsCheckBox(new CheckBox());
        SetLengthTextBox(new TextBox());
        SetLengthLabel(new Label());
        SetOptionsGroupBox(new GroupBox());
        SetCountLabel(new Label());
        SetCountTextBox(new TextBox());
        SetHeaderLabel(new Label());
        SetAccountTextBox(new TextBox());
        SetAccountLabel(new Label());
        SetEntropyButton(new Button());
        SetPasswordTextBox(new TextBox());
        SetPasswordLabel(new Label());
        SetTitleLabel(new Label());
        SetTitleTextBox(new TextBox());
        GetOptionsGroupBox().SuspendLayout();
        SuspendLayout();
        GetResultList().Font = new Font(m.ek(1635091805), 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetResultList().FormattingEnabled = true;
        GetResultList().ItemHeight = 16;
        GetResultList().Location = new Point(17, 37);
        GetResultList().Name = m.ek(1635092833);
        GetResultList().Size = new Size(229, 228);
        GetResultList().TabIndex = 1;
        GetGenerateButton().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetGenerateButton().Location = new Point(472, 97);
        GetGenerateButton().Name = m.ek(1635092862);
        GetGenerateButton().Size = new Size(144, 48);
        GetGenerateButton().TabIndex = 2;
        GetGenerateButton().Text = m.ek(1635093132);
        GetGenerateButton().UseVisualStyleBackColor = true;
        GetSaveButton().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetSaveButton().Location = new Point(472, 37);
        GetSaveButton().Name = m.ek(1635093155);
        GetSaveButton().Size = new Size(144, 48);
        GetSaveButton().TabIndex = 3;
        GetSaveButton().Text = m.ek(1635093179);
        GetSaveButton().UseVisualStyleBackColor = true;
        GetCancelButton().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetCancelButton().Location = new Point(472, 271);
        GetCancelButton().Name = m.ek(1635090750);
        GetCancelButton().Size = new Size(144, 48);
        GetCancelButton().TabIndex = 4;
        GetCancelButton().Text = m.ek(1635090461);
        GetCancelButton().UseVisualStyleBackColor = true;
        GetLowercaseCheckBox().AutoSize = true;
        GetLowercaseCheckBox().Location = new Point(24, 16);
        GetLowercaseCheckBox().Name = m.ek(1635093205);
        GetLowercaseCheckBox().Size = new Size(113, 17);
        GetLowercaseCheckBox().TabIndex = 5;
        GetLowercaseCheckBox().Text = m.ek(1635093222);
        GetLowercaseCheckBox().UseVisualStyleBackColor = true;
        GetUppercaseCheckBox().AutoSize = true;
        GetUppercaseCheckBox().Location = new Point(24, 41);
        GetUppercaseCheckBox().Name = m.ek(1635093244);
        GetUppercaseCheckBox().Size = new Size(116, 17);
        GetUppercaseCheckBox().TabIndex = 6;
        GetUppercaseCheckBox().Text = m.ek(1635093005);
        GetUppercaseCheckBox().UseVisualStyleBackColor = true;
        GetDigitsCheckBox().AutoSize = true;
        GetDigitsCheckBox().Location = new Point(24, 66);
        GetDigitsCheckBox().Name = m.ek(1635093027);
        GetDigitsCheckBox().Size = new Size(96, 17);
        GetDigitsCheckBox().TabIndex = 7;
        GetDigitsCheckBox().Text = m.ek(1635093042);
        GetDigitsCheckBox().UseVisualStyleBackColor = true;
        GetSymbolsCheckBox().AutoSize = true;
        GetSymbolsCheckBox().Location = new Point(24, 91);
        GetSymbolsCheckBox().Name = m.ek(1635093068);
        GetSymbolsCheckBox().Size = new Size(101, 17);
        GetSymbolsCheckBox().TabIndex = 8;
        GetSymbolsCheckBox().Text = m.ek(1635093083);
        GetSymbolsCheckBox().UseVisualStyleBackColor = true;
        GetLengthTextBox().Location = new Point(24, 122);
        GetLengthTextBox().Name = m.ek(1635093108);
        GetLengthTextBox().Size = new Size(32, 20);
        GetLengthTextBox().TabIndex = 9;
        GetLengthLabel().AutoSize = true;
        GetLengthLabel().Location = new Point(64, 125);
        GetLengthLabel().Name = m.ek(1635092176);
        GetLengthLabel().Size = new Size(61, 13);
        GetLengthLabel().TabIndex = 10;
        GetLengthLabel().Text = m.ek(1635093380);
        GetOptionsGroupBox().Controls.Add(GetCountLabel());
        GetOptionsGroupBox().Controls.Add(GetCountTextBox());
        GetOptionsGroupBox().Controls.Add(GetLengthLabel());
        GetOptionsGroupBox().Controls.Add(GetLengthTextBox());
        GetOptionsGroupBox().Controls.Add(GetSymbolsCheckBox());
        GetOptionsGroupBox().Controls.Add(GetDigitsCheckBox());
        GetOptionsGroupBox().Controls.Add(GetUppercaseCheckBox());
        GetOptionsGroupBox().Controls.Add(GetLowercaseCheckBox());
        GetOptionsGroupBox().Location = new Point(267, 139);
        GetOptionsGroupBox().Name = m.ek(1635093396);
        GetOptionsGroupBox().Size = new Size(154, 181);
        GetOptionsGroupBox().TabIndex = 11;
        GetOptionsGroupBox().TabStop = false;
        GetOptionsGroupBox().Text = m.ek(1635093409);
        GetCountLabel().AutoSize = true;
        GetCountLabel().Location = new Point(64, 151);
        GetCountLabel().Name = m.ek(1635091712);
        GetCountLabel().Size = new Size(70, 13);
        GetCountLabel().TabIndex = 12;
        GetCountLabel().Text = m.ek(1635093437);
        GetCountTextBox().Location = new Point(24, 148);
        GetCountTextBox().Name = m.ek(1635093452);
        GetCountTextBox().Size = new Size(32, 20);
        GetCountTextBox().TabIndex = 11;
        GetHeaderLabel().AutoSize = true;
        GetHeaderLabel().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetHeaderLabel().Location = new Point(46, 16);
        GetHeaderLabel().Name = m.ek(1635091826);
        GetHeaderLabel().Size = new Size(140, 18);
        GetHeaderLabel().TabIndex = 12;
        GetHeaderLabel().Text = m.ek(1635093465);
        GetAccountTextBox().Location = new Point(266, 110);
        GetAccountTextBox().Name = m.ek(1635093503);
        GetAccountTextBox().Size = new Size(168, 20);
        GetAccountTextBox().TabIndex = 13;
        GetAccountLabel().AutoSize = true;
        GetAccountLabel().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetAccountLabel().Location = new Point(265, 89);
        GetAccountLabel().Name = m.ek(1635091758);
        GetAccountLabel().Size = new Size(123, 18);
        GetAccountLabel().TabIndex = 14;
        GetAccountLabel().Text = m.ek(1635093261);
        GetEntropyButton().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetEntropyButton().Location = new Point(472, 154);
        GetEntropyButton().Name = m.ek(1635093287);
        GetEntropyButton().Size = new Size(144, 48);
        GetEntropyButton().TabIndex = 15;
        GetEntropyButton().Text = m.ek(1635093289);
        GetEntropyButton().UseVisualStyleBackColor = true;
        GetPasswordTextBox().Location = new Point(12, 298);
        GetPasswordTextBox().Name = m.ek(1635093325);
        GetPasswordTextBox().Size = new Size(229, 20);
        GetPasswordTextBox().TabIndex = 16;
        GetPasswordLabel().AutoSize = true;
        GetPasswordLabel().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetPasswordLabel().Location = new Point(25, 274);
        GetPasswordLabel().Name = m.ek(1635093337);
        GetPasswordLabel().Size = new Size(194, 18);
        GetPasswordLabel().TabIndex = 17;
        GetPasswordLabel().Text = m.ek(1635093356);
        GetTitleLabel().AutoSize = true;
        GetTitleLabel().Font = new Font(m.ek(1635091805), 11.25f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
        GetTitleLabel().Location = new Point(265, 37);
        GetTitleLabel().Name = m.ek(1635095691);
        GetTitleLabel().Size = new Size(116, 18);
        GetTitleLabel().TabIndex = 19;
        GetTitleLabel().Text = m.ek(1635095710);
        GetTitleTextBox().Location = new Point(266, 58);
        GetTitleTextBox().Name = m.ek(1635095720);
        GetTitleTextBox().Size = new Size(168, 20);
        GetTitleTextBox().TabIndex = 18;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(628, 328);
        ControlBox = false;
        Controls.Add(GetTitleLabel());
        Controls.Add(GetTitleTextBox());
        Controls.Add(GetPasswordLabel());
        Controls.Add(GetPasswordTextBox());
        Controls.Add(GetEntropyButton());
        Controls.Add(GetAccountLabel());
        Controls.Add(GetAccountTextBox());
        Controls.Add(GetHeaderLabel());
        Controls.Add(GetOptionsGroupBox());
        Controls.Add(GetCancelButton());
        Controls.Add(GetSaveButton());
        Controls.Add(GetGenerateButton());
        Controls.Add(GetResultList());
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject(m.ek(1635091315));
        Name = m.ek(1635095750);
        StartPosition = FormStartPosition.CenterScreen;
        Text = m.ek(1635095764);
        GetOptionsGroupBox().ResumeLayout(false);
        GetOptionsGroupBox().PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    internal ListBox GetResultList()
    {
        return resultList;
    }

    /// <summary>
    /// Synchronized, so two setter calls cannot interleave the detach and attach steps. The old
    /// control loses the handler before the field changes, so a replaced list stops raising events
    /// into this form.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetResultList(ListBox value)
    {
        // A new delegate for the same method on the same instance compares equal to the one added
        // earlier, which lets -= remove it.
        EventHandler handler = new EventHandler(ResultList_SelectedIndexChanged);
        if (resultList != null)
        {
            resultList.SelectedIndexChanged -= handler;
        }
        resultList = value;
        if (resultList != null)
        {
            resultList.SelectedIndexChanged += handler;
        }
    }

    internal Button GetGenerateButton()
    {
        return generateButton;
    }

    /// <summary>
    /// Same detach-then-attach pattern as SetResultList, applied to the Click event; SetSaveButton,
    /// SetCancelButton and SetEntropyButton repeat it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetGenerateButton(Button value)
    {
        EventHandler handler = new EventHandler(GenerateButton_Click);
        if (generateButton != null)
        {
            generateButton.Click -= handler;
        }
        generateButton = value;
        if (generateButton != null)
        {
            generateButton.Click += handler;
        }
    }

    internal Button GetSaveButton()
    {
        return saveButton;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetSaveButton(Button value)
    {
        EventHandler handler = new EventHandler(SaveButton_Click);
        if (saveButton != null)
        {
            saveButton.Click -= handler;
        }
        saveButton = value;
        if (saveButton != null)
        {
            saveButton.Click += handler;
        }
    }

    internal Button GetCancelButton()
    {
        return cancelButton;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetCancelButton(Button value)
    {
        EventHandler handler = new EventHandler(CancelButton_Click);
        if (cancelButton != null)
        {
            cancelButton.Click -= handler;
        }
        cancelButton = value;
        if (cancelButton != null)
        {
            cancelButton.Click += handler;
        }
    }

    internal CheckBox GetLowercaseCheckBox()
    {
        return lowercaseCheckBox;
    }

    /// <summary>
    /// Check boxes, text boxes, labels and the group box get no handlers in this class, so their
    /// setters only assign the field.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetLowercaseCheckBox(CheckBox value)
    {
        lowercaseCheckBox = value;
    }

    internal CheckBox GetUppercaseCheckBox()
    {
        return uppercaseCheckBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetUppercaseCheckBox(CheckBox value)
    {
        uppercaseCheckBox = value;
    }

    internal CheckBox GetDigitsCheckBox()
    {
        return digitsCheckBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetDigitsCheckBox(CheckBox value)
    {
        digitsCheckBox = value;
    }

    internal CheckBox GetSymbolsCheckBox()
    {
        return symbolsCheckBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetSymbolsCheckBox(CheckBox value)
    {
        symbolsCheckBox = value;
    }

    internal TextBox GetLengthTextBox()
    {
        return lengthTextBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetLengthTextBox(TextBox value)
    {
        lengthTextBox = value;
    }

    internal Label GetLengthLabel()
    {
        return lengthLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetLengthLabel(Label value)
    {
        lengthLabel = value;
    }

    internal GroupBox GetOptionsGroupBox()
    {
        return optionsGroupBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetOptionsGroupBox(GroupBox value)
    {
        optionsGroupBox = value;
    }

    internal Label GetCountLabel()
    {
        return countLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetCountLabel(Label value)
    {
        countLabel = value;
    }

    internal TextBox GetCountTextBox()
    {
        return countTextBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetCountTextBox(TextBox value)
    {
        countTextBox = value;
    }

    internal Label GetHeaderLabel()
    {
        return headerLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetHeaderLabel(Label value)
    {
        headerLabel = value;
    }

    internal TextBox GetAccountTextBox()
    {
        return accountTextBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetAccountTextBox(TextBox value)
    {
        accountTextBox = value;
    }

    internal Label GetAccountLabel()
    {
        return accountLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetAccountLabel(Label value)
    {
        accountLabel = value;
    }

    internal Button GetEntropyButton()
    {
        return entropyButton;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetEntropyButton(Button value)
    {
        EventHandler handler = new EventHandler(EntropyButton_Click);
        if (entropyButton != null)
        {
            entropyButton.Click -= handler;
        }
        entropyButton = value;
        if (entropyButton != null)
        {
            entropyButton.Click += handler;
        }
    }

    internal TextBox GetPasswordTextBox()
    {
        return passwordTextBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetPasswordTextBox(TextBox value)
    {
        passwordTextBox = value;
    }

    internal Label GetPasswordLabel()
    {
        return passwordLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetPasswordLabel(Label value)
    {
        passwordLabel = value;
    }

    internal Label GetTitleLabel()
    {
        return titleLabel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetTitleLabel(Label value)
    {
        titleLabel = value;
    }

    internal TextBox GetTitleTextBox()
    {
        return titleTextBox;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void SetTitleTextBox(TextBox value)
    {
        titleTextBox = value;
    }

    private void PasswordGeneratorForm_Load(object sender, EventArgs e)
    {
        GetResultList().Items.Clear();
        GetLowercaseCheckBox().CheckState = CheckState.Checked;
        GetUppercaseCheckBox().CheckState = CheckState.Checked;
        GetDigitsCheckBox().CheckState = CheckState.Checked;
        GetSymbolsCheckBox().CheckState = CheckState.Checked;
        // Both defaults are 10, which already passes the 1 to 30 length check and the 1 to 50
        // count check in GenerateButton_Click.
        GetLengthTextBox().Text = Conversions.ToString(10);
        GetCountTextBox().Text = Conversions.ToString(10);
        // The estimate stays unavailable until a generation has run.
        GetEntropyButton().Enabled = false;
        // When SharedState.EditMode is set, the form edits an existing entry and takes its title,
        // account and password from SharedState.EditedEntry[0..2]. The title box is locked because
        // SaveButton_Click finds the entry to update by that title.
        if (SharedState.EditMode)
        {
            GetTitleTextBox().Text = SharedState.EditedEntry[0];
            GetAccountTextBox().Text = SharedState.EditedEntry[1];
            GetPasswordTextBox().Text = SharedState.EditedEntry[2];
            GetSaveButton().Text = m.ek(1635095776);
            Text = m.ek(1635095776);
            GetTitleTextBox().Enabled = false;
        }
        else
        {
            // A new entry starts with all three boxes empty and the title box editable.
            GetTitleTextBox().Enabled = true;
            GetPasswordTextBox().Text = string.Empty;
            GetAccountTextBox().Text = string.Empty;
            GetTitleTextBox().Text = string.Empty;
            GetSaveButton().Text = m.ek(1635093179);
            Text = m.ek(1635095764);
        }
    }

    private void GenerateButton_Click(object sender, EventArgs e)
    {
        // Each click rebuilds the pool from scratch, so only the boxes checked at click time
        // decide its contents.
        characterPool = new string[0];
        poolSize = 0;
        if (GetLowercaseCheckBox().CheckState == CheckState.Checked)
        {
            // Each set block grows the array to poolSize + 1 and writes its characters downward
            // into the slots just below poolSize. The spare top slot is either overwritten by the
            // next block or left null. With lowercase only, 27 slots hold 26 letters at 0..25, and
            // slot 26 stays null.
            poolSize = 26;
            characterPool = (string[])Utils.CopyArray(characterPool, new string[poolSize + 1]);
            charIndex = 0;
            do
            {
                // charIndex 0 goes to slot 25 and charIndex 25 to slot 0, so the letters sit in
                // reverse order. Order has no effect because every slot is equally likely to be
                // picked.
                characterPool[poolSize - charIndex - 1] = Conversions.ToString(Strings.Chr(97 + charIndex));
                charIndex = charIndex + 1;
            }
            while (charIndex <= 25);
        }
        if (GetUppercaseCheckBox().CheckState == CheckState.Checked)
        {
            // After lowercase, poolSize becomes 52 and the array 53 slots. The letters fill slots
            // 51 down to 26, overwriting the null spare at 26.
            poolSize = poolSize + 26;
            characterPool = (string[])Utils.CopyArray(characterPool, new string[poolSize + 1]);
            charIndex = 0;
            do
            {
                characterPool[poolSize - charIndex - 1] = Conversions.ToString(Strings.Chr(65 + charIndex));
                charIndex = charIndex + 1;
            }
            while (charIndex <= 25);
        }
        if (GetDigitsCheckBox().CheckState == CheckState.Checked)
        {
            // With both letter sets checked, the digits fill slots 61 down to 52, over the
            // previous spare at 52.
            poolSize = poolSize + 10;
            characterPool = (string[])Utils.CopyArray(characterPool, new string[poolSize + 1]);
            charIndex = 0;
            do
            {
                characterPool[poolSize - charIndex - 1] = Conversions.ToString(Strings.Chr(48 + charIndex));
                charIndex = charIndex + 1;
            }
            while (charIndex <= 9);
        }
        if (GetSymbolsCheckBox().CheckState == CheckState.Checked)
        {
            // Only 8 is added, yet the loop writes nine characters. charIndex 1 and 6 are skipped,
            // and each skip raises symbolOffset so later writes shift up. With all earlier sets,
            // poolSize is 70 and the writes land on 70, 69..66 and 65..62, filling the spare slot
            // 70 as well.
            poolSize = poolSize + 8;
            int symbolOffset = 0;
            characterPool = (string[])Utils.CopyArray(characterPool, new string[poolSize + 1]);
            charIndex = 0;
            do
            {
                if (charIndex == 1)
                {
                    symbolOffset = 1;
                }
                else if (charIndex == 6)
                {
                    symbolOffset = 2;
                }
                else
                {
                    characterPool[poolSize - charIndex + symbolOffset] = Conversions.ToString(Strings.Chr(33 + charIndex));
                }
                charIndex = charIndex + 1;
            }
            while (charIndex <= 10);
        }
        if (GetSymbolsCheckBox().CheckState == CheckState.Checked)
        {
            // The four extra symbols go to slots poolSize down to poolSize - 3. With all sets that
            // is 74..71, giving 75 strings, 13 of them symbols.
            poolSize = poolSize + 4;
            characterPool = (string[])Utils.CopyArray(characterPool, new string[poolSize + 1]);
            charIndex = 0;
            do
            {
                characterPool[poolSize - charIndex] = Conversions.ToString(Strings.Chr(60 + charIndex));
                charIndex = charIndex + 1;
            }
            while (charIndex <= 3);
        }
        // Interior spares are always overwritten, so only a null top slot can remain. This happens
        // when the last checked set is lowercase, uppercase or digits. Lowercase plus digits gives
        // 37 slots, which become 36.
        if (characterPool.Length > 0 && characterPool[characterPool.Length - 1] == null)
        {
            Array.Resize(ref characterPool, characterPool.Length - 1);
        }
        try
        {
            // An empty pool means no set is checked. The click stops with a critical message, and
            // the list keeps its earlier passwords.
            if (characterPool.Length == 0)
            {
                SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095802), MsgBoxStyle.Critical, m.ek(1635092254)));
                return;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095802), MsgBoxStyle.Critical, m.ek(1635092254)));
            ProjectData.ClearProjectError();
            return;
        }
        // A non-numeric length stops the click before the count is even checked.
        if (!Versioned.IsNumeric(GetLengthTextBox().Text))
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095595), MsgBoxStyle.Critical, m.ek(1635092254)));
            return;
        }
        // An out-of-range length does not stop the click. The box text is replaced, a message is
        // shown, and generation goes on with the replaced text, which later steps read again.
        if (Conversions.ToInteger(GetLengthTextBox().Text) > 30)
        {
            GetLengthTextBox().Text = m.ek(1635095636);
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095643), MsgBoxStyle.Critical, m.ek(1635092254)));
        }
        if (Conversions.ToInteger(GetLengthTextBox().Text) < 1)
        {
            GetLengthTextBox().Text = m.ek(1635095942);
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095950), MsgBoxStyle.Critical, m.ek(1635092254)));
        }
        if (!Versioned.IsNumeric(GetCountTextBox().Text))
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095978), MsgBoxStyle.Critical, m.ek(1635092254)));
            return;
        }
        // Count is handled the same way as length: non-numeric text returns, and values outside 1
        // to 50 are replaced, after which generation continues.
        if (Conversions.ToInteger(GetCountTextBox().Text) > 50)
        {
            GetCountTextBox().Text = m.ek(1635096031);
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635096038), MsgBoxStyle.Critical, m.ek(1635092254)));
        }
        if (Conversions.ToInteger(GetCountTextBox().Text) < 1)
        {
            GetCountTextBox().Text = m.ek(1635095942);
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095821), MsgBoxStyle.Critical, m.ek(1635092254)));
        }
        // The estimate is enabled only after inputs pass, and EntropyButton_Click disables it
        // again after showing its result.
        GetEntropyButton().Enabled = true;
        GetResultList().Items.Clear();
        // A count of 10 gives last 9, so the loop adds ten passwords, each built independently
        // over the whole pool.
        int last = Conversions.ToInteger(GetCountTextBox().Text) - 1;
        SharedState.PasswordIndex = 0;
        while (SharedState.PasswordIndex <= last)
        {
            // characterPool.Length is passed rather than poolSize, so every filled slot, including
            // the last symbol slot, can be drawn.
            GetResultList().Items.Add(GeneratePassword(characterPool.Length));
            SharedState.PasswordIndex = SharedState.PasswordIndex + 1;
        }
        if (GetResultList().Items.Count > 0)
        {
            // Selecting the first item fires ResultList_SelectedIndexChanged, which empties the
            // password box. A save right after generating therefore uses this selection.
            GetResultList().SetSelected(0, true);
        }
    }

    /// <summary>
    /// Reads the length from the text box again on every call and appends one uniformly drawn pool
    /// entry per position. Length 10 runs positions 0..9. SharedState.CharacterPosition serves as
    /// the loop counter, and poolLength must not exceed characterPool.Length.
    /// </summary>
    private string GeneratePassword(int poolLength)
    {
        string result = string.Empty;
        int last = Conversions.ToInteger(GetLengthTextBox().Text) - 1;
        SharedState.CharacterPosition = 0;
        while (SharedState.CharacterPosition <= last)
        {
            result += characterPool[NextSecureIndex(poolLength)];
            SharedState.CharacterPosition = SharedState.CharacterPosition + 1;
        }
        return result;
    }

    /// <summary>
    /// Returns an index in 0..upperBound-1. A bound of zero or less returns 0 without drawing;
    /// GenerateButton_Click returns on an empty pool before reaching here, so it never passes zero.
    /// </summary>
    private static int NextSecureIndex(int upperBound)
    {
        if (upperBound <= 0)
        {
            return 0;
        }
        byte[] buffer = new byte[4];
        // Rejects raw values at or above the largest multiple of upperBound, so the modulo below
        // has no bias. For upperBound 75, the pool with all four sets, uint.MaxValue % 75 is 45,
        // limit is 4294967250, and the 46 values from there up to uint.MaxValue are drawn again.
        uint limit = uint.MaxValue - (uint.MaxValue % (uint)upperBound);
        uint value;
        do
        {
            // Four fresh bytes form a uint over the full 0..uint.MaxValue range. Byte order has no
            // effect on uniformity.
            SecureRandom.GetBytes(buffer);
            value = BitConverter.ToUInt32(buffer, 0);
        }
        while (value >= limit);
        // Every accepted value is below limit, a multiple of upperBound, so each remainder occurs
        // equally often.
        return (int)(value % (uint)upperBound);
    }

    /// <summary>
    /// Empties SharedState.EditedEntry[0] before closing. No entry is added and
    /// SharedState.EntryAdded stays untouched.
    /// </summary>
    private void CancelButton_Click(object sender, EventArgs e)
    {
        SharedState.EditedEntry[0] = string.Empty;
        Close();
    }

    /// <summary>
    /// Chooses the password source, checks title and account, cleans each box it uses, and then
    /// searches the main form's entry list for the title.
    /// </summary>
    private void SaveButton_Click(object sender, EventArgs e)
    {
        bool useTypedPassword = false;
        // A non-empty password box wins over the list. An empty one requires a list selection, so
        // SelectedItem is non-null wherever it is read below.
        if (Operators.CompareString(GetPasswordTextBox().Text, string.Empty, false) != 0)
        {
            // Trimming and the removal of character 175 are written back into the box, so the
            // saved value is exactly the cleaned text.
            SharedState.TrimmedText = GetPasswordTextBox().Text.Trim();
            GetPasswordTextBox().Text = SharedState.TrimmedText.Replace(Conversions.ToString(Strings.Chr(175)), string.Empty);
            useTypedPassword = true;
        }
        else if (GetResultList().SelectedIndex == -1)
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095861), MsgBoxStyle.Question, m.ek(1635092254)));
            return;
        }
        if (Operators.CompareString(GetTitleTextBox().Text, string.Empty, false) == 0)
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095893), MsgBoxStyle.Question, m.ek(1635092254)));
            return;
        }
        SharedState.TrimmedText = GetTitleTextBox().Text.Trim();
        GetTitleTextBox().Text = SharedState.TrimmedText.Replace(Conversions.ToString(Strings.Chr(175)), string.Empty);
        if (Operators.CompareString(GetAccountTextBox().Text, string.Empty, false) == 0)
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095925), MsgBoxStyle.Question, m.ek(1635092254)));
            return;
        }
        SharedState.TrimmedText = GetAccountTextBox().Text.Trim();
        GetAccountTextBox().Text = SharedState.TrimmedText.Replace(Conversions.ToString(Strings.Chr(175)), string.Empty);
        // With an empty entry list, last is -1, so the search is skipped and a new row is added.
        int last = Program.Instance.GetMainForm().GetEntryList().Items.Count - 1;
        SharedState.RowIndex = 0;
        while (SharedState.RowIndex <= last)
        {
            SharedState.RowTitle = Program.Instance.GetMainForm().GetEntryList().Items[SharedState.RowIndex].SubItems[0].Text;
            // Both sides are upper-cased, so titles differing only in letter case count as the
            // same entry. The title is read from SubItems[0] of each row.
            if (Operators.CompareString(SharedState.RowTitle.ToUpper(), GetTitleTextBox().Text.ToUpper(), false) == 0)
            {
                // In edit mode, a match updates SharedState.EditedEntry[1] and [2] instead of adding a
                // row. The typed password is used when one exists; otherwise the list selection is
                // used.
                if (SharedState.EditMode)
                {
                    SharedState.EditedEntry[1] = GetAccountTextBox().Text;
                    if (useTypedPassword)
                    {
                        SharedState.EditedEntry[2] = GetPasswordTextBox().Text;
                        Close();
                        return;
                    }
                    SharedState.EditedEntry[2] = Conversions.ToString(GetResultList().SelectedItem);
                    Close();
                    return;
                }
                // Outside edit mode, a matching title blocks the save with a message and leaves
                // the form open.
                SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635096213), MsgBoxStyle.Question, m.ek(1635092254)));
                return;
            }
            SharedState.RowIndex = SharedState.RowIndex + 1;
        }
        // A new row is added only after the whole list has been searched without a match.
        // SharedState.EntryAdded is set only on this path.
        string[] entry = new string[] { GetTitleTextBox().Text, GetAccountTextBox().Text, null };
        // Slot 2 takes the source chosen at the top: the typed text when present, otherwise the
        // list selection.
        if (!useTypedPassword)
        {
            entry[2] = Conversions.ToString(GetResultList().SelectedItem);
        }
        else
        {
            entry[2] = GetPasswordTextBox().Text;
        }
        // ListViewItem built from a string array uses the first string as the item text and
        // SubItems[0], which is where the title search reads it.
        Program.Instance.GetMainForm().GetEntryList().Items.Add(new ListViewItem(entry));
        SharedState.EntryAdded = true;
        Close();
    }

    /// <summary>
    /// Charset sizes here are fixed per set, with symbols counted as 13, the symbols that
    /// GenerateButton_Click puts in characterPool. The figure does not come from characterPool.
    /// </summary>
    private void EntropyButton_Click(object sender, EventArgs e)
    {
        // The sum reflects the boxes at click time, which can differ from those used for the last
        // generation. All four sets give 26 + 26 + 10 + 13 = 75, the same as characterPool.Length
        // after a full generation.
        long charsetSize = 0L;
        // Only slots 0 to 6 are filled: each set's state, the charset size, the raw length text
        // and the combination count.
        string[] descriptions = new string[11];
        if (GetLowercaseCheckBox().CheckState == CheckState.Checked)
        {
            charsetSize = charsetSize + 26L;
            descriptions[0] = m.ek(1635096315);
        }
        else
        {
            descriptions[0] = m.ek(1635096093);
        }
        if (GetUppercaseCheckBox().CheckState == CheckState.Checked)
        {
            charsetSize = charsetSize + 26L;
            descriptions[1] = m.ek(1635096112);
        }
        else
        {
            descriptions[1] = m.ek(1635096146);
        }
        if (GetDigitsCheckBox().CheckState == CheckState.Checked)
        {
            charsetSize = charsetSize + 10L;
            descriptions[2] = m.ek(1635096181);
        }
        else
        {
            descriptions[2] = m.ek(1635096450);
        }
        if (GetSymbolsCheckBox().CheckState == CheckState.Checked)
        {
            charsetSize = charsetSize + 13L;
            descriptions[3] = m.ek(1635096464);
        }
        else
        {
            descriptions[3] = m.ek(1635096493);
        }
        descriptions[4] = m.ek(1635096507) + charsetSize.ToString(m.ek(1635096557));
        // Slot 5 takes the raw length text before it is checked as numeric.
        descriptions[5] = m.ek(1635096561) + GetLengthTextBox().Text;
        // A non-numeric length stops the estimate, as it stops generation.
        if (!Versioned.IsNumeric(GetLengthTextBox().Text))
        {
            SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(m.ek(1635095595), MsgBoxStyle.Critical, m.ek(1635092254)));
            return;
        }
        // Combinations are charsetSize raised to the length. For 75 and 10 this is about 5.6e18.
        // Stored as double, so even 75^30 (about 1.8e56) stays finite.
        double combinations = Math.Pow(charsetSize, Conversions.ToInteger(GetLengthTextBox().Text));
        // Both ratios divide the combination count by fixed constants and narrow the result to
        // float. For 75^10, about 5.63e18, the first is about 1.24e-6 and the second about 1.21.
        float firstRatio = (float)(combinations / 4.54e+24);
        float secondRatio = (float)(combinations / 4.635e+18);
        descriptions[6] = m.ek(1635096349) + combinations.ToString();
        // The pieces are joined in array order, alternating fixed texts with the description
        // slots, the size, the length, the count and both ratios.
        string[] messageParts = new string[] { m.ek(1635096385), descriptions[0], m.ek(1635093711), descriptions[1], m.ek(1635093711), descriptions[2], m.ek(1635093711), descriptions[3], m.ek(1635093711), descriptions[4], m.ek(1635093711), descriptions[5], m.ek(1635094659), charsetSize.ToString(), m.ek(1635094693), GetLengthTextBox().Text, m.ek(1635094699), descriptions[6], m.ek(1635094719), Conversions.ToString(firstRatio), m.ek(1635094575), Conversions.ToString(secondRatio), m.ek(1635094611) };
        SharedState.MessageResult = Conversions.ToInteger(Interaction.MsgBox(string.Concat(messageParts), MsgBoxStyle.Question, m.ek(1635094616)));
        // The button is disabled only after the message box closes. The non-numeric return above
        // leaves it enabled.
        GetEntropyButton().Enabled = false;
    }

    private void ResultList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any real selection clears a typed password, so SaveButton_Click falls back to the list.
        // A -1 index leaves the box untouched.
        if (GetResultList().SelectedIndex != -1)
        {
            GetPasswordTextBox().Text = string.Empty;
        }
    }
}
