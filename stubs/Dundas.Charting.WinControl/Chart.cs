// Stand-in for the Dundas WinForms chart (Dundas.Charting.WinControl); SaveAsImage writes PNG for every format, as this machine's GDI+ cannot record EMF.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
	public enum ChartValueTypes { Auto, Double, Single, Int, Long, UInt, ULong, String, DateTime, Date, Time }

	public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf }

	public enum ChartElementType { Nothing, DataPoint }

	public delegate void ViewEventHandler(object sender, ViewEventArgs e);

	public class DataPointAttributes
	{
		public Color Color { get; set; }
		public Color BorderColor { get; set; }
		public string Label { get; set; } = "";
	}

	public class DataPoint : DataPointAttributes
	{
		public DataPoint() : this(0.0, new double[1]) { }
		public DataPoint(double xValue, double[] yValues) { XValue = xValue; YValues = yValues; }
		public double XValue { get; set; }
		public double[] YValues { get; set; }
		public bool Empty { get; set; }
	}

	public class DataPointCollection : Collection<DataPoint> { }

	public class Series : DataPointAttributes
	{
		public Series(string name) { Name = name; Color = Color.SteelBlue; }
		public string Name { get; set; }
		public DataPointCollection Points { get; } = new DataPointCollection();
		public string ChartType { get; set; } = "Point";
		public ChartValueTypes XValueType { get; set; }
		public ChartValueTypes YValueType { get; set; }
	}

	public class AxisScale
	{
		public double Minimum { get; set; } = double.NaN;
		public double Maximum { get; set; } = double.NaN;
		public bool StartFromZero { get; set; }
		public bool Logarithmic { get; set; }
		public double LogarithmBase { get; set; } = 10.0;
	}

	public class AxisDataView
	{
		public bool Zoomable { get; set; }
		public double Position { get; set; } = double.NaN;
		public double Size { get; set; } = double.NaN;
		public void ZoomReset() { Position = Size = double.NaN; }
	}

	public class Axis : AxisScale
	{
		/// <summary>
		/// Interval and IntervalOffset are stored but never read here. This stub draws no tick
		/// marks or grid, only the two range ends as text.
		/// </summary>
		public double Interval { get; set; }
		public double IntervalOffset { get; set; }
		public string Title { get; set; } = "";
		public AxisDataView View { get; } = new AxisDataView();

		internal double[] Range(double[] values)
		{
			if (!double.IsNaN(View.Size)) return new[] { View.Position, View.Position + View.Size };
			double[] shown = Logarithmic ? values.Where(v => v > 0).Select(Exponent).ToArray() : values;
			double low = shown.Length > 0 ? shown.Min() : 0.0, high = shown.Length > 0 ? shown.Max() : 1.0, pad = (high - low) * 0.05;
			double min = !double.IsNaN(Minimum) ? Exponent(Minimum) : StartFromZero && !Logarithmic && low >= 0.0 ? 0.0 : low - pad;
			double max = !double.IsNaN(Maximum) ? Exponent(Maximum) : high + pad;
			return new[] { min, max > min ? max : min + 1.0 };
		}

		internal double Exponent(double v) => Logarithmic ? Math.Log(v, LogarithmBase) : v;
	}

	public class Cursor
	{
		public bool UserSelection { get; set; }
		public double SelectionStart { get; set; } = double.NaN;
		public double SelectionEnd { get; set; } = double.NaN;
	}

	public class ChartArea
	{
		public Axis AxisX { get; } = new Axis();
		public Axis AxisY { get; } = new Axis();
		public Cursor CursorX { get; } = new Cursor();
		public Cursor CursorY { get; } = new Cursor();
		/// <summary>
		/// An empty body, where the Dundas chart area recalculates its scales. Here Draw, HitTest
		/// and OnMouseUp derive the axis ranges afresh on each call instead.
		/// </summary>
		public void ReCalc() { }
	}

	public class ViewEventArgs : EventArgs
	{
		public ViewEventArgs(Axis axis, double newPosition, double newSize) { Axis = axis; NewPosition = newPosition; NewSize = newSize; }
		public Axis Axis { get; }
		public double NewPosition { get; set; }
		public double NewSize { get; set; }
	}

	public class HitTestResult
	{
		public ChartElementType ChartElementType { get; set; }
		public Series Series { get; set; }
		public int PointIndex { get; set; } = -1;
	}

	public class PrintingManager
	{
		private readonly Chart chart;
		public PrintingManager(Chart chart)
		{
			this.chart = chart;
			PrintDocument.PrintPage += (s, e) => PrintPaint(e.Graphics, e.MarginBounds);
		}
		public PrintDocument PrintDocument { get; } = new PrintDocument();
		public void PrintPaint(Graphics graphics, Rectangle position) { chart.Draw(graphics, position); }
		public void PageSetup() { using (PageSetupDialog dialog = new PageSetupDialog { Document = PrintDocument }) dialog.ShowDialog(chart); }
		public void PrintPreview() { using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = PrintDocument }) dialog.ShowDialog(chart); }
		public void Print(bool showPrintDialog)
		{
			using (PrintDialog dialog = new PrintDialog { Document = PrintDocument })
				if (!showPrintDialog || dialog.ShowDialog(chart) == DialogResult.OK) PrintDocument.Print();
		}
	}

	public class Chart : Control
	{
		private Point? dragStart;

		public Chart() { Printing = new PrintingManager(this); DoubleBuffered = true; BackColor = Color.White; }
		public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
		public Collection<Series> Series { get; } = new Collection<Series>();
		public PrintingManager Printing { get; }
		public event ViewEventHandler AxisViewChanging;
		public event ViewEventHandler AxisViewChanged;

		private Rectangle PlotArea(Rectangle r) => Rectangle.FromLTRB(r.Left + 50, r.Top + 10, Math.Max(r.Left + 51, r.Right - 10), Math.Max(r.Top + 11, r.Bottom - 40));

		private double[][] Ranges()
		{
			DataPoint[] points = Series.SelectMany(s => s.Points).Where(p => !p.Empty).ToArray();
			ChartArea area = ChartAreas[0];
			return new[] { area.AxisX.Range(points.Select(p => p.XValue).ToArray()), area.AxisY.Range(points.Select(p => p.YValues[0]).ToArray()) };
		}

		/// <summary>
		/// Only "Column" gets bars here. Every other ChartType, lines included, is drawn as a
		/// 9-pixel square marker, unlike Dundas, which draws each type its own way. Every series is
		/// placed in ChartAreas[0].
		/// </summary>
		private Rectangle Shape(Rectangle plot, double[][] ranges, Series series, DataPoint point)
		{
			ChartArea area = ChartAreas[0];
			double px = plot.Left + (area.AxisX.Exponent(point.XValue) - ranges[0][0]) / (ranges[0][1] - ranges[0][0]) * plot.Width;
			Func<double, double> py = v => plot.Bottom - (area.AxisY.Exponent(v) - ranges[1][0]) / (ranges[1][1] - ranges[1][0]) * plot.Height;
			if (series.ChartType != "Column") return new Rectangle((int)px - 4, (int)py(point.YValues[0]) - 4, 9, 9);
			int half = Math.Max(1, (int)(plot.Width * 0.4 / Math.Max(1, series.Points.Count)));
			double top = py(point.YValues[0]), bottom = area.AxisY.Logarithmic ? plot.Bottom : Math.Min(plot.Bottom, py(Math.Max(0.0, ranges[1][0])));
			return Rectangle.FromLTRB((int)px - half, (int)Math.Min(top, bottom), (int)px + half, (int)Math.Max(top, bottom) + 1);
		}

		internal void Draw(Graphics g, Rectangle bounds)
		{
			g.FillRectangle(Brushes.White, bounds);
			if (ChartAreas.Count == 0) return;
			ChartArea area = ChartAreas[0];
			Rectangle plot = PlotArea(bounds);
			double[][] ranges = Ranges();
			g.DrawRectangle(Pens.Black, plot);
			g.DrawString(ranges[0][0].ToString("G4") + " .. " + ranges[0][1].ToString("G4") + "  " + area.AxisX.Title, Font, Brushes.Black, plot.Left, plot.Bottom + 5);
			g.DrawString(ranges[1][1].ToString("G4"), Font, Brushes.Black, bounds.Left, plot.Top);
			g.DrawString(ranges[1][0].ToString("G4") + " " + area.AxisY.Title, Font, Brushes.Black, bounds.Left, plot.Bottom + 20);
			g.SetClip(plot);
			foreach (Series series in Series)
				foreach (DataPoint point in series.Points.Where(p => !p.Empty))
				{
					Rectangle shape = Shape(plot, ranges, series, point);
					using (Brush fill = new SolidBrush(point.Color.IsEmpty ? series.Color : point.Color))
						g.FillRectangle(fill, shape);
					if (!point.BorderColor.IsEmpty)
						using (Pen border = new Pen(point.BorderColor, 2f))
							g.DrawRectangle(border, shape);
				}
			g.ResetClip();
		}

		protected override void OnPaint(PaintEventArgs e) { Draw(e.Graphics, ClientRectangle); base.OnPaint(e); }

		/// <summary>
		/// Reports only data points, checking the last series and last point first. Anywhere else
		/// gives ChartElementType.Nothing, where Dundas would also name axes, titles or the plot
		/// area.
		/// </summary>
		public HitTestResult HitTest(int x, int y)
		{
			Rectangle plot = PlotArea(ClientRectangle);
			double[][] ranges = Ranges();
			foreach (Series series in Series.Reverse())
				for (int i = series.Points.Count - 1; i >= 0; i--)
					if (!series.Points[i].Empty && Shape(plot, ranges, series, series.Points[i]).Contains(x, y))
						return new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = series, PointIndex = i };
			return new HitTestResult();
		}

		public void SaveAsImage(Stream imageStream, ChartImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) Draw(g, new Rectangle(Point.Empty, bitmap.Size));
				bitmap.Save(imageStream, ImageFormat.Png);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) dragStart = e.Location;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (dragStart.HasValue && ChartAreas.Count > 0)
			{
				ChartArea area = ChartAreas[0];
				Rectangle plot = PlotArea(ClientRectangle);
				double[][] ranges = Ranges();
				double[] x = { dragStart.Value.X, e.X }, y = { dragStart.Value.Y, e.Y };
				for (int i = 0; i < 2; i++)
				{
					x[i] = ranges[0][0] + (x[i] - plot.Left) / plot.Width * (ranges[0][1] - ranges[0][0]);
					y[i] = ranges[1][0] + (plot.Bottom - y[i]) / plot.Height * (ranges[1][1] - ranges[1][0]);
				}
				dragStart = null;
				Select(area.CursorX, area.AxisX, x);
				Select(area.CursorY, area.AxisY, y);
			}
			base.OnMouseUp(e);
			Invalidate();
		}

		private void Select(Cursor cursor, Axis axis, double[] selection)
		{
			if (cursor.UserSelection)
			{
				cursor.SelectionStart = selection[0];
				cursor.SelectionEnd = selection[1];
			}
			if (!axis.View.Zoomable || selection[0] == selection[1]) return;
			ViewEventArgs e = new ViewEventArgs(axis, Math.Min(selection[0], selection[1]), Math.Abs(selection[1] - selection[0]));
			AxisViewChanging?.Invoke(this, e);
			axis.View.Position = e.NewPosition;
			axis.View.Size = e.NewSize;
			AxisViewChanged?.Invoke(this, e);
			Invalidate();
		}
	}
}
