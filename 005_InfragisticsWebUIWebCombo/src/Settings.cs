using System;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// How the combo completes the text typed into it from the rows' texts.
	/// </summary>
	public enum TypeAhead
	{
		/// <summary>
		/// No completion.
		/// </summary>
		None,
		/// <summary>
		/// The first row whose text starts with the typed text is selected.
		/// </summary>
		Simple,
		/// <summary>
		/// As Simple, and the rest of that row's text is filled in after the typed text (the
		/// default).
		/// </summary>
		Extended
	}

	/// <summary>
	/// How the drop-down list is shown when it opens; the client script applies it.
	/// </summary>
	public class ExpandEffects
	{
		/// <summary>
		/// An empty string, so that the property grid shows no text for the object.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
	}

	/// <summary>
	/// The row the combo selected and its cell of the text column (null when it has none).
	/// </summary>
	public class SelectedRowChangedEventArgs : EventArgs
	{
		private Infragistics.WebUI.UltraWebGrid.UltraGridRow row;
		private Infragistics.WebUI.UltraWebGrid.UltraGridCell cell;

		public SelectedRowChangedEventArgs(Infragistics.WebUI.UltraWebGrid.UltraGridRow row, Infragistics.WebUI.UltraWebGrid.UltraGridCell cell)
		{
			this.row = row;
			this.cell = cell;
		}

		public Infragistics.WebUI.UltraWebGrid.UltraGridRow Row
		{
			get { return row; }
		}

		public Infragistics.WebUI.UltraWebGrid.UltraGridCell Cell
		{
			get { return cell; }
		}
	}

	public delegate void SelectedRowChangedEventHandler(object sender, SelectedRowChangedEventArgs e);
}
