/*
 * Unit tests for the GAT Framework's Timing arithmetic and its licence check; Make builds a Timing
 * at a given frame rate, and Show renders it as h:m:s:f for string comparison.
 */
using System;
using System.IO;
using MiviNo.GreatAnimeTools.GATFramework;
using Xunit;

namespace MiviNo.GreatAnimeTools.AnimeCalc.Tests
{
	public class FrameworkTests
	{
		private static Timing Make(int fps, int h, int m, int s, int f)
		{
			Timing t = new Timing(fps);
			t.Hour = h;
			t.Minute = m;
			t.Second = s;
			t.Frame = f;
			return t;
		}

		private static string Show(Timing t)
		{
			return t.Hour + ":" + t.Minute + ":" + t.Second + ":" + t.Frame;
		}

		[Fact]
		public void LicenceCheckFailsWithoutLicenceFiles()
		{
			// A fresh empty folder becomes the working directory, so the check runs where no files
			// exist.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
			Assert.False(GATSystem.AnimeToolsStrap());
		}

		[Fact]
		public void AddCarriesFramesSecondsAndMinutes()
		{
			// At 24 fps, 20 + 10 frames give 1 s 6 f, which pushes 59 s into a minute and 59 min
			// into an hour.
			Assert.Equal("1:0:0:6", Show(Make(24, 0, 59, 59, 20).Add(Make(24, 0, 0, 0, 10))));
		}

		[Fact]
		public void SubBorrowsAcrossEveryField()
		{
			Assert.Equal("0:59:59:29", Show(Make(30, 1, 0, 0, 0).Sub(Make(30, 0, 0, 0, 1))));
		}

		[Fact]
		public void GetFramesCountsAtTheTimingsRateAndResetClears()
		{
			Timing t = Make(24, 1, 1, 1, 1);
			// 3600·24 + 60·24 + 24 + 1 = 87865 frames.
			Assert.Equal(3600 * 24 + 60 * 24 + 24 + 1, t.GetFrames());
			t.Reset();
			Assert.Equal(0, t.GetFrames());
		}

		[Fact]
		public void OnlyTwentyFourOrThirtyFramesASecond()
		{
			Assert.Throws<ApplicationException>(() => new Timing(25));
		}
	}
}
