// Stand-in for the maker's Branevik.Lib.Gui.CancelableProgressDialog, which can't be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Branevik.Lib.Gui
{
	/// <summary>
	/// Shows three lines of text, a progress bar and one button.  The work runs on the UI thread,
	/// so each setter lets the dialog repaint and its button answer.
	/// </summary>
	public class CancelableProgressDialog : Form
	{
		private readonly Label text1Label = new Label();
		private readonly Label text2Label = new Label();
		private readonly Label text3Label = new Label();
		private readonly ProgressBar progressBar = new ProgressBar();
		private readonly Button cancelButton = new Button();

		/// <summary>
		/// Raised when the button is clicked.
		/// </summary>
		public event EventHandler OnCancel;

		public string Text1 { set { this.text1Label.Text = value; Application.DoEvents(); } }
		public string Text2 { set { this.text2Label.Text = value; Application.DoEvents(); } }
		public string Text3 { set { this.text3Label.Text = value; Application.DoEvents(); } }

		/// <summary>
		/// The percentage done, from 0 to 100.
		/// </summary>
		public int Progress { set { this.progressBar.Value = value; Application.DoEvents(); } }

		public string CancelButtonText { set { this.cancelButton.Text = value; } }

		public CancelableProgressDialog()
		{
			this.text1Label.SetBounds(12, 12, 320, 18);
			this.text2Label.SetBounds(12, 32, 320, 18);
			this.text3Label.SetBounds(12, 52, 320, 18);
			this.progressBar.SetBounds(12, 76, 320, 20);
			this.cancelButton.SetBounds(257, 104, 75, 23);
			this.cancelButton.Click += new EventHandler(cancelButton_Click);

			this.Controls.AddRange(new Control[] { text1Label, text2Label, text3Label, progressBar, cancelButton });
			this.ClientSize = new Size(344, 139);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (OnCancel != null) {
				OnCancel(this, e);
			}
		}
	}
}
