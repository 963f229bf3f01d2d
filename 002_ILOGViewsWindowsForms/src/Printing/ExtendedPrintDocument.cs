/*
 * Extends PrintDocument so each page is split into a header band, a content area and a footer band
 * inside the printable part of the paper, with an optional frame around them. OnBeginPrint resets
 * the page counter and the print date. On the first OnPrintPage the printing area is worked out
 * from the printer's physical offsets and the page margins. Each page then raises the base
 * PrintPage event, draws the Header, raises PrintPageContent clipped to the client area, and draws
 * the Footer and the frame. Derived classes report the page count through SetPages, and
 * HasMorePages is decided from the print range and that count.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

namespace ILOG.Views.Windows.Forms.Printing
{
	///<include file="Printing/ExtendedPrintDocument.xml"
	///path="ExtendedPrintDocument/Class/*[not(@name='PrintPage')]"/>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class ExtendedPrintDocument : PrintDocument
	{
		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Constructor[@name='ExtendedPrintDocument']/*"/>
		public ExtendedPrintDocument()
		{
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Constructor[@name='ExtendedPrintDocument-PageSettings']/*"/>
		public ExtendedPrintDocument(PageSettings settings)
		{
		    this.DefaultPageSettings = settings;
		}
        
		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Method[@name='OnBeginPrint-void-PrintEventArgs']/*"/>
		protected override void OnBeginPrint(PrintEventArgs ev)
		{
			// Per-job state is reset here so the document can be printed again: page numbering
			// restarts, the printing area is worked out again on the next page, and the date used
			// by the date and time patterns is fixed for the whole job.
			base.OnBeginPrint(ev);
			_pageIndex = 0;
			_isPrintingAreaInitialized = false;
			_printingDate = DateTime.Now;
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Method[@name='OnPrintPage-void-PrintPageEventArgs']/*"/>
		protected sealed override void OnPrintPage(PrintPageEventArgs ppea)
		{
			// The area is measured once per job, using the first page's Graphics, and later pages
			// reuse it. For a SomePages range the index jumps to the first requested page, e.g.
			// FromPage 3 gives index 2, so the header shows page 3.
			if (!_isPrintingAreaInitialized) 
			{
                InitializeMargins(ppea);
                if (PrinterSettings.PrintRange == PrintRange.SomePages)
                {
                    _pageIndex = PrinterSettings.FromPage - 1;
                }
			}
            
			// An empty printing area prints nothing and ends the job at once.
			if (_printingArea.Width != 0 && _printingArea.Height != 0) 
			{
				Graphics gc = ppea.Graphics;
				// Two saved states nest: initialState undoes the clip to the printing area, and
				// pageState below undoes the content clip so the footer draws outside the client
				// area.
				System.Drawing.Drawing2D.GraphicsState initialState = gc.Save();
                gc.IntersectClip(_printingArea);
				// The client area is taken after _printingArea is replaced so it matches the
				// rectangle as the device actually clips it.
				_printingArea = gc.VisibleClipBounds;
				RectangleF clientArea = ClientPrintingArea;
				// The frame defaults to the client area; PrintPage handlers run next through
				// base.OnPrintPage and may change it through FrameSize before it is drawn.
				_frameArea = clientArea;
				base.OnPrintPage(ppea);

                System.Drawing.Drawing2D.GraphicsState pageState = gc.Save();

				// header
				PrintHeader(gc);

				// page content
				if (clientArea.Width != 0 && clientArea.Height != 0) 
				{
					// Content handlers can only draw inside the client area; a zero-size client
					// area, as when the header and footer fill the page, skips the content
					// entirely.
					gc.IntersectClip(clientArea);
					OnPrintPageContent(ppea);
				}

                // restore page state
                gc.Restore(pageState);
			
				// footer
				PrintFooter(gc);
			
				// restore 
                gc.Restore(initialState);
			
				// frame printing
				if (MustPrintFrame) 
				{
					// The frame is drawn after initialState is restored, so it is not clipped to
					// the printing area.
					Pen pen = Pens.Black;
					gc.DrawRectangle(pen, _frameArea.X, _frameArea.Y, _frameArea.Width, _frameArea.Height);
				}

				// check the number of remains pages
				_pageIndex++;
				// Example: with AllPages and Pages set to 3, indexes 0, 1 and 2 are printed and
				// printing stops when the index reaches 3. With SomePages and ToPage 5, it stops
				// after page 5, which is index 4. Ranges not listed here leave HasMorePages
				// untouched.
				switch (PrinterSettings.PrintRange)
				{
					case PrintRange.AllPages:
					{
						ppea.HasMorePages = _pageIndex < Pages;
						break;
					}
					case PrintRange.SomePages:
					{
						ppea.HasMorePages = _pageIndex < PrinterSettings.ToPage;
						break;
					}
					case PrintRange.Selection:
					{
						throw new NotSupportedException("PrintRange.Selection not supported");
					}
				}
			}
			else
			{
				ppea.HasMorePages = false;
			}

            // Resetting after the last page leaves PageIndex at zero between jobs.
            if (!ppea.HasMorePages)
            {
                _pageIndex = 0;
            }
        }

		/// <summary>
		/// Set by InitializeMargins and cleared by OnBeginPrint; while it is false, the next
		/// OnPrintPage works out _printingArea again.
		/// </summary>
		private bool _isPrintingAreaInitialized = false;
		/// <summary>
		/// First taken from GetActualPrintingArea, then replaced on every page by the clip bounds
		/// the Graphics reports.
		/// </summary>
		private RectangleF _printingArea;
		private RectangleF _frameArea;
		/// <summary>
		/// Backing delegate for PrintPageContent, combined and removed through the event accessors.
		/// </summary>
		private PrintPageContentEventHandler _printPageContent;
		private Header _header = null;
		private Footer _footer = null;
		private bool _mustPrintFrame = false;
		private bool _isOverThenDownOrder = true;
		/// <summary>
		/// Zero-based index of the page being printed; HeaderFooter shows it plus one.
		/// </summary>
		private int _pageIndex = 0;
		/// <summary>
		/// Pages starts at 1 and is only changed through SetPages, so derived classes must set the
		/// real count before AllPages printing relies on it.
		/// </summary>
		private int _pages = 1;
		private DateTime _printingDate = DateTime.Now;
		private string _author = null;
		private string _file = null;

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Method[@name='OnPrintPageContent-void-PrintPageEventArgs']/*"/>
		protected virtual void OnPrintPageContent(PrintPageEventArgs e) 
		{
			// Derived classes override this to draw the page body, which OnPrintPage has already
			// clipped to ClientPrintingArea.
			if (_printPageContent != null)
			{
				_printPageContent(this, e);
			}
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Event[@name='PrintPageContent']/*"/>
		[ Description("Occurs when the output to print for the content of the current page is needed.") ]
		public event PrintPageContentEventHandler PrintPageContent
		{
			// Handlers are kept in a private field, not in the base class's event list, and run
			// only through OnPrintPageContent.
			add { _printPageContent = (PrintPageContentEventHandler)System.Delegate.Combine(_printPageContent, value); }
			remove { _printPageContent = (PrintPageContentEventHandler)System.Delegate.Remove(_printPageContent, value); }
		}
    
		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='PrintingArea']/*"/>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public RectangleF PrintingArea
		{
			get { return _printingArea; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='ClientPrintingArea']/*"/>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public RectangleF ClientPrintingArea
		{
			get 
			{
				// The content sits between the header and footer bands, and each band's height is
				// capped by the printing area height. Example: an area 1000 high with a 50 header
				// and a 30 footer moves Y down by 50 and leaves a height of 920; a 1200 header on
				// that area leaves a height of 0.
				RectangleF result = _printingArea;
				float headerSize = 0;
				if (Header != null) 
				{
					headerSize = Math.Min(_printingArea.Height, (float)Header.Height);
					result.Y += headerSize;
				}
				// From here on headerSize holds the combined header and footer height, still
				// capped by the printing area.
				if (Footer != null)
					headerSize = Math.Min(_printingArea.Height, headerSize + Footer.Height);
				result.Height = Math.Max(0, result.Height - headerSize);
				return result;
			}
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='FrameSize']/*"/>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public RectangleF FrameSize
		{
			// Reset by OnPrintPage before each page and drawn afterwards when MustPrintFrame is
			// true.
			get { return _frameArea; }
			set { _frameArea = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='Pages']/*"/>
		[ Browsable(false)]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public int Pages
		{
			get{return _pages;}
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='PageIndex']/*"/>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public int PageIndex
		{
			get{return _pageIndex;}
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='PrintingDate']/*"/>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public DateTime PrintingDate
		{
			get { return _printingDate; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='Author']/*"/>
		[ Category("Appearance") ]
		[ Browsable(true) ]
		[ Description("The author of the document.") ]
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}
		
		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='File']/*"/>
		[ Browsable(true) ]
		[ Category("Appearance") ]
		[ Description("The name of the file associated with the document.") ]
		public string File
		{
			get { return _file; }
			set { _file = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='Header']/*"/>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public Header Header
		{
			get { return _header; }
			set { _header = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='Footer']/*"/>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public Footer Footer
		{
			get { return _footer; }
			set { _footer = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='MustPrintFrame']/*"/>
		[ Browsable(false)]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool MustPrintFrame
		{
			get { return _mustPrintFrame; }
			set { _mustPrintFrame = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Property[@name='IsOverThenDownOrder']/*"/>
		[ Category("Appearance") ]
		[ Browsable(true) ]
		[ Description("Indicates whether the pages are numbered horizontally then vertically.") ]
		public bool IsOverThenDownOrder
		{
			get { return _isOverThenDownOrder; }
			set { _isOverThenDownOrder = value; }
		}

		///<include file="Printing/ExtendedPrintDocument.xml"
		///path="ExtendedPrintDocument/Class/Method[@name='SetPages-int']/*"/>
		protected void SetPages(int pages) { _pages = pages; }

		private void PrintHeader(Graphics g)
		{
			if (Header == null)
				return;

			// The header band is the top of the printing area, Header.Height tall, and it is not
			// clipped to the client area.
			RectangleF bounds = _printingArea;
			bounds.Height = Header.Height;
			Header.Print(g, bounds, this);
		}

		private void PrintFooter(Graphics g)
		{
			if (Footer == null)
				return;

			int height = Footer.Height;
			RectangleF bounds = _printingArea;
			// The footer band is anchored to the bottom of the printing area: e.g. an area bottom
			// of 1050 and a footer height of 30 give a band from 1020 to 1050.
			bounds.Y = bounds.Bottom - height;
			bounds.Height = height;
			Footer.Print(g, bounds, this);
		}


		private void InitializeMargins(PrintPageEventArgs ppea)
		{
			_printingArea = GetActualPrintingArea(ppea);
			_isPrintingAreaInitialized = true;
		}


		/// <summary> 
		/// Calculate the Margin in Hundredths Of Inch
		/// </summary>
	  
		private RectangleF GetActualPrintingArea(PrintPageEventArgs ppea) 
		{
			float left = 0.0f;
			float top = 0.0f;
			float right = 0.0f;
			float bottom = 0.0f;

			// The device context is held only for the GetDeviceCaps queries and is released before
			// any more drawing is done on this Graphics.
			IntPtr hDC = ppea.Graphics.GetHdc();
			GetPhysicalMargins(hDC, ref left, ref top, ref right, ref bottom);
			ppea.Graphics.ReleaseHdc(hDC);

			// Each edge takes the tighter of the page margin and the printer's physical limit: the
			// larger left and top, the smaller right and bottom. Example: a physical left of 25
			// and a margin X of 100 give 100; a physical right of 825 and a margin right of 750
			// give a width of 650.
			float rectleft = (left > ppea.MarginBounds.X ? left : ppea.MarginBounds.X);
			float recttop = (top > ppea.MarginBounds.Y ? top : ppea.MarginBounds.Y);
			float rectWidth = (right < (rectleft + ppea.MarginBounds.Width) ? right : ppea.MarginBounds.Right) - rectleft;
			float rectHeight = (bottom < (recttop + ppea.MarginBounds.Height) ? bottom : ppea.MarginBounds.Bottom) - recttop;
            
			RectangleF printingArea = new RectangleF( rectleft, recttop, rectWidth, rectHeight);
			printingArea.Intersect(ppea.PageBounds);
			// When the page is at least as wide as the visible clip, the area is shifted back by
			// the physical offsets, so it is measured from the printable corner; e.g. a left of
			// 100 with a physical left of 25 ends at 75.
			if (ppea.PageBounds.Width >= ppea.Graphics.VisibleClipBounds.Width)
			{
               // Offset the printing area to aligned left outside of the printable area.
				printingArea.Offset(-left, -top);
			}
			return printingArea;
		}

		private void GetPhysicalMargins(IntPtr hDC, ref float left, ref float top, ref float right, ref float bottom)
		{
			//Retrieve the offset from the handle unit to the printable area 
			float Left = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.PHYSICALOFFSETX));
			float Top  = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.PHYSICALOFFSETY));
			
			//Retrieve the printable area resolution 
			float HResolution = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.HORZRES));
			float VResolution = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.VERTRES));
	    
			//Retrieve the physical size of the printable area in inches
			float WidthInInches = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.HORZSIZE)) / (float) 25.4;
			float HeightInInches = Convert.ToSingle(Internal.UnsafeNativeMethods.GetDeviceCaps(hDC, (int)Internal.UnsafeNativeMethods.DeviceCapSettings.VERTSIZE)) / (float) 25.4;
			// GetDeviceCaps reports HORZRES and VERTRES in device pixels and HORZSIZE and VERTSIZE
			// in millimetres, hence the division by 25.4 and the dots-per-inch ratio.
			float HorizontalDpi = HResolution / WidthInInches;
			float VerticalDpi = VResolution / HeightInInches;

			// Offsets become hundredths of an inch, the unit of MarginBounds. Example: 4800 pixels
			// over 203.2 mm is 8 inches, so 600 dpi, and an offset of 150 pixels gives 25. The
			// right and bottom values are edge positions, the offset plus the printable size, here
			// 825, not margins.
			left   = Left / HorizontalDpi * 100f;
			top    = Top / VerticalDpi * 100f;

			right  = left + WidthInInches * 100f;
			bottom = top + HeightInInches * 100f;

		}
	}
}
