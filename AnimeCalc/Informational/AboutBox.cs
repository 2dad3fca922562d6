/*
 * Shows a fixed-size About dialog, centred on its parent, with the program name, a framework
 * version line and an OK button that closes it with DialogResult.OK; any culture other than
 * "ja-JP" gets English text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiviNo.GreatAnimeTools.GATFramework;

namespace MiviNo.GreatAnimeTools.AnimeCalc.Informational
{
	/// <summary>
	/// Modal dialog that shows the program's name and the GAT Framework version, in the
	/// language chosen by MainForm.culturemode.
	/// </summary>
	internal class AboutBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label namelabel;
		private System.Windows.Forms.Label versionlabel;
		private System.Windows.Forms.Button okbutton;

		internal AboutBox()
		{
			// This must run first, because it creates the labels; setting their text earlier would
			// throw.
			InitializeComponent();
			if(MainForm.culturemode == "ja-JP")
			{
				this.Text = "バージョン情報";
				this.versionlabel.Text = "GAT Framework バージョン " + GATSystem.GetVersion();
			}
			else
			{
				this.Text = "About";
				this.versionlabel.Text = "GAT Framework version " + GATSystem.GetVersion();
			}
		}

		private void InitializeComponent()
		{
			this.namelabel = new System.Windows.Forms.Label();
			this.versionlabel = new System.Windows.Forms.Label();
			this.okbutton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// namelabel
			// 
			this.namelabel.Location = new System.Drawing.Point(16, 16);
			this.namelabel.Name = "namelabel";
			this.namelabel.Size = new System.Drawing.Size(208, 20);
			this.namelabel.Text = "AnimeCalc";
			// 
			// versionlabel
			// 
			this.versionlabel.Location = new System.Drawing.Point(16, 40);
			this.versionlabel.Name = "versionlabel";
			this.versionlabel.Size = new System.Drawing.Size(208, 20);
			// 
			// okbutton
			// 
			this.okbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okbutton.Location = new System.Drawing.Point(80, 72);
			this.okbutton.Name = "okbutton";
			this.okbutton.Size = new System.Drawing.Size(80, 28);
			this.okbutton.Text = "OK";
			// 
			// AboutBox
			// 
			this.AcceptButton = this.okbutton;
			this.ClientSize = new System.Drawing.Size(240, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.okbutton,
            this.versionlabel,
            this.namelabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
	}
}
