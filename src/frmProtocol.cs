/*
 * Shows the text of the Protocol singleton read-only, as it stands when the form is built, and
 * lets the user save the protocol to a text file. The constructor builds all controls in code.
 * Anchors keep the text box filling the form and the buttons at the bottom right when the form is
 * resized. Closing needs no handler: the Close button carries DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LaborPAHs
{
	/// <summary>
	/// Okno s protokolem posledního převodu
	/// </summary>
	public class frmProtocol : System.Windows.Forms.Form
	{
		private string m_FileName;
		private System.Windows.Forms.TextBox texProtocol;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Button butClose;

		/// <summary>
		/// Konstruktor třídy
		/// </summary>
		/// <param name="fileName">navržené jméno souboru s protokolem</param>
		public frmProtocol(string fileName)
		{
			m_FileName = fileName;

			this.texProtocol = new System.Windows.Forms.TextBox();
			this.texProtocol.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.texProtocol.Location = new Point(8, 8);
			this.texProtocol.Multiline = true;
			this.texProtocol.ReadOnly = true;
			this.texProtocol.ScrollBars = ScrollBars.Both;
			this.texProtocol.Size = new Size(576, 320);
			// The text is read once, so messages added after the form is built are not shown here.
			this.texProtocol.Text = Protocol.Instance.ToString();

			this.butSave = new System.Windows.Forms.Button();
			this.butSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.butSave.Location = new Point(432, 336);
			this.butSave.Size = new Size(72, 24);
			this.butSave.Text = "&Uložit…";
			this.butSave.Click += new System.EventHandler(this.butSave_Click);

			this.butClose = new System.Windows.Forms.Button();
			this.butClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// Setting a DialogResult closes the form when it is shown modally, and CancelButton
			// below also maps Escape to this button.
			this.butClose.DialogResult = DialogResult.Cancel;
			this.butClose.Location = new Point(512, 336);
			this.butClose.Size = new Size(72, 24);
			this.butClose.Text = "&Zavřít";

			this.CancelButton = this.butClose;
			this.ClientSize = new Size(592, 368);
			this.Controls.Add(this.texProtocol);
			this.Controls.Add(this.butSave);
			this.Controls.Add(this.butClose);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Protokol převodu";
		}

		/// <summary>
		/// Událost nastává při kliknutí na tlačítko Uložit
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "Textové soubory|*.txt";
			sfd.AddExtension = true;
			sfd.OverwritePrompt = true;
			// The name is only a suggestion. AddExtension appends .txt when the user types a name
			// without an extension.
			sfd.FileName = m_FileName;
			if (sfd.ShowDialog(this) == DialogResult.OK)
			{
				// Writes the current protocol, which can include messages added after the text box
				// was filled.
				Protocol.Instance.Save(sfd.FileName);
			}
		}
	}
}
