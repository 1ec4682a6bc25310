using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.Override;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Draws the speed of each sample it is shown as a line, newest on the right, 2 pixels apart
    /// and scaled to the fastest sample kept.
    /// </summary>
    public class SpeedGraphControl : BaseControl
    {
        /// <summary>
        /// While set, ShowProgress takes no samples.
        /// </summary>
        public bool IsLocked = false;

        private List<int> speeds = new List<int>();

        public SpeedGraphControl()
        {
            DoubleBuffered = true;
        }

        public override void Init()
        {
            base.Init();
            speeds.Clear();
            Invalidate();
        }

        public override void ShowProgress(DispatcherProgressInfo progressInfo)
        {
            base.ShowProgress(progressInfo);
            if (IsLocked)
                return;

            speeds.Add(((WebScraperDispatcherStatusInfo)progressInfo).SpeedSample.GetSpeedInBytesByPeriod());
            if (speeds.Count > Width / 2 + 1)
                speeds.RemoveAt(0);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (speeds.Count < 2)
                return;

            int max = Math.Max(1, speeds.Max());
            PointF[] points = new PointF[speeds.Count];
            for (int i = 0; i < speeds.Count; i++)
            {
                points[i] = new PointF(Width - 1 - (speeds.Count - 1 - i) * 2, Height - 1 - (float)speeds[i] * (Height - 2) / max);
            }
            e.Graphics.DrawLines(Pens.Lime, points);
        }
    }
}
