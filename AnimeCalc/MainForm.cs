/*
 * A calculator for timecodes made of hours, minutes, seconds and frames, with 24 or 30 frames per
 * second. Four text boxes hold the parts, and the on-screen digit buttons type into the box that
 * target points at. Plus, minus and equals keep a running total in frames. Each press reads the
 * boxes into the shared Timing object, adds or subtracts its GetFrames count from prevtemp, then
 * loads that total back into the Timing, normalizes it and writes the four parts back out. prev
 * holds the pending operation between presses. Before the controls are built, the constructor
 * picks the UI culture from language.cfg, and culturemode also picks Japanese or English for every
 * message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.IO;
using MiviNo.GreatAnimeTools.GATFramework;
using MiviNo.GreatAnimeTools.AnimeCalc.Informational;

namespace MiviNo.GreatAnimeTools.AnimeCalc
{
	internal class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox hoursec;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox minutesec;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox secsec;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox framesec;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button input7;
		private System.Windows.Forms.Button input8;
		private System.Windows.Forms.Button input9;
		private System.Windows.Forms.Button input4;
		private System.Windows.Forms.Button input5;
		private System.Windows.Forms.Button input6;
		private System.Windows.Forms.Button input1;
		private System.Windows.Forms.Button input2;
		private System.Windows.Forms.Button input3;
		private System.Windows.Forms.Button input0;
		private System.Windows.Forms.Button plusbutton;
		private System.Windows.Forms.Button minusbutton;
		private System.Windows.Forms.Button equalbutton;
		private System.Windows.Forms.Button enterbutton;
		private System.Windows.Forms.Button ResetButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton fpsmode24;
		private System.Windows.Forms.RadioButton fpsmode30;
		private System.Windows.Forms.TextBox target;
		/// <summary>
		/// Frames per second given to each new Timing; MainForm_Load sets it to 30 and the radio
		/// buttons set it to 24 or 30.
		/// </summary>
		private int currentfps;
		/// <summary>
		/// Shared work value for plus, minus and equals; each press loads it from the boxes, so its
		/// contents matter only within one handler.
		/// </summary>
		private Timing operand;
		private System.Windows.Forms.Button CEButton;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private enum prevop { PLUS=0, MINUS, NONE};
		/// <summary>
		/// The pending operation. NONE means the next plus or minus starts a new total instead of
		/// extending prevtemp.
		/// </summary>
		private prevop prev;
		/// <summary>
		/// Running total as a frame count from Timing.GetFrames; it is meaningful only while prev
		/// is PLUS or MINUS.
		/// </summary>
		private int prevtemp;

		/// <summary>
		/// Raw text of language.cfg, used as a culture name; only the exact string "ja-JP" switches
		/// the message boxes to Japanese.
		/// </summary>
		internal static string culturemode;
		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The UI culture is set before InitializeComponent because the ComponentResourceManager
		/// there takes the localized texts from CurrentUICulture.
		/// </summary>
		internal MainForm()
		{
			Stream fs;
			try
			{
				// OpenOrCreate makes the file on first run, and FileShare.None keeps it locked
				// while it is read or rewritten below.
				fs = new FileStream("language.cfg", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
			}
			catch (UnauthorizedAccessException)
			{
				// Where the user cannot write, the file is only read, and a missing one reads as empty.
				fs = File.Exists("language.cfg") ? File.OpenRead("language.cfg") : Stream.Null;
			}
			// Closing this reader in finally also closes fs.
			StreamReader sr = new StreamReader(fs);
			try
			{
				culturemode = sr.ReadToEnd();
			}
			catch
			{
				// If reading fails, the file is emptied and reset to en-US, but culturemode keeps
				// its earlier value; that is null on the first read, which makes the CultureInfo
				// step below fall into its catch.
				fs.SetLength(0);
				StreamWriter sw = new StreamWriter(fs);
				sw.Write("en-US");
				sw.Flush();
				sw.Close();
			}
			finally
			{
				sr.Close();
			}
			try
			{
				// A name that CultureInfo rejects throws here and lands in the catch.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(culturemode);
			}
			catch
			{
				// The file is rewritten with en-US so the next start does not fail the same way,
				// where the user can write to it.
				try
				{
					StreamWriter sw = new StreamWriter("language.cfg", false);
					sw.Write("en-US");
					sw.Flush();
					sw.Close();
				}
				catch (UnauthorizedAccessException)
				{
				}
				MessageBox.Show("Unsupported language, changing to English", "Error");
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			}
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Registration is checked after the controls exist; on failure the constructor only
			// shows a notice and returns, and Main still runs the form.
			if (!GATSystem.AnimeToolsStrap())
			{
				if(culturemode == "ja-JP")
					MessageBox.Show("本製品は未登録です。ご登録をお願いいたします。", "未登録");
				else
					MessageBox.Show("This product is not registered. Please register.", "Unregistered");
				return;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.input7 = new System.Windows.Forms.Button();
			this.input8 = new System.Windows.Forms.Button();
			this.input9 = new System.Windows.Forms.Button();
			this.input4 = new System.Windows.Forms.Button();
			this.input5 = new System.Windows.Forms.Button();
			this.input6 = new System.Windows.Forms.Button();
			this.input1 = new System.Windows.Forms.Button();
			this.input2 = new System.Windows.Forms.Button();
			this.input3 = new System.Windows.Forms.Button();
			this.input0 = new System.Windows.Forms.Button();
			this.plusbutton = new System.Windows.Forms.Button();
			this.minusbutton = new System.Windows.Forms.Button();
			this.equalbutton = new System.Windows.Forms.Button();
			this.enterbutton = new System.Windows.Forms.Button();
			this.hoursec = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.minutesec = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.secsec = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.framesec = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.ResetButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fpsmode30 = new System.Windows.Forms.RadioButton();
			this.fpsmode24 = new System.Windows.Forms.RadioButton();
			this.CEButton = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// input7
			// 
			resources.ApplyResources(this.input7, "input7");
			this.input7.ForeColor = System.Drawing.Color.Blue;
			this.input7.Name = "input7";
			this.input7.Click += new System.EventHandler(this.input7_Click);
			// 
			// input8
			// 
			resources.ApplyResources(this.input8, "input8");
			this.input8.ForeColor = System.Drawing.Color.Blue;
			this.input8.Name = "input8";
			this.input8.Click += new System.EventHandler(this.input8_Click);
			// 
			// input9
			// 
			resources.ApplyResources(this.input9, "input9");
			this.input9.ForeColor = System.Drawing.Color.Blue;
			this.input9.Name = "input9";
			this.input9.Click += new System.EventHandler(this.input9_Click);
			// 
			// input4
			// 
			resources.ApplyResources(this.input4, "input4");
			this.input4.ForeColor = System.Drawing.Color.Blue;
			this.input4.Name = "input4";
			this.input4.Click += new System.EventHandler(this.input4_Click);
			// 
			// input5
			// 
			resources.ApplyResources(this.input5, "input5");
			this.input5.ForeColor = System.Drawing.Color.Blue;
			this.input5.Name = "input5";
			this.input5.Click += new System.EventHandler(this.input5_Click);
			// 
			// input6
			// 
			resources.ApplyResources(this.input6, "input6");
			this.input6.ForeColor = System.Drawing.Color.Blue;
			this.input6.Name = "input6";
			this.input6.Click += new System.EventHandler(this.input6_Click);
			// 
			// input1
			// 
			resources.ApplyResources(this.input1, "input1");
			this.input1.ForeColor = System.Drawing.Color.Blue;
			this.input1.Name = "input1";
			this.input1.Click += new System.EventHandler(this.input1_Click);
			// 
			// input2
			// 
			resources.ApplyResources(this.input2, "input2");
			this.input2.ForeColor = System.Drawing.Color.Blue;
			this.input2.Name = "input2";
			this.input2.Click += new System.EventHandler(this.input2_Click);
			// 
			// input3
			// 
			resources.ApplyResources(this.input3, "input3");
			this.input3.ForeColor = System.Drawing.Color.Blue;
			this.input3.Name = "input3";
			this.input3.Click += new System.EventHandler(this.input3_Click);
			// 
			// input0
			// 
			resources.ApplyResources(this.input0, "input0");
			this.input0.ForeColor = System.Drawing.Color.Blue;
			this.input0.Name = "input0";
			this.input0.Click += new System.EventHandler(this.input0_Click);
			// 
			// plusbutton
			// 
			resources.ApplyResources(this.plusbutton, "plusbutton");
			this.plusbutton.ForeColor = System.Drawing.Color.Red;
			this.plusbutton.Name = "plusbutton";
			this.plusbutton.Click += new System.EventHandler(this.plusbutton_Click);
			// 
			// minusbutton
			// 
			resources.ApplyResources(this.minusbutton, "minusbutton");
			this.minusbutton.ForeColor = System.Drawing.Color.Red;
			this.minusbutton.Name = "minusbutton";
			this.minusbutton.Click += new System.EventHandler(this.minusbutton_Click);
			// 
			// equalbutton
			// 
			resources.ApplyResources(this.equalbutton, "equalbutton");
			this.equalbutton.ForeColor = System.Drawing.Color.Red;
			this.equalbutton.Name = "equalbutton";
			this.equalbutton.Click += new System.EventHandler(this.equalbutton_Click);
			// 
			// enterbutton
			// 
			resources.ApplyResources(this.enterbutton, "enterbutton");
			this.enterbutton.ForeColor = System.Drawing.Color.Green;
			this.enterbutton.Name = "enterbutton";
			this.enterbutton.Click += new System.EventHandler(this.enterbutton_Click);
			// 
			// hoursec
			// 
			resources.ApplyResources(this.hoursec, "hoursec");
			this.hoursec.Name = "hoursec";
			this.hoursec.TextChanged += new System.EventHandler(this.hoursec_TextChanged);
			this.hoursec.Enter += new System.EventHandler(this.hoursec_Enter);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// minutesec
			// 
			resources.ApplyResources(this.minutesec, "minutesec");
			this.minutesec.Name = "minutesec";
			this.minutesec.TextChanged += new System.EventHandler(this.minutesec_TextChanged);
			this.minutesec.Enter += new System.EventHandler(this.minutesec_Enter);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// secsec
			// 
			resources.ApplyResources(this.secsec, "secsec");
			this.secsec.Name = "secsec";
			this.secsec.TextChanged += new System.EventHandler(this.secsec_TextChanged);
			this.secsec.Enter += new System.EventHandler(this.secsec_Enter);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// framesec
			// 
			resources.ApplyResources(this.framesec, "framesec");
			this.framesec.Name = "framesec";
			this.framesec.TextChanged += new System.EventHandler(this.framesec_TextChanged);
			this.framesec.Enter += new System.EventHandler(this.framesec_Enter);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// ResetButton
			// 
			resources.ApplyResources(this.ResetButton, "ResetButton");
			this.ResetButton.ForeColor = System.Drawing.Color.Red;
			this.ResetButton.Name = "ResetButton";
			this.ResetButton.Click += new System.EventHandler(this.ResetButton_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.fpsmode30,
            this.fpsmode24});
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// fpsmode30
			// 
			this.fpsmode30.Checked = true;
			resources.ApplyResources(this.fpsmode30, "fpsmode30");
			this.fpsmode30.Name = "fpsmode30";
			this.fpsmode30.TabStop = true;
			this.fpsmode30.CheckedChanged += new System.EventHandler(this.fpsmode30_CheckedChanged);
			// 
			// fpsmode24
			// 
			resources.ApplyResources(this.fpsmode24, "fpsmode24");
			this.fpsmode24.Name = "fpsmode24";
			this.fpsmode24.CheckedChanged += new System.EventHandler(this.fpsmode24_CheckedChanged);
			// 
			// CEButton
			// 
			resources.ApplyResources(this.CEButton, "CEButton");
			this.CEButton.ForeColor = System.Drawing.Color.Red;
			this.CEButton.Name = "CEButton";
			this.CEButton.Click += new System.EventHandler(this.CEButton_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem3});
			resources.ApplyResources(this.mainMenu1, "mainMenu1");
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.CEButton,
            this.groupBox1,
            this.ResetButton,
            this.label4,
            this.framesec,
            this.label3,
            this.secsec,
            this.label2,
            this.minutesec,
            this.label1,
            this.hoursec,
            this.enterbutton,
            this.equalbutton,
            this.minusbutton,
            this.plusbutton,
            this.input0,
            this.input3,
            this.input2,
            this.input1,
            this.input6,
            this.input5,
            this.input4,
            this.input9,
            this.input8,
            this.input7});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The form is built, with the language and registration steps, before the message loop
			// starts.
			Application.Run(new MainForm());
		}
		
		/// <summary>
		/// Passes the four boxes through a fresh Timing at currentfps so that their parts are
		/// written back in normalized form. The local operand hides the field, so prevtemp and prev
		/// are untouched. Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and
		/// any such failure clears everything through ResetAll, the pending operation included.
		/// </summary>
		private void Normalize()
		{
			try
			{
				Timing operand = new Timing(currentfps);
				operand.Frame = Convert.ToInt32(framesec.Text);
				operand.Second = Convert.ToInt32(secsec.Text);
				operand.Minute = Convert.ToInt32(minutesec.Text);
				operand.Hour = Convert.ToInt32(hoursec.Text);
				operand.Normalize();
				framesec.Text = operand.Frame.ToString();
				secsec.Text = operand.Second.ToString();
				minutesec.Text = operand.Minute.ToString();
				hoursec.Text = operand.Hour.ToString();
			}
			catch
			{
				this.ResetAll();
				if(culturemode == "ja-JP")
					MessageBox.Show("入力された情報に問題があります。", "エラー");
				else
					MessageBox.Show("Invalid entry, please try again", "Invalid Entry");
			}
		}

		/// <summary>
		/// Like CEButton_Click it zeroes the boxes, but it also clears operand and drops the
		/// pending operation, so the next plus or minus starts a new total. Setting the texts moves
		/// target through TextChanged, which is why target is set again afterwards.
		/// </summary>
		private void ResetButton_Click(object sender, System.EventArgs e)
		{
			//Reset
			hoursec.Text = "0";
			minutesec.Text = "0";
			secsec.Text = "0";
			framesec.Text = "0";
			target = hoursec;
			target.Select();
			operand.Reset();
			prev = prevop.NONE;
		}

		/// <summary>
		/// Enter steps the focus from hour to minute to second to frame; from the frame box it
		/// normalizes the entry and goes back to hours.
		/// </summary>
		private void enterbutton_Click(object sender, System.EventArgs e)
		{
			//Enter
			if (target == hoursec)
			{
				target = minutesec;
				target.Select();
				return;
			}
			if (target == minutesec)
			{
				target = secsec;
				target.Select();
				return;
			}
			if (target == secsec)
			{
				target = framesec;
				target.Select();
				return;
			}
			// Normalize may call ResetAll, which already moves target to hoursec; target ends at
			// hoursec either way.
			this.Normalize();
			target = hoursec;
			target.Select();
			return;
		}

		/// <summary>
		/// GATSystem.IsExist throwing is reported as a framework problem and Application.Exit is
		/// requested; execution still continues to the setup lines below in both cases.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				GATSystem.IsExist();
			}
			catch
			{
				if(culturemode == "ja-JP")
					MessageBox.Show("GAT Frameworkに何らかの問題があります。", "エラー");
				else
					MessageBox.Show("GAT Framework may have some problem.", "Error");
				Application.Exit();
			}
			target = hoursec;
			target.Select();
			currentfps = 30;
			// operand is created here without a frame rate; the radio handlers replace it with one
			// built from currentfps.
			operand = new Timing();
			prev = prevop.NONE;
			operand.Reset();
			// ResetAll calls operand.Reset, so it must come after operand is assigned above.
			this.ResetAll();
		}

		/// <summary>
		/// Each digit button replaces a lone "0" or selected text and otherwise appends: "0" then 7
		/// gives "7", and "12" then 7 gives "127".
		/// </summary>
		private void input7_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "7";
		}

		private void input8_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "8";
		}

		private void input9_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "9";
		}

		private void input4_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "4";
		}

		private void input5_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "5";
		}

		private void input6_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "6";
		}

		private void input1_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "1";
		}

		private void input2_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "2";
		}

		private void input3_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "";
			target.Text += "3";
		}

		/// <summary>
		/// Zero keeps a lone "0" as "0" instead of making "00", and turns a selection into "0"; "5"
		/// then 0 gives "50".
		/// </summary>
		private void input0_Click(object sender, System.EventArgs e)
		{
			if (target.Text == "0" || target.SelectionLength != 0)
				target.Text = "0";
			else
				target.Text += "0";
		}

		/// <summary>
		/// Plus first applies any pending operation to prevtemp, shows the new total in the boxes,
		/// then makes plus the pending operation.
		/// </summary>
		private void plusbutton_Click(object sender, System.EventArgs e)
		{
			//Plus
			try
			{

				// The first plus after NONE seeds the total with the shown value; later presses
				// apply the pending plus or minus to it.
				if (prev == prevop.NONE)
				{
					operand.Frame = Convert.ToInt32(this.framesec.Text);
					operand.Second = Convert.ToInt32(this.secsec.Text);
					operand.Minute = Convert.ToInt32(this.minutesec.Text);
					operand.Hour = Convert.ToInt32(this.hoursec.Text);
					prevtemp = operand.GetFrames();
				}
				else
				{
					operand.Frame = Convert.ToInt32(this.framesec.Text);
					operand.Second = Convert.ToInt32(this.secsec.Text);
					operand.Minute = Convert.ToInt32(this.minutesec.Text);
					operand.Hour = Convert.ToInt32(this.hoursec.Text);
					if (prev == prevop.MINUS)
						prevtemp -= operand.GetFrames();
					else
						prevtemp += operand.GetFrames();
				}
				// As in minusbutton_Click, a pending minus that would go below zero is undone and
				// stays pending.
				if (prevtemp < 0)
				{
					if(culturemode == "ja-JP")
						MessageBox.Show("現バージョンでは負の時間系列をサポートしません。", "エラー");
					else
						MessageBox.Show("Current version does not support negative time", "Notice");
					// The entry's frames are added back, undoing the subtraction, and the old
					// total is shown again. For a total of 10 and an entry that GetFrames counts
					// as 15, 10 - 15 = -5 becomes 10 again.
					prevtemp += operand.GetFrames();
					operand.Reset();
					operand.Frame = prevtemp;
					operand.Normalize();
					framesec.Text = operand.Frame.ToString();
					secsec.Text = operand.Second.ToString();
					minutesec.Text = operand.Minute.ToString();
					hoursec.Text = operand.Hour.ToString();
					return;
				}
				// The total is turned back into its parts by loading all of it into Frame and
				// normalizing.
				operand.Reset();
				operand.Frame = prevtemp;
				operand.Normalize();
				framesec.Text = operand.Frame.ToString();
				secsec.Text = operand.Second.ToString();
				minutesec.Text = operand.Minute.ToString();
				hoursec.Text = operand.Hour.ToString();
				target = hoursec;
				target.Select();
				prev = prevop.PLUS;
			}
			catch
			{
				this.ResetAll();
				if(culturemode == "ja-JP")
					MessageBox.Show("入力された情報に問題があります。", "エラー");
				else
					MessageBox.Show("Invalid entry, please try again", "Error");
			}
		}

		/// <summary>
		/// Switching the frame rate replaces operand with a new Timing; prevtemp, prev and the
		/// boxes stay as they are.
		/// </summary>
		private void fpsmode24_CheckedChanged(object sender, System.EventArgs e)
		{
			currentfps = 24;
			operand = new Timing(currentfps);
		}

		private void fpsmode30_CheckedChanged(object sender, System.EventArgs e)
		{
			currentfps = 30;
			operand = new Timing(currentfps);
		}

		/// <summary>
		/// Any change to a box's text, whether typed or set by code, makes that box the target, so
		/// writes from the calculation paths also move target.
		/// </summary>
		private void hoursec_TextChanged(object sender, System.EventArgs e)
		{
			target = hoursec;
		}

		private void minutesec_TextChanged(object sender, System.EventArgs e)
		{
			target = minutesec;
		}

		private void secsec_TextChanged(object sender, System.EventArgs e)
		{
			target = secsec;
		}

		private void framesec_TextChanged(object sender, System.EventArgs e)
		{
			target = framesec;
		}

		/// <summary>
		/// Equals applies the pending operation to the entry, shows the result and clears prev, so
		/// the next plus or minus starts a new total; with nothing pending it only normalizes the
		/// boxes.
		/// </summary>
		private void equalbutton_Click(object sender, System.EventArgs e)
		{
			//Equal
			if (!(prev == prevop.NONE))
			{
				if (prev == prevop.PLUS)
				{
					try
					{
						operand.Frame = Convert.ToInt32(this.framesec.Text);
						operand.Second = Convert.ToInt32(this.secsec.Text);
						operand.Minute = Convert.ToInt32(this.minutesec.Text);
						operand.Hour = Convert.ToInt32(this.hoursec.Text);
						prevtemp += operand.GetFrames();
						operand.Reset();
						operand.Frame = prevtemp;
						operand.Normalize();
						framesec.Text = operand.Frame.ToString();
						secsec.Text = operand.Second.ToString();
						minutesec.Text = operand.Minute.ToString();
						hoursec.Text = operand.Hour.ToString();
					}
					catch
					{
						this.ResetAll();
						if(culturemode == "ja-JP")
							MessageBox.Show("入力された情報に問題があります。", "エラー");
						else
							MessageBox.Show("Invalid entry, please try again", "Error");
					}
				}
				else if (prev == prevop.MINUS)
				{
					try
					{
						operand.Frame = Convert.ToInt32(this.framesec.Text);
						operand.Second = Convert.ToInt32(this.secsec.Text);
						operand.Minute = Convert.ToInt32(this.minutesec.Text);
						operand.Hour = Convert.ToInt32(this.hoursec.Text);
						prevtemp -= operand.GetFrames();
						// This is the same undo as in the plus and minus handlers; the early
						// return skips the prev reset below, so minus stays pending.
						if (prevtemp < 0)
						{
							if(culturemode == "ja-JP")
								MessageBox.Show("現バージョンでは負の時間系列をサポートしません。", "エラー");
							else
								MessageBox.Show("Current version does not support negative time", "Notice");
							prevtemp += operand.GetFrames();
							operand.Reset();
							operand.Frame = prevtemp;
							operand.Normalize();
							framesec.Text = operand.Frame.ToString();
							secsec.Text = operand.Second.ToString();
							minutesec.Text = operand.Minute.ToString();
							hoursec.Text = operand.Hour.ToString();
							return;
						}
						operand.Reset();
						operand.Frame = prevtemp;
						operand.Normalize();
						framesec.Text = operand.Frame.ToString();
						secsec.Text = operand.Second.ToString();
						minutesec.Text = operand.Minute.ToString();
						hoursec.Text = operand.Hour.ToString();
					}
					catch
					{
						this.ResetAll();
						if(culturemode == "ja-JP")
							MessageBox.Show("入力された情報に問題があります。", "エラー");
						else
							MessageBox.Show("Invalid entry, please try again", "Error");
					}
				}
			}
			operand.Normalize();
			// This reads the boxes again, so the result just written is what ends up normalized;
			// after a catch it only rewrites the zeroed boxes.
			this.Normalize();
			prev = prevop.NONE;
		}

		/// <summary>
		/// Works like plusbutton_Click, but leaves MINUS pending.
		/// </summary>
		private void minusbutton_Click(object sender, System.EventArgs e)
		{
			//Minus
			try
			{

				if (prev == prevop.NONE)
				{
					operand.Frame = Convert.ToInt32(this.framesec.Text);
					operand.Second = Convert.ToInt32(this.secsec.Text);
					operand.Minute = Convert.ToInt32(this.minutesec.Text);
					operand.Hour = Convert.ToInt32(this.hoursec.Text);
					prevtemp = operand.GetFrames();
				}
				else
				{
					operand.Frame = Convert.ToInt32(this.framesec.Text);
					operand.Second = Convert.ToInt32(this.secsec.Text);
					operand.Minute = Convert.ToInt32(this.minutesec.Text);
					operand.Hour = Convert.ToInt32(this.hoursec.Text);
					// The pending operation is applied before this minus takes its place.
					if (prev == prevop.PLUS)
						prevtemp += operand.GetFrames();
					else
						prevtemp -= operand.GetFrames();
				}
				if (prevtemp < 0)
				{
					if(culturemode == "ja-JP")
						MessageBox.Show("現バージョンでは負の時間系列をサポートしません。", "エラー");
					else
						MessageBox.Show("Current version does not support negative time", "Notice");
					// The entry's frames are added back, the total is shown and prev is kept, so
					// another value can be entered for the same pending operation.
					prevtemp += operand.GetFrames();
					operand.Reset();
					operand.Frame = prevtemp;
					operand.Normalize();
					framesec.Text = operand.Frame.ToString();
					secsec.Text = operand.Second.ToString();
					minutesec.Text = operand.Minute.ToString();
					hoursec.Text = operand.Hour.ToString();
					return;
				}
				operand.Reset();
				operand.Frame = prevtemp;
				operand.Normalize();
				framesec.Text = operand.Frame.ToString();
				secsec.Text = operand.Second.ToString();
				minutesec.Text = operand.Minute.ToString();
				hoursec.Text = operand.Hour.ToString();
				target = hoursec;
				target.Select();
				prev = prevop.MINUS;
			}
			catch
			{
				this.ResetAll();
				if(culturemode == "ja-JP")
					MessageBox.Show("入力された情報に問題があります。", "エラー");
				else
					MessageBox.Show("Invalid entry, please try again", "Error");
			}
		}

		/// <summary>
		/// Clears the entry only: the boxes are zeroed, but prevtemp and prev remain, so a pending
		/// plus or minus applies to the next value typed.
		/// </summary>
		private void CEButton_Click(object sender, System.EventArgs e)
		{
			//Clear
			hoursec.Text = "0";
			minutesec.Text = "0";
			secsec.Text = "0";
			framesec.Text = "0";
			target = hoursec;
			target.Select();
		}

		/// <summary>
		/// Giving a box the focus, by click or Tab, makes it the one the digit buttons edit.
		/// </summary>
		private void secsec_Enter(object sender, System.EventArgs e)
		{
			target = secsec;
			target.Select();
		}

		private void minutesec_Enter(object sender, System.EventArgs e)
		{
			target = minutesec;
			target.Select();
		}

		private void hoursec_Enter(object sender, System.EventArgs e)
		{
			target = hoursec;
			target.Select();
		}

		private void framesec_Enter(object sender, System.EventArgs e)
		{
			target = framesec;
			target.Select();
		}

		/// <summary>
		/// Shows the about dialog modally.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			AboutBox dlg = new AboutBox();
			dlg.ShowDialog();
		}

		/// <summary>
		/// Ends the application from the menu.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		
		/// <summary>
		/// Does the same steps as ResetButton_Click and is used after failed input; operand must
		/// already exist, as MainForm_Load ensures before its own call.
		/// </summary>
		private void ResetAll()
		{
			//Reset all
			hoursec.Text = "0";
			minutesec.Text = "0";
			secsec.Text = "0";
			framesec.Text = "0";
			target = hoursec;
			target.Select();
			operand.Reset();
			prev = prevop.NONE;
		}
	}
}
