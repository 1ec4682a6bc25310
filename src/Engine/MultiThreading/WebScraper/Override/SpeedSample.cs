/*
 * Holds two measurement points, each a time and a downloaded byte count, and turns them into an
 * average speed in bytes per second.
 */
using System;

namespace Engine.MultiThreading.WebScraper.Override
{
	public class SpeedSample
	{
		public bool IsSampled = false;
		public DateTime BeginSampleTime = new DateTime(0);
		public DateTime EndSampleTime = new DateTime(0);
		public long BeginDownloadedSize = 0;
		public long EndDownloadedSize = 0;

		public SpeedSample()
		{
			Init();
		}

		public void Init()
		{
			IsSampled = false;
			BeginSampleTime = new DateTime(0);
			EndSampleTime = new DateTime(0);
			BeginDownloadedSize = 0;
			EndDownloadedSize = 0;
		}

		public int GetSpeedInBytesByPeriod()
		{
			long ticks = EndSampleTime.Ticks - BeginSampleTime.Ticks;
			long downloadedSize = (EndDownloadedSize - BeginDownloadedSize);
			// Both times start at tick 0 after Init, so an unfilled sample returns 0 instead of
			// dividing by zero.
			if (ticks == 0)
			{
				return 0;
			}

			// A tick is 100 ns, 1E7 per second; e.g. 500000 bytes over 20000000 ticks (2 s) gives
			// 250000 bytes per second.
			return (int)(downloadedSize / (ticks / 1E7));
		}
	}
}
