using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

using ILOG.Views.Windows.Forms.Printing;

namespace ILOG.Views.Gantt.Windows.Forms.Printing
{
	/// <summary>
	/// Prints a chart as it is shown: its image, scaled down to the width of the page when
	/// wider, on as many pages as its height needs.
	/// </summary>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class GanttPrintDocument : ExtendedPrintDocument
	{
		private HierarchyChart _chart;
		private Image _image;

		public GanttPrintDocument(HierarchyChart chart)
		{
			_chart = chart;
			// The page count is set when a page starts, before its header prints.
			PrintPage += delegate
			{
				RectangleF area = ClientPrintingArea;
				if (_image != null && area.Width > 0 && area.Height > 0)
					SetPages(Math.Max(1, (int)Math.Ceiling(_image.Height / (area.Height / Math.Min(1, area.Width / _image.Width)))));
			};
		}

		public HierarchyChart Chart
		{
			get { return _chart; }
		}

		protected override void OnBeginPrint(PrintEventArgs ev)
		{
			base.OnBeginPrint(ev);
			DisposeImage();
			_image = _chart.ToImage();
		}

		protected override void OnEndPrint(PrintEventArgs ev)
		{
			DisposeImage();
			base.OnEndPrint(ev);
		}

		private void DisposeImage()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		protected override void OnPrintPageContent(PrintPageEventArgs e)
		{
			RectangleF area = ClientPrintingArea;
			if (_image != null && area.Width > 0 && area.Height > 0)
			{
				float scale = Math.Min(1, area.Width / _image.Width);
				// The height of the image that fits on a page.
				float pageHeight = area.Height / scale;
				float top = PageIndex * pageHeight;
				RectangleF source = new RectangleF(0, top, _image.Width, Math.Min(pageHeight, _image.Height - top));
				if (source.Height > 0)
					e.Graphics.DrawImage(_image, new RectangleF(area.X, area.Y, source.Width * scale, source.Height * scale),
						source, GraphicsUnit.Pixel);
			}
			base.OnPrintPageContent(e);
		}
	}
}
