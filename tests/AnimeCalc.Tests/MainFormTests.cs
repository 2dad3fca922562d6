/*
 * Exercises the real MainForm end to end: Start builds it, Type fills the hour, minute, second and
 * frame fields, Press clicks buttons, and Shown reads the fields back. Tests assert on the exact
 * sequence of dialog captions. The assembly-wide attribute runs every test serially, since each
 * one changes the process's current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiviNo.GreatAnimeTools.AnimeCalc.Tests
{
	/// <summary>
	/// Drives the program's own MainForm through its controls, in a fresh working folder per test.
	/// Dialogs are answered by a timer that keeps their captions.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// Captions in the order the dialogs were closed; tests compare the whole list, so any
		/// extra dialog fails them.
		/// </summary>
		private readonly List<string> captions = new List<string>();
		private readonly List<string> dialogtexts = new List<string>();
		private MainForm form;

		public MainFormTests()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}

		private void Answer(Action act)
		{
			// A Windows Forms timer ticks only while this thread pumps messages, as in the modal
			// loop of a dialog opened by act, so it can close that dialog and let act return.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is MainForm)
						continue;
					captions.Add(f.Text);
					foreach (Control c in f.Controls)
						dialogtexts.Add(c.Text);
					f.Close();
					return;
				}
			};
			timer.Start();
			act();
			timer.Stop();
			timer.Dispose();
		}

		private void Start()
		{
			// Building and showing the form raises the unregistered notice, so both steps run
			// under Answer.
			this.Answer(() => { form = new MainForm(); form.Show(); });
		}

		private Control Find(string name)
		{
			// Searches nested controls and takes the first match; an unknown name throws on the
			// empty array.
			return form.Controls.Find(name, true)[0];
		}

		private void Press(params string[] names)
		{
			foreach (string name in names)
				this.Answer(((Button)this.Find(name)).PerformClick);
		}

		private void Type(string timing)
		{
			string[] parts = timing.Split(':');
			this.Find("hoursec").Text = parts[0];
			this.Find("minutesec").Text = parts[1];
			this.Find("secsec").Text = parts[2];
			this.Find("framesec").Text = parts[3];
		}

		private string Shown()
		{
			return this.Find("hoursec").Text + ":" + this.Find("minutesec").Text + ":" + this.Find("secsec").Text + ":" + this.Find("framesec").Text;
		}

		[Fact]
		public void StartWarnsUnregisteredThenShowsZeroAt30Fps()
		{
			this.Start();
			Assert.Equal(new[] { "Unregistered" }, captions);
			Assert.Equal("0:0:0:0", this.Shown());
			Assert.True(((RadioButton)this.Find("fpsmode30")).Checked);
			Assert.True(File.Exists("language.cfg"));
		}

		[Fact]
		public void LanguageFileSelectsJapaneseOrFallsBackToEnglish()
		{
			File.WriteAllText("language.cfg", "ja-JP");
			this.Start();
			Assert.Equal(new[] { "未登録" }, captions);
			Assert.Equal("時", this.Find("label1").Text);
			form.Dispose();

			captions.Clear();
			File.WriteAllText("language.cfg", "xx-XX");
			this.Start();
			// An unknown culture raises an error dialog before the notice, and the file is
			// rewritten to en-US.
			Assert.Equal(new[] { "Error", "Unregistered" }, captions);
			Assert.Equal("en-US", File.ReadAllText("language.cfg"));
			Assert.Equal("Hours", this.Find("label1").Text);
		}

		[Fact]
		public void KeypadReplacesALoneZero()
		{
			this.Start();
			// The first 1 replaces the lone 0 instead of making 01; after Enter, a 0 typed into
			// minutes stays 0.
			this.Press("input1", "input2", "enterbutton", "input0");
			Assert.Equal("12:0:0:0", this.Shown());
		}

		[Fact]
		public void EnterStepsThroughTheFieldsThenCarries()
		{
			this.Start();
			// The two Enters after 30 move past seconds to frames; the next Enter carries 45
			// frames at 30 fps into 1 s 15 f.
			this.Press("input1", "enterbutton", "input3", "input0", "enterbutton", "enterbutton", "input4", "input5");
			Assert.Equal("1:30:0:45", this.Shown());
			this.Press("enterbutton");
			Assert.Equal("1:30:1:15", this.Shown());
			this.Press("input2");
			Assert.Matches("^1?2:30:1:15$", this.Shown());
		}

		[Fact]
		public void InvalidEntryResetsTheFields()
		{
			this.Start();
			this.Type("0:0:1:");
			this.Press("enterbutton");
			this.Type("1:x:0:0");
			this.Press("plusbutton");
			Assert.Equal(new[] { "Unregistered", "Invalid Entry", "Error" }, captions);
			Assert.Equal("0:0:0:0", this.Shown());
		}

		[Fact]
		public void AddAndSubtractCarryAt30Fps()
		{
			this.Start();
			this.Type("0:0:1:20");
			this.Press("plusbutton");
			this.Type("0:0:0:15");
			this.Press("equalbutton");
			// 1 s 20 f + 15 f = 35 f, which at 30 fps is 2 s 5 f.
			Assert.Equal("0:0:2:5", this.Shown());

			this.Type("0:1:0:0");
			this.Press("minusbutton");
			this.Type("0:0:0:1");
			this.Press("equalbutton");
			Assert.Equal("0:0:59:29", this.Shown());

			this.Type("0:0:0:10");
			this.Press("plusbutton");
			this.Type("0:0:0:5");
			// Pressing minus first applies the pending plus, 10 + 5 = 15; pressing plus then
			// applies 15 − 3.
			this.Press("minusbutton");
			Assert.Equal("0:0:0:15", this.Shown());
			this.Type("0:0:0:3");
			this.Press("plusbutton");
			Assert.Equal("0:0:0:12", this.Shown());
		}

		[Fact]
		public void NegativeResultIsRefusedByMinusPlusAndEqual()
		{
			this.Start();
			this.Type("0:0:0:10");
			this.Press("minusbutton");
			this.Type("0:0:0:15");
			this.Press("minusbutton");
			// 10 − 15 would go negative, so a Notice appears and the display keeps 10, whichever
			// operator button completes it.
			Assert.Equal("0:0:0:10", this.Shown());
			this.Type("0:0:0:15");
			this.Press("equalbutton");
			Assert.Equal("0:0:0:10", this.Shown());
			this.Type("0:0:0:15");
			this.Press("plusbutton");
			Assert.Equal("0:0:0:10", this.Shown());
			Assert.Equal(new[] { "Unregistered", "Notice", "Notice", "Notice" }, captions);
		}

		[Fact]
		public void ClearEntryKeepsThePendingPlusAndResetDropsIt()
		{
			this.Start();
			this.Type("0:0:1:0");
			this.Press("plusbutton");
			this.Type("0:0:0:5");
			this.Press("CEButton");
			Assert.Equal("0:0:0:0", this.Shown());
			this.Type("0:0:0:10");
			this.Press("equalbutton");
			// CE dropped the 5 but kept the pending plus: 1 s 0 f + 10 f.
			Assert.Equal("0:0:1:10", this.Shown());

			this.Press("plusbutton", "ResetButton");
			Assert.Equal("0:0:0:0", this.Shown());
			this.Type("0:0:0:10");
			this.Press("equalbutton");
			Assert.Equal("0:0:0:10", this.Shown());
		}

		[Fact]
		public void At24FpsEveryOperationCounts24FramesASecond()
		{
			this.Start();
			((RadioButton)this.Find("fpsmode24")).PerformClick();
			this.Type("0:0:0:20");
			this.Press("plusbutton");
			this.Type("0:0:0:10");
			this.Press("equalbutton");
			// At 24 fps, 20 + 10 = 30 f = 1 s 6 f, and 1 s − 1 f = 23 f.
			Assert.Equal("0:0:1:6", this.Shown());

			this.Type("0:0:1:0");
			this.Press("minusbutton");
			this.Type("0:0:0:1");
			this.Press("equalbutton");
			Assert.Equal("0:0:0:23", this.Shown());

			this.Type("0:0:0:30");
			this.Press("enterbutton");
			Assert.Equal("0:0:1:6", this.Shown());
		}

		[Fact]
		public void AboutShowsNameAndFrameworkVersion()
		{
			this.Start();
			this.Answer(form.Menu.MenuItems[1].MenuItems[0].PerformClick);
			Assert.Equal(new[] { "Unregistered", "About" }, captions);
			Assert.Contains("AnimeCalc", dialogtexts);
			// Contains compares whole strings, so the version label must read exactly this, which
			// needs GATSystem.GetVersion() to give 1 in English mode.
			Assert.Contains("GAT Framework version 1", dialogtexts);
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			this.Start();
			// This runs outside Answer, since no dialog is expected.
			form.Menu.MenuItems[0].MenuItems[0].PerformClick();
			Assert.False(form.Visible);
		}
	}
}
