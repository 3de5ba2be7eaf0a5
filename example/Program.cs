/*
 * Loads number pairs from a text file into a native chart hosted in a WinForms window, optionally
 * with histogram bins from the command line. Main checks the arguments, then builds the form, the
 * chart control and the chart and point objects. It adds one point per valid line, captions the
 * chart with the file name and wires the menu to chart routines. ParseNumbers parses both the bin
 * arguments and each data line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static unsafe class Program
{
	[STAThread]
	private static int Main(string[] args)
	{
		double[] bins = new double[3];
		// Accepts one argument, or exactly five with "--bins" and three numbers. ParseNumbers runs
		// only on that path and fills bins as it goes, so "p.txt --bins 0 10 2" gives {0, 10, 2}.
		if (args.Length != 1 && (args.Length != 5 || args[1] != "--bins" || !ParseNumbers(args, 2, bins)))
		{
			Console.Error.WriteLine("usage: HistLibExample POINTS.txt [--bins MIN MAX SIZE]");
			return 2;
		}
		Form form = new Form { Text = "HistLib", Width = 640, Height = 480 };
		CChartCtrl* ctrl = Module.CreateChartCtrl(Module.aqw((HWND__*)form.Handle), 1u);
		Module.FromHwnd(ctrl->m_hWnd).Dock = DockStyle.Fill;
		CChart* chart = Module.ConstructChart((CChart*)Module.@new(4u), ctrl);
		CChartPoints* points = Module.ConstructChartPoints((CChartPoints*)Module.@new(4u), Module.GetPoints(ctrl));
		if (args.Length == 5)
		{
			Module.rk(Module.GetPoints(ctrl), (sbyte*)Marshal.StringToHGlobalAnsi("Column"));
			Module.SetHistogramBins(points, bins[0], bins[1], bins[2]);
		}
		string[] lines = File.ReadAllLines(args[0]);
		double[] point = new double[2];
		int id = 0;
		for (int index = 0; index < lines.Length; index++)
		{
			string[] fields = lines[index].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// A line needs exactly two fields, so blank lines are reported as skipped too. The id
			// counts only accepted points and starts at 1.
			if (fields.Length == 2 && ParseNumbers(fields, 0, point))
				Module.AddPoint(points, point[0], point[1], 0, ++id);
			else
				Console.Error.WriteLine("line {0}: not two numbers, skipped: {1}", index + 1, lines[index]);
		}
		Module.SetCaption(ctrl, (sbyte*)Marshal.StringToHGlobalAnsi(Path.GetFileName(args[0])));
		form.Menu = new MainMenu(new[] { new MenuItem("&Chart", new[]
		{
			new MenuItem("&Copy", (sender, e) => Module.ChartCopyToClipboard(chart)),
			new MenuItem("&Print...", (sender, e) => Module.ChartPrint(chart)),
			new MenuItem("Page Set&up...", (sender, e) => Module.ChartPageSetup(chart)),
			new MenuItem("Print Pre&view...", (sender, e) => Module.ChartPrintPreview(chart)),
			new MenuItem("&Refresh", (sender, e) => Module.ChartRefresh(chart)),
		}) });
		form.Shown += (sender, e) => Module.ChartRefresh(chart);
		Application.Run(form);
		return 0;
	}

	/// <summary>
	/// Stops at the first field that fails to parse and leaves the earlier values written. Callers
	/// must supply values.Length fields from start.
	/// </summary>
	private static bool ParseNumbers(string[] fields, int start, double[] values)
	{
		for (int index = 0; index < values.Length; index++)
			if (!double.TryParse(fields[start + index], NumberStyles.Float, CultureInfo.InvariantCulture, out values[index]))
				return false;
		return true;
	}
}
