/*
 * A modal dialog that shows a device's serial and description read-only and asks for its password.
 * The typed text is compared with the expected password. On a match, the password is added to
 * Mainform.AcceptedPasswords and the dialog closes with OK. Closing ends in OK, Cancel or Abort,
 * and the dialog opens at a fixed offset from the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Core;

namespace DraveFen.WifiWizard
{
    public class Password : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so every Password instance shares it, and constructing a new dialog replaces the
        /// value for any that are still open.
        /// </summary>
        private static string expectedPassword;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label errorLabel;
        private Telerik.WinControls.UI.RadTextBox descriptionTextBox;
        private Telerik.WinControls.UI.RadTextBox passwordTextBox;
        private Telerik.WinControls.UI.RadButton cancelButton;
        private Telerik.WinControls.UI.RadButton okButton;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label serialLabel;
        private System.Windows.Forms.Label instructionsLabel;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme;
        private Telerik.WinControls.UI.RadTextBox serialTextBox;

        /// <summary>
        /// Leaves expectedPassword at whatever an earlier instance set, or null if none has been
        /// built.
        /// </summary>
        public Password()
        {
            InitializeComponent();
            errorLabel.Visible = false;
        }

        public Password(string Password, string Description, string Serial)
        {
            // Sets the Telerik theme name for the whole application, not only this form.
            Telerik.WinControls.ThemeResolutionService.ApplicationThemeName = StringTable.fr(3601);
            InitializeComponent();
            // Starting at None lets Password_FormClosing detect a close made without either button
            // and report it as Abort.
            DialogResult = System.Windows.Forms.DialogResult.None;
            expectedPassword = Password;
            serialTextBox.Text = Serial;
            errorLabel.Visible = false;
            descriptionTextBox.Text = Description;
        }

        private void Password_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (DialogResult == System.Windows.Forms.DialogResult.None)
            {
                DialogResult = System.Windows.Forms.DialogResult.Abort;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive. Because passwordTextBox caps input at 8
            // characters, a longer expected password can never match.
            if (passwordTextBox.Text == expectedPassword)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                errorLabel.Visible = false;
                // The Contains check keeps the shared list free of duplicates when the same
                // password is accepted again.
                if (!Mainform.AcceptedPasswords.Contains(expectedPassword))
                {
                    Mainform.AcceptedPasswords.Add(expectedPassword);
                }
                Close();
                return;
            }
            // A wrong entry leaves the dialog open with DialogResult still None.
            errorLabel.Visible = true;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void Password_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
            passwordTextBox.Focus();
        }

        private void Password_Load(object sender, EventArgs e)
        {
            // Manual placement makes the Location set next take effect; for an owner at (200, 150)
            // the dialog opens at (310, 230).
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Location = new Point(Mainform.OwnerLeft + 110, Mainform.OwnerTop + 80);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is okButton, so pressing Enter runs OkButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.errorLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new Telerik.WinControls.UI.RadTextBox();
            this.passwordTextBox = new Telerik.WinControls.UI.RadTextBox();
            this.cancelButton = new Telerik.WinControls.UI.RadButton();
            this.okButton = new Telerik.WinControls.UI.RadButton();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.serialLabel = new System.Windows.Forms.Label();
            this.instructionsLabel = new System.Windows.Forms.Label();
            this.office2013LightTheme = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.serialTextBox = new Telerik.WinControls.UI.RadTextBox();
            ((System.ComponentModel.ISupportInitialize)this.descriptionTextBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.passwordTextBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.cancelButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.okButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.serialTextBox).BeginInit();
            this.SuspendLayout();
            //
            // errorLabel
            //
            this.errorLabel.AutoSize = true;
            this.errorLabel.Font = new Font(StringTable.fr(3720), 10f);
            this.errorLabel.ForeColor = System.Drawing.Color.Red;
            this.errorLabel.Location = new Point(192, 139);
            this.errorLabel.Name = StringTable.fr(12800);
            this.errorLabel.Size = new System.Drawing.Size(131, 19);
            this.errorLabel.TabIndex = 17;
            this.errorLabel.Text = StringTable.fr(8901);
            this.errorLabel.Visible = false;
            //
            // descriptionTextBox
            //
            this.descriptionTextBox.Font = new Font(StringTable.fr(3720), 10f);
            this.descriptionTextBox.Location = new Point(89, 102);
            this.descriptionTextBox.MaxLength = 47;
            this.descriptionTextBox.Name = StringTable.fr(12817);
            this.descriptionTextBox.ReadOnly = true;
            this.descriptionTextBox.Size = new System.Drawing.Size(233, 23);
            this.descriptionTextBox.TabIndex = 16;
            //
            // passwordTextBox
            //
            this.passwordTextBox.Font = new Font(StringTable.fr(3720), 10f);
            this.passwordTextBox.Location = new Point(89, 135);
            this.passwordTextBox.MaxLength = 8;
            this.passwordTextBox.Name = StringTable.fr(8401);
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(100, 23);
            this.passwordTextBox.TabIndex = 15;
            //
            // cancelButton
            //
            this.cancelButton.Font = new Font(StringTable.fr(3720), 11f);
            this.cancelButton.Location = new Point(247, 203);
            this.cancelButton.Name = StringTable.fr(12848);
            this.cancelButton.Size = new System.Drawing.Size(75, 24);
            this.cancelButton.TabIndex = 14;
            this.cancelButton.Text = StringTable.fr(12848);
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            //
            // okButton
            //
            this.okButton.Font = new Font(StringTable.fr(3720), 11f);
            this.okButton.Location = new Point(18, 203);
            this.okButton.Name = StringTable.fr(12861);
            this.okButton.Size = new System.Drawing.Size(75, 24);
            this.okButton.TabIndex = 13;
            this.okButton.Text = StringTable.fr(12878);
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // passwordLabel
            //
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Font = new Font(StringTable.fr(3720), 10f);
            this.passwordLabel.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.passwordLabel.Location = new Point(17, 138);
            this.passwordLabel.Name = StringTable.fr(12883);
            this.passwordLabel.Size = new System.Drawing.Size(70, 19);
            this.passwordLabel.TabIndex = 12;
            this.passwordLabel.Text = StringTable.fr(12902);
            //
            // descriptionLabel
            //
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Font = new Font(StringTable.fr(3720), 10f);
            this.descriptionLabel.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.descriptionLabel.Location = new Point(5, 104);
            this.descriptionLabel.Name = StringTable.fr(12921);
            this.descriptionLabel.Size = new System.Drawing.Size(81, 19);
            this.descriptionLabel.TabIndex = 11;
            this.descriptionLabel.Text = StringTable.fr(12946);
            //
            // serialLabel
            //
            this.serialLabel.AutoSize = true;
            this.serialLabel.Font = new Font(StringTable.fr(3720), 10f);
            this.serialLabel.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.serialLabel.Location = new Point(57, 76);
            this.serialLabel.Name = StringTable.fr(12971);
            this.serialLabel.Size = new System.Drawing.Size(29, 19);
            this.serialLabel.TabIndex = 10;
            this.serialLabel.Text = StringTable.fr(12982);
            //
            // instructionsLabel
            //
            this.instructionsLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.instructionsLabel.Font = new Font(StringTable.fr(3720), 11f);
            this.instructionsLabel.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.instructionsLabel.Location = new Point(9, 13);
            this.instructionsLabel.Name = StringTable.fr(12989);
            this.instructionsLabel.Size = new System.Drawing.Size(320, 60);
            this.instructionsLabel.TabIndex = 9;
            this.instructionsLabel.Text = StringTable.fr(13022);
            //
            // serialTextBox
            //
            this.serialTextBox.Font = new Font(StringTable.fr(3720), 10f);
            this.serialTextBox.Location = new Point(89, 76);
            this.serialTextBox.MaxLength = 47;
            this.serialTextBox.Name = StringTable.fr(13194);
            this.serialTextBox.ReadOnly = true;
            this.serialTextBox.Size = new System.Drawing.Size(170, 23);
            this.serialTextBox.TabIndex = 18;
            //
            // Password
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 241);
            this.Controls.Add(this.serialTextBox);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.serialLabel);
            this.Controls.Add(this.instructionsLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = StringTable.fr(13215);
            this.ShowIcon = false;
            this.Text = StringTable.fr(13232);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Password_FormClosing);
            this.Load += new System.EventHandler(this.Password_Load);
            this.Shown += new System.EventHandler(this.Password_Shown);
            ((System.ComponentModel.ISupportInitialize)this.descriptionTextBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.passwordTextBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.cancelButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.okButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.serialTextBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
