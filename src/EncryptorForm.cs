/*
 * Windows Forms front end that only encrypts; decryption is available only through the command
 * line. The text boxes are the form's shared state: the browse handlers fill them and the convert
 * handler reads them back. The literal "N/A" in a secondary box marks a source that has no
 * companion file. Names must pass an 8.3 check, the convert button needs both primary paths, and
 * the source files can optionally be deleted after a successful conversion.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Resources;

using Branevik.Cydemex.Shared;

using Branevik.Lib.Util;
using Branevik.Lib.Tra;
using Branevik.Lib.Gui;


namespace Branevik.Cydemex.WincompEncryptor
{
    /// <summary>
    /// Main window. The user picks an unsecured primary file and a secured destination, and the
    /// form works out the matching secondary files before handing both pairs to EncryptHelper.
    /// </summary>
    public class EncryptorForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox outputFileTextBox;
        private System.Windows.Forms.CheckBox deleteSourceCheckBox;
        private System.Windows.Forms.TextBox inputSecondaryTextBox;
        private System.Windows.Forms.TextBox inputFileTextBox;
        private System.Windows.Forms.TextBox outputSecondaryTextBox;
        private System.Windows.Forms.SaveFileDialog saveDialog;
        private System.Windows.Forms.OpenFileDialog openDialog;
        private System.Windows.Forms.Button secureDatabaseButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.Button outputBrowseButton;
        private System.Windows.Forms.Button inputBrowseButton;

        /// <summary>
        /// Supplies the window title and the About dialog details.
        /// </summary>
        private readonly AppVariables AppSettings;

        public EncryptorForm()
        {
            // Must run first, because it creates the dialogs that the following lines configure.
            InitializeComponent();

            this.AppSettings = new AppVariables();
            this.Text = this.AppSettings.VendorInfo.ProductName;

            // Both file dialogs open in TraConfig's data directory.
            TraConfig traConfig = new TraConfig();
            this.saveDialog.InitialDirectory = traConfig.DataDir;
            this.openDialog.InitialDirectory = traConfig.DataDir;
        }

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The convert button starts disabled, and every path box is read-only, so
        /// paths can only arrive through the browse dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
            System.Windows.Forms.GroupBox sourceGroupBox;
            System.Windows.Forms.Label sourceSecondaryLabel;
            System.Windows.Forms.Label sourcePrimaryLabel;
            System.Windows.Forms.GroupBox destinationGroupBox;
            System.Windows.Forms.Label destinationSecondaryLabel;
            System.Windows.Forms.Label destinationPrimaryLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptorForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.outputBrowseButton = new System.Windows.Forms.Button();
            this.inputSecondaryTextBox = new System.Windows.Forms.TextBox();
            this.inputBrowseButton = new System.Windows.Forms.Button();
            this.inputFileTextBox = new System.Windows.Forms.TextBox();
            this.outputSecondaryTextBox = new System.Windows.Forms.TextBox();
            this.outputFileTextBox = new System.Windows.Forms.TextBox();
            this.secureDatabaseButton = new System.Windows.Forms.Button();
            this.deleteSourceCheckBox = new System.Windows.Forms.CheckBox();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.openDialog = new System.Windows.Forms.OpenFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            sourceGroupBox = new System.Windows.Forms.GroupBox();
            sourceSecondaryLabel = new System.Windows.Forms.Label();
            sourcePrimaryLabel = new System.Windows.Forms.Label();
            destinationGroupBox = new System.Windows.Forms.GroupBox();
            destinationSecondaryLabel = new System.Windows.Forms.Label();
            destinationPrimaryLabel = new System.Windows.Forms.Label();
            this.mainMenuStrip.SuspendLayout();
            sourceGroupBox.SuspendLayout();
            destinationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            fileToolStripMenuItem,
            helpToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(434, 24);
            this.mainMenuStrip.TabIndex = 0;
            this.mainMenuStrip.Text = "mainMenuStrip";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            exitToolStripMenuItem});
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            exitToolStripMenuItem.Text = "E&xit";
            exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            aboutToolStripMenuItem});
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            aboutToolStripMenuItem.Text = "&About";
            aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // outputBrowseButton
            // 
            this.outputBrowseButton.Location = new System.Drawing.Point(335, 16);
            this.outputBrowseButton.Name = "outputBrowseButton";
            this.outputBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.outputBrowseButton.TabIndex = 6;
            this.outputBrowseButton.Text = "B&rowse";
            this.outputBrowseButton.UseVisualStyleBackColor = true;
            this.outputBrowseButton.Click += new System.EventHandler(this.outputBrowseButton_Click);
            // 
            // sourceGroupBox
            // 
            sourceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            sourceGroupBox.Controls.Add(sourceSecondaryLabel);
            sourceGroupBox.Controls.Add(sourcePrimaryLabel);
            sourceGroupBox.Controls.Add(this.inputSecondaryTextBox);
            sourceGroupBox.Controls.Add(this.inputBrowseButton);
            sourceGroupBox.Controls.Add(this.inputFileTextBox);
            sourceGroupBox.Location = new System.Drawing.Point(9, 35);
            sourceGroupBox.Name = "sourceGroupBox";
            sourceGroupBox.Size = new System.Drawing.Size(416, 74);
            sourceGroupBox.TabIndex = 9;
            sourceGroupBox.TabStop = false;
            sourceGroupBox.Text = "Source - Unsecured Wincomp Database";
            // 
            // sourceSecondaryLabel
            // 
            sourceSecondaryLabel.AutoSize = true;
            sourceSecondaryLabel.Location = new System.Drawing.Point(6, 48);
            sourceSecondaryLabel.Name = "sourceSecondaryLabel";
            sourceSecondaryLabel.Size = new System.Drawing.Size(77, 13);
            sourceSecondaryLabel.TabIndex = 9;
            sourceSecondaryLabel.Text = "Secondary File";
            // 
            // sourcePrimaryLabel
            // 
            sourcePrimaryLabel.AutoSize = true;
            sourcePrimaryLabel.Location = new System.Drawing.Point(6, 21);
            sourcePrimaryLabel.Name = "sourcePrimaryLabel";
            sourcePrimaryLabel.Size = new System.Drawing.Size(60, 13);
            sourcePrimaryLabel.TabIndex = 8;
            sourcePrimaryLabel.Text = "Primary File";
            // 
            // inputSecondaryTextBox
            // 
            this.inputSecondaryTextBox.Location = new System.Drawing.Point(89, 45);
            this.inputSecondaryTextBox.Name = "inputSecondaryTextBox";
            this.inputSecondaryTextBox.ReadOnly = true;
            this.inputSecondaryTextBox.Size = new System.Drawing.Size(240, 20);
            this.inputSecondaryTextBox.TabIndex = 7;
            // 
            // inputBrowseButton
            // 
            this.inputBrowseButton.Location = new System.Drawing.Point(335, 16);
            this.inputBrowseButton.Name = "inputBrowseButton";
            this.inputBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.inputBrowseButton.TabIndex = 6;
            this.inputBrowseButton.Text = "&Browse";
            this.inputBrowseButton.UseVisualStyleBackColor = true;
            this.inputBrowseButton.Click += new System.EventHandler(this.inputBrowseButton_Click);
            // 
            // inputFileTextBox
            // 
            this.inputFileTextBox.Location = new System.Drawing.Point(89, 19);
            this.inputFileTextBox.Name = "inputFileTextBox";
            this.inputFileTextBox.ReadOnly = true;
            this.inputFileTextBox.Size = new System.Drawing.Size(240, 20);
            this.inputFileTextBox.TabIndex = 5;
            // 
            // destinationGroupBox
            // 
            destinationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            destinationGroupBox.Controls.Add(destinationSecondaryLabel);
            destinationGroupBox.Controls.Add(destinationPrimaryLabel);
            destinationGroupBox.Controls.Add(this.outputSecondaryTextBox);
            destinationGroupBox.Controls.Add(this.outputFileTextBox);
            destinationGroupBox.Controls.Add(this.outputBrowseButton);
            destinationGroupBox.Location = new System.Drawing.Point(9, 124);
            destinationGroupBox.Name = "destinationGroupBox";
            destinationGroupBox.Size = new System.Drawing.Size(416, 74);
            destinationGroupBox.TabIndex = 10;
            destinationGroupBox.TabStop = false;
            destinationGroupBox.Text = "Destination - Secured Wincomp Database";
            // 
            // destinationSecondaryLabel
            // 
            destinationSecondaryLabel.AutoSize = true;
            destinationSecondaryLabel.Location = new System.Drawing.Point(6, 49);
            destinationSecondaryLabel.Name = "destinationSecondaryLabel";
            destinationSecondaryLabel.Size = new System.Drawing.Size(77, 13);
            destinationSecondaryLabel.TabIndex = 11;
            destinationSecondaryLabel.Text = "Secondary File";
            // 
            // destinationPrimaryLabel
            // 
            destinationPrimaryLabel.AutoSize = true;
            destinationPrimaryLabel.Location = new System.Drawing.Point(6, 22);
            destinationPrimaryLabel.Name = "destinationPrimaryLabel";
            destinationPrimaryLabel.Size = new System.Drawing.Size(60, 13);
            destinationPrimaryLabel.TabIndex = 10;
            destinationPrimaryLabel.Text = "Primary File";
            // 
            // outputSecondaryTextBox
            // 
            this.outputSecondaryTextBox.Location = new System.Drawing.Point(89, 45);
            this.outputSecondaryTextBox.Name = "outputSecondaryTextBox";
            this.outputSecondaryTextBox.ReadOnly = true;
            this.outputSecondaryTextBox.Size = new System.Drawing.Size(240, 20);
            this.outputSecondaryTextBox.TabIndex = 7;
            // 
            // outputFileTextBox
            // 
            this.outputFileTextBox.Location = new System.Drawing.Point(89, 19);
            this.outputFileTextBox.Name = "outputFileTextBox";
            this.outputFileTextBox.ReadOnly = true;
            this.outputFileTextBox.Size = new System.Drawing.Size(240, 20);
            this.outputFileTextBox.TabIndex = 5;
            // 
            // secureDatabaseButton
            // 
            this.secureDatabaseButton.Enabled = false;
            this.secureDatabaseButton.Location = new System.Drawing.Point(344, 212);
            this.secureDatabaseButton.Name = "secureDatabaseButton";
            this.secureDatabaseButton.Size = new System.Drawing.Size(75, 44);
            this.secureDatabaseButton.TabIndex = 8;
            this.secureDatabaseButton.Text = "&Convert Database";
            this.secureDatabaseButton.UseVisualStyleBackColor = true;
            this.secureDatabaseButton.Click += new System.EventHandler(this.secureDatabaseButton_Click);
            // 
            // deleteSourceCheckBox
            // 
            this.deleteSourceCheckBox.AutoSize = true;
            this.deleteSourceCheckBox.Location = new System.Drawing.Point(18, 216);
            this.deleteSourceCheckBox.Name = "deleteSourceCheckBox";
            this.deleteSourceCheckBox.Size = new System.Drawing.Size(246, 17);
            this.deleteSourceCheckBox.TabIndex = 7;
            this.deleteSourceCheckBox.Text = "Permanently delete source Wincomp database";
            this.deleteSourceCheckBox.UseVisualStyleBackColor = true;
            // 
            // saveDialog
            // 
            this.saveDialog.Filter = "Secured Wincomp Database (*.das)|*.das";
            this.saveDialog.ShowHelp = true;
            // 
            // openDialog
            // 
            this.openDialog.Filter = "Unsecured Wincomp Database (*.dat;*.dta)|*.dat;*.dta";
            this.openDialog.ShowHelp = true;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 269);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(407, 56);
            this.label1.TabIndex = 11;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // EncryptorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 331);
            this.Controls.Add(this.label1);
            this.Controls.Add(destinationGroupBox);
            this.Controls.Add(sourceGroupBox);
            this.Controls.Add(this.secureDatabaseButton);
            this.Controls.Add(this.deleteSourceCheckBox);
            this.Controls.Add(this.mainMenuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.mainMenuStrip;
            this.MaximizeBox = false;
            this.Name = "EncryptorForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            sourceGroupBox.ResumeLayout(false);
            sourceGroupBox.PerformLayout();
            destinationGroupBox.ResumeLayout(false);
            destinationGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Passing true also enables the convert button without checking the boxes. That is only
        /// done after a conversion attempt, which the button could start only when both primary
        /// boxes held text.
        /// </summary>
        private void EnableDisableControls(bool enabled)
		{
            this.mainMenuStrip.Enabled = enabled;
			this.inputBrowseButton.Enabled = enabled;
			this.outputBrowseButton.Enabled = enabled;
			this.secureDatabaseButton.Enabled = enabled;
            this.deleteSourceCheckBox.Enabled = enabled;
		}

		/// <summary>
		/// Takes the text after the last backslash and requires exactly one dot, a name of at most
		/// 8 characters and an extension of at most 3. For example, FOO.DAT passes, while MY.DB.DAT
		/// (three parts) and LONGNAME1.DAT (a 9-character name) throw IOException. The caller shows
		/// the error message.
		/// </summary>
		private void VerifyShortFileName(string path)
		{
            int lastSlashIndex = path.LastIndexOf('\\');
            int fileIndex = lastSlashIndex + 1;
            string name = path.Substring(fileIndex);

            char[] separators = new char[] { '.' };
            string[] parts = name.Split(separators);

            if (parts.Length != 2 || parts[0].Length > 8 || parts[1].Length > 3) {
                string msg = string.Format(
                    "The file name \"{1}\" is not in an{0}8.3 format and may not be readable by 16-bit{0}" +
                    "applications such as Wincomp.  Please specify{0}a valid 8.3 file name (ie. FILENAME.EXT).",
                    Environment.NewLine,
                    name);

                throw new IOException(msg);
            }
		}

		/// <summary>
		/// Called after each successful browse, so the button becomes usable once both source and
		/// destination are chosen.
		/// </summary>
		private void EnableDisableConvertButton()
		{
            string inputFile = this.inputFileTextBox.Text;
			string outputFile = this.outputFileTextBox.Text;

			this.secureDatabaseButton.Enabled = (inputFile.Length > 0 && outputFile.Length > 0);
		}

        // Event Handlers
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Guards against closing a form that is already being torn down.
            if (!this.Disposing && !this.IsDisposed) {
                this.Close();
            }
        }

        /// <summary>
        /// Any failure building or showing the About dialog is reported in an error dialog rather
        /// than escaping the handler.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                string productName = AppSettings.VendorInfo.ProductName;
                string productVersion = AppSettings.ProductVersion;
                string productCopyright = AppSettings.ProductCopyright;
                string companyTechPhone = AppSettings.VendorInfo.CompanyTechPhone;
                string companyFaxNumber = AppSettings.VendorInfo.CompanyFaxNumber;
                string companySalesPhone = AppSettings.VendorInfo.CompanySalesPhone;
                string companyTechEmail = AppSettings.VendorInfo.CompanyTechEmail;
                string companySalesEmail = AppSettings.VendorInfo.CompanySalesEmail;
                string companyUrl = AppSettings.VendorInfo.CompanyUrl;

                using (AboutDialog dialog = new AboutDialog(
                    productName,
                    productVersion,
                    productCopyright,
                    companyTechPhone,
                    companyFaxNumber,
                    companySalesPhone,
                    companyTechEmail,
                    companySalesEmail,
                    companyUrl
                    )) {
                    dialog.ShowDialog(this);
                }
            }
            catch (Exception ex) {
                GuiUtility.ShowErrorDialog(this, ex.Message);
            }
        }

        private void inputBrowseButton_Click(object sender, EventArgs e)
        {
            try {
                if (this.openDialog.ShowDialog(this) == DialogResult.OK) {
                    // Upper-casing keeps the whole path in one case to match the upper-case
                    // suffixes appended below.
                    string datPath = this.openDialog.FileName.ToUpper();
                    // Throws before any box is changed, so a rejected name leaves the previous
                    // selection intact.
                    this.VerifyShortFileName(datPath);

                    // Drops the three-letter extension and keeps the dot. For example,
                    // C:\W\FOO.DAT gives C:\W\FOO. and its companion C:\W\FOO.CP2.
                    int index = datPath.Length - 3;
                    string primaryFileName = datPath.Substring(0, index);
                    string secondaryFileName = primaryFileName + "CP2";
                    bool secondaryFileExists = File.Exists(secondaryFileName);

                    if (secondaryFileExists) {
                        this.inputSecondaryTextBox.Text = secondaryFileName;
                    } else {
                        this.inputSecondaryTextBox.Text = "N/A";
                    }

                    //  Only set the output path if it has not been specified by the user
                    if (this.outputFileTextBox.Text.Length == 0) {
                        // The default destination is the same base name with a DAS extension, for
                        // example C:\W\FOO.DAS.
                        string das = primaryFileName + "DAS";
                        this.outputFileTextBox.Text = das;
                    }

                    //  Only set the output secondary path if the input secondary path exists
                    if (secondaryFileExists) {
                        // Built from whatever the output box now holds, which may be a destination
                        // the user chose earlier rather than the default.
                        string secureDasFileName = this.outputFileTextBox.Text;
                        int secureDasFileIndex = secureDasFileName.Length - 3;
                        string secureDasPath = secureDasFileName.Substring(0, secureDasFileIndex);
                        string secondaryFile = secureDasPath + "CPS";
                        this.outputSecondaryTextBox.Text = secondaryFile;
                    } else {
                        this.outputSecondaryTextBox.Text = "N/A";
                    }

                    // The input box is filled last, after both output boxes have been updated from
                    // the new source.
                    this.inputFileTextBox.Text = datPath;
                    this.EnableDisableConvertButton();
                }
            }
            catch (Exception ex) {
                GuiUtility.ShowErrorDialog(this, ex.Message);
            }
        }

		private void outputBrowseButton_Click(object sender, EventArgs e)
		{
            try {
                if (this.saveDialog.ShowDialog(this) == DialogResult.OK) {
                    // Upper-cased and checked for 8.3 the same way as the source path.
                    string dasPath = this.saveDialog.FileName.ToUpper();
                    this.VerifyShortFileName(dasPath);

                    //  Only set the secondary path if the input secondary path exsists
                    if (!this.inputSecondaryTextBox.Text.Equals("N/A") &&
                        File.Exists(this.inputSecondaryTextBox.Text)) {
                        // For example, D:\OUT\BAR.DAS gives the companion D:\OUT\BAR.CPS. If the
                        // destination is picked before any source, this branch is skipped and
                        // "N/A" is shown; picking the source afterwards fills in the companion.
                        int index = dasPath.Length - 3;
                        string secureDasPath = dasPath.Substring(0, index);
                        string secondaryFile = secureDasPath + "CPS";
                        this.outputSecondaryTextBox.Text = secondaryFile;
                    } else {
                        this.outputSecondaryTextBox.Text = "N/A";
                    }

                    this.outputFileTextBox.Text = dasPath;
                    this.EnableDisableConvertButton();
                }
            }
            catch (Exception ex) {
                GuiUtility.ShowErrorDialog(this, ex.Message);
            }
		}

		private void secureDatabaseButton_Click(object sender, EventArgs e)
		{
			// Controls are disabled for the whole run and re-enabled in the finally block, even
			// after an error or when the overwrite prompt is declined.
			this.EnableDisableControls(false);

			try {
                string inputFile1 = this.inputFileTextBox.Text;
                string inputFile2 = this.inputSecondaryTextBox.Text;
                string outputFile1 = this.outputFileTextBox.Text;
                string outputFile2 = this.outputSecondaryTextBox.Text;
                bool deleteSource = this.deleteSourceCheckBox.Checked;
                // "N/A" is the sentinel the browse handlers write when the source has no CP2 file.
                bool convertSecondary = !inputFile2.Equals("N/A");

                //  Warn if destination files exist
                bool goAheadToConvert = true;
                if (File.Exists(outputFile1) || File.Exists(outputFile2)) {
                    string msg = string.Format(
                        "One or more destination files already exist.{0}" +
                        "Do you want overwrite existing files?",
                        Environment.NewLine
                    );

                    DialogResult dialogResult = MessageBox.Show(this, msg, "Warning",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    // Answering No skips the conversion without any further message.
                    goAheadToConvert = (dialogResult == DialogResult.Yes);
                }

                if (goAheadToConvert) {
                    string[] sources, destinations;

                    if (convertSecondary) {
                        sources = new string[] { inputFile1, inputFile2 };
                        destinations = new string[] { outputFile1, outputFile2 };
                    } else {
                        sources = new string[] { inputFile1 };
                        destinations = new string[] { outputFile1 };
                    }

                    // The form only encrypts. Source and destination arrays are index-matched:
                    // primary first, then the secondary file when present.
                    using (EncryptHelper helper = new EncryptHelper(sources, destinations)) {
                        helper.Encrypt();
                    }

                    // Reached only if Encrypt returned without throwing. Every source file is
                    // removed, including the CP2 file when it was converted. If Encrypt throws,
                    // the sources are kept.
                    if (deleteSource) {
                        foreach (string path in sources) {
                            File.Delete(path);
                        }
                    }
                }
            }
			catch (Exception ex) {
				GuiUtility.ShowErrorDialog(this, ex.Message);
			}
			finally {
				this.EnableDisableControls(true);
			}
		}
    }
}
