using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using ILOG.Views.Windows.Forms.Printing;
using Xunit;

namespace Tests
{
	// Prints like PrintDocument.Print with a preview controller, each page on a letter-sized
	// bitmap (Mono's PrintDocument.Print and preview controller refuse to start when no printer is
	// installed, so the begin-print and print-page loop is run here).
	public static class Preview
	{
		static void Call(PrintDocument doc, string method, object e)
		{
			typeof(PrintDocument).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(doc, new[] { e });
		}

		public static Bitmap[] Pages(PrintDocument doc)
		{
			var pages = new System.Collections.Generic.List<Bitmap>();
			Call(doc, "OnBeginPrint", new PrintEventArgs());
			PrintPageEventArgs e;
			do
			{
				var page = new Bitmap(850, 1100);
				pages.Add(page);
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100),
						doc.DefaultPageSettings);
					Call(doc, "OnPrintPage", e);
				}
			} while (e.HasMorePages && pages.Count < 10);
			return pages.ToArray();
		}
	}

	public class PrintTests
	{
		// The band [y, y + height) of the printing area in a page image, as ARGB values.
		internal static int[] Band(Bitmap image, RectangleF area, float y, int height)
		{
			var pixels = new int[(int)area.Width * height];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < (int)area.Width; i++)
					pixels[j * (int)area.Width + i] = image.GetPixel((int)area.X + i, (int)y + j).ToArgb();
			return pixels;
		}

		// The same band with a header of literal text drawn by HeaderFooter.Print.
		internal static int[] Expected(Size size, HeaderFooter literal, ExtendedPrintDocument doc, float y)
		{
			using (var image = new Bitmap(size.Width, size.Height))
			using (Graphics g = Graphics.FromImage(image))
			{
				g.Clear(Color.White);
				RectangleF area = doc.PrintingArea;
				literal.Print(g, new RectangleF(area.X, y, area.Width, literal.Height), doc);
				return Band(image, area, y, literal.Height);
			}
		}

		[Fact]
		public void APlainDocumentPrintsOnePageWithHeaderAndFooterPatternsReplaced()
		{
			var doc = new ExtendedPrintDocument { Author = "Ann" };
			doc.Header = new Header("Page &[Page] of &[Pages]", "", "");
			doc.Footer = new Footer("", "by &[Author]", "");
			int content = 0;
			doc.PrintPageContent += (s, e) => content++;
			Bitmap[] pages = Preview.Pages(doc);
			Assert.Single(pages);
			Assert.Equal(1, content);
			RectangleF area = doc.PrintingArea;
			Assert.True(area.Width > 0 && area.Height > doc.Header.Height + doc.Footer.Height);
			var header = new Header("Page 1 of 1", "", "");
			Assert.Equal(Expected(pages[0].Size, header, doc, area.Y), Band(pages[0], area, area.Y, header.Height));
			var footer = new Footer("", "by Ann", "");
			float footerY = area.Bottom - footer.Height;
			Assert.Equal(Expected(pages[0].Size, footer, doc, footerY), Band(pages[0], area, footerY, footer.Height));
		}
	}
}
