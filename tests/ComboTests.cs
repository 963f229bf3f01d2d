/*
 * Tests of the combo's parts that run without a licence. The constructor must throw; a render
 * state over a three-row table is rendered by the DHTML and down-level renderers, and the Name
 * column's Find and the selected row's data value are checked. The view-state tests change one
 * object, save its state, load that into a fresh object and compare the values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web.UI;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.WebDataInput;
using Xunit;

namespace Tests
{
	// WebCombo's constructor refuses without a licence, and its LoadPostData and
	// RaisePostDataChangedEvent (the posted value's parsing) run only on a constructed combo,
	// whose child grid is licensed too: the tests begin in the render state, the renderers and
	// the grid column's search the combo hands its work to.
	public class ComboTests
	{
		[Fact]
		public void TheConstructorIsRefusedWithoutALicence()
		{
			// No licence is installed, so construction must throw rather than return a combo.
			Assert.Throws<LicenseException>(() => new WebCombo());
		}

		// A drop-down grid of Id/Name rows 1 Ann, 2 Bob & Co, 3 Cy, and its render state.
		private static RenderProps Combo()
		{
			DataTable people = new DataTable("People");
			people.Columns.Add("Id", typeof(int));
			people.Columns.Add("Name", typeof(string));
			people.Rows.Add(1, "Ann");
			people.Rows.Add(2, "Bob & Co");
			people.Rows.Add(3, "Cy");
			UltraGridLayout lo = new UltraGridLayout();
			// The renderer writes this grid name into the drop-down div's id (C1xGrid_div) and
			// into gridName in the script.
			lo.Name = "C1xGrid";
			// Binding fills the layout's rows in table order, so Rows[1] is Bob & Co and Rows[2]
			// is Cy.
			new DBBinding(lo).DataBind(people, null);
			RenderProps rp = new RenderProps();
			rp.Name = "C1";
			rp.Layout = lo;
			rp.DataTextField = "Name";
			return rp;
		}

		private static string Render(ComboRendererBase renderer)
		{
			StringWriter text = new StringWriter();
			renderer.Render(new HtmlTextWriter(text));
			return text.ToString();
		}

		[Fact]
		public void RenderersWriteTheDisplayValueTheGridAndTheFieldLoadPostDataReads()
		{
			RenderProps rp = Combo();
			rp.DisplayValue = "Bob & Co";
			// The index is zero-based: 1 is the Bob & Co row, the same row as the display value.
			rp.SelectedIndex = 1;
			string html = Render(new RenderDHTMLCombo(rp));
			// The ampersand comes out as &amp;, so the display value is HTML-encoded in the
			// attribute.
			Assert.Contains("<input id=\"C1_input\" type=\"text\" autocomplete=\"off\" value=\"Bob &amp; Co\" readonly=\"readonly\"", html);
			Assert.Contains("<img id=\"C1_img\" src=\"/ig_common/images/ig_cmboDown1.bmp\"", html);
			Assert.Contains("<div id=\"C1xGrid_div\"", html);
			Assert.Contains(">Cy</td>", html);
			// The field posted under the combo's own name has an empty value here.
			Assert.Contains("<input type=\"hidden\" id=\"C1\" name=\"C1\" value=\"\">", html);
			Assert.Contains("var C1_Combo = {name:\"C1\", uniqueId:null, gridName:\"C1xGrid\"", new RenderDHTMLCombo(rp).RenderSpecificJavaScript());

			// Without the client script the texts are offered in a list posted under the same name.
			html = Render(new RenderDownLevelCombo(rp));
			Assert.Contains("<select id=\"C1\" name=\"C1\"", html);
			Assert.Contains("<option selected=\"selected\">Bob &amp; Co</option>", html);
			Assert.Contains("<option>Cy</option>", html);
		}

		[Fact]
		public void APostedTextFindsItsRowAndTheSelectedRowGivesTheDataValue()
		{
			RenderProps rp = Combo();
			UltraGridColumn name = rp.Layout.Bands[0].Columns.FromKey("Name");
			// With false, true the match is exact and case-sensitive: lowercase text and the
			// prefix Bob both find nothing.
			Assert.Same(rp.Layout.Rows[1].Cells[1], name.Find("Bob & Co", false, true));
			Assert.Null(name.Find("bob & co", false, true));
			Assert.Null(name.Find("Bob", false, true));
			// With true, false the lowercase c finds Cy and not Bob & Co, which comes first and
			// also holds a c, so this match ignores case and is anchored at the start.
			Assert.Same(rp.Layout.Rows[2].Cells[1], name.Find("c", true, false));

			rp.DataValueField = "Id";
			rp.SelectedRow = rp.Layout.Rows[1];
			// DataValue is the DataValueField cell of the selected row: row 1 holds Id 2.
			Assert.Equal(2, rp.DataValue);
			rp.SelectedRow = null;
			Assert.Null(rp.DataValue);
		}

		[Fact]
		public void RenderStateKeepsSettingsEventsAndStyleThroughViewState()
		{
			RenderProps rp = new RenderProps();
			((IStateManager)rp).TrackViewState();
			// These changes come after tracking began, so they are the ones SaveViewState returns.
			rp.Editable = true;
			rp.DropImage1 = "down.gif";
			rp.ClientSideEvents.AfterSelectChange = "changed";
			rp.Style.BackColor = Color.Red;
			RenderProps copy = new RenderProps();
			((IStateManager)copy).LoadViewState(((IStateManager)rp).SaveViewState());
			Assert.True(copy.Editable);
			Assert.Equal("down.gif", copy.DropImage1);
			Assert.Equal("changed", copy.ClientSideEvents.AfterSelectChange);
			Assert.Equal(Color.Red, copy.Style.BackColor);
			// ComboTypeAhead was never set, so the copy holds Extended as its default.
			Assert.Equal(TypeAhead.Extended, copy.ComboTypeAhead);
			// A render state that was never changed saves null.
			Assert.Null(((IStateManager)new RenderProps()).SaveViewState());
		}

		[Fact]
		public void SpinButtonsKeepTheirSettingsThroughViewStateAndSpeedUpRateStaysInItsBounds()
		{
			SpinButtons spin = new SpinButtons(null, true);
			spin.SpeedUpRate = 10;
			// The setter keeps the rate between -3 and 6: 10 reads back as 6 and -5 as -3.
			Assert.Equal(6, spin.SpeedUpRate);
			spin.SpeedUpRate = -5;
			Assert.Equal(-3, spin.SpeedUpRate);
			spin.Delay = 50;
			spin.DefaultTriangleImages = DefaultTriangleImages.Normal1;
			SpinButtons copy = new SpinButtons(null, false);
			((IStateManager)copy).LoadViewState(((IStateManager)spin).SaveViewState());
			Assert.Equal(new object[] { -3, 50, DefaultTriangleImages.Normal1 }, new object[] { copy.SpeedUpRate, copy.Delay, copy.DefaultTriangleImages });
			// Reset takes the copy back to having no data of its own.
			copy.Reset();
			Assert.False(copy.HasData());
		}

		[Fact]
		public void ButtonAppearanceAndRoundedCornersKeepTheirSettingsThroughViewState()
		{
			ButtonsAppearance buttons = new ButtonsAppearance(null, true);
			buttons.CustomButtonDisplay = ButtonDisplay.Always;
			buttons.ButtonHoverStyle.BackColor = Color.Red;
			ButtonsAppearance buttonsCopy = new ButtonsAppearance(null, false);
			((IStateManager)buttonsCopy).LoadViewState(((IStateManager)buttons).SaveViewState());
			Assert.Equal(ButtonDisplay.Always, buttonsCopy.CustomButtonDisplay);
			Assert.Equal(Color.Red, buttonsCopy.ButtonHoverStyle.BackColor);
			Assert.True(buttonsCopy.HasData());

			// The corners keep their settings in their button's bag.
			WebImageButton button = new WebImageButton();
			((IStateManager)button.GetBag()).TrackViewState();
			// The corners hold no state of their own, so loading the first button's bag into other
			// gives corners built on other the same values.
			ButtonRoundedCorners corners = new ButtonRoundedCorners(button);
			corners.MaxWidth = 90;
			corners.ImageUrl = "r.gif";
			WebImageButton other = new WebImageButton();
			((IStateManager)other.GetBag()).LoadViewState(((IStateManager)button.GetBag()).SaveViewState());
			ButtonRoundedCorners copy = new ButtonRoundedCorners(other);
			Assert.Equal(90, copy.MaxWidth);
			Assert.Equal("r.gif", copy.ImageUrl);
			copy.Reset();
			Assert.False(copy.HasData());
		}
	}
}
