// Stand-in for the maker's Branevik.Lib.Gui.AboutDialog, which can't be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Branevik.Lib.Gui
{
	/// <summary>
	/// Shows the product details and the company's contact details, with an OK button that closes it.
	/// </summary>
	public class AboutDialog : Form
	{
		public AboutDialog(string productName, string productVersion, string productCopyright,
			string companyTechPhone, string companyFaxNumber, string companySalesPhone,
			string companyTechEmail, string companySalesEmail, string companyUrl)
		{
			Label infoLabel = new Label();
			infoLabel.Location = new Point(12, 12);
			infoLabel.Size = new Size(320, 150);
			infoLabel.Text = string.Join(Environment.NewLine, new string[] {
				productName,
				"Version " + productVersion,
				productCopyright,
				"",
				"Technical support:  " + companyTechPhone,
				"Fax:  " + companyFaxNumber,
				"Sales:  " + companySalesPhone,
				"Technical support e-mail:  " + companyTechEmail,
				"Sales e-mail:  " + companySalesEmail,
				"Web:  " + companyUrl
			});

			Button okButton = new Button();
			okButton.Location = new Point(257, 170);
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;

			this.Controls.Add(infoLabel);
			this.Controls.Add(okButton);
			this.AcceptButton = okButton;
			this.ClientSize = new Size(344, 205);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About " + productName;
		}
	}
}
