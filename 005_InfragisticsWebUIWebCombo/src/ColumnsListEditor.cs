#region Using
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;

using Infragistics.WebUI.UltraWebGrid;
#endregion //Using

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	///  Visual editor used to show available columns inside 
	/// </summary>
	public class ColumnsListEditor : UITypeEditor
	{
		#region FieldsNPropes

		/// <summary>
		/// One editor instance keeps this state between EditValue and the ValueChanged handler,
		/// which needs the same combo, descriptor and service.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		private WebCombo webCombo = null; 
		private System.Windows.Forms.ListBox list = new System.Windows.Forms.ListBox();
		// property descriptor
		PropertyDescriptor pd = null;

		#endregion //FieldsNPropes


		#region Constructor
		/// <summary>
		/// Constructor to initialize the ListBox
		/// </summary>
		public ColumnsListEditor()
		{
			// Drop-down list'list
			list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// Picking an item in the list commits the value and closes the drop-down at once; a
			// separate OK step is never used.
			list.SelectedValueChanged += new EventHandler(this.ValueChanged);
		}
		#endregion // Constructor

		#region OverridenMethods
		// Displays the UI for value selection.
		/// <summary>
		/// Method to Display the UI for value selection.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Only WebCombo instances are handled; any other context returns the value unchanged
			// and shows no list.
			if (context != null && context.Instance != null && context.PropertyDescriptor != null && provider != null && context.Instance is WebCombo)
			{
				//get the current instance of the webcombo on which property is selected
				webCombo = (WebCombo) context.Instance;
				this.pd = context.PropertyDescriptor;

				// Access the Property Browser's UI display service.
				this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (this.edSvc != null)
				{
					// The list is reused across edits, so old keys are cleared before the current
					// grid's columns are added.
					list.Items.Clear();
					// add items to the dropdownlist
					FillDropDownList(this.list);
				
					// Display a drop-down, and retrieve the value chosen.
					this.edSvc.DropDownControl(this.list);
				}
			}
			// The incoming value is always returned; the new choice is written directly through
			// the property descriptor in ValueChanged.
			return value;
		}

		/// <summary>
		/// Fill dropdown list with available columns
		/// </summary>
		/// <param name="list"></param>
		private void FillDropDownList(System.Windows.Forms.ListBox list)
		{
			// loop through the columns collection for displayfield
			// show all available displayfields column in the ListBox	
			for (int i = 0; i < this.webCombo.rp.grid.Columns.Count; i++)
			{
				// Columns with a null or empty Key are skipped, so only keyed columns can be
				// chosen.
				if (this.webCombo.rp.grid.Columns[i].Key != null && this.webCombo.rp.grid.Columns[i].Key.Length > 0)
				{
					// add item to the drop down
					int j = list.Items.Add(this.webCombo.rp.grid.Columns[i].Key);

					// to select the item in the list on which property is selected
					if ( (string)this.pd.GetValue(this.webCombo) == this.webCombo.rp.grid.Columns[i].Key )
					{
						// Marks the column that equals the current property value. This happens
						// inside the fill, before the drop-down is shown.
						list.SelectedIndex = j;
					}
				}
			}
		}

		// Indicates whether the UITypeEditor provides a form-based (modal) dialog,
		// drop down dialog, or no UI dialog box.
		/// <summary>
		/// Method to indicate if the UITypeEditor provides a form-based (modal) dialog,drop down dialog, or no UI dialog box or not from webpage.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down style is used only when there is a component instance to edit.
			if (context != null && context.Instance != null)
			{
				// This UITypeEditor edits values with a drop-down 
				// UI invoked by the Edit button.
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}
		// Indicates whether the UITypeEditor supports painting a representation of
		// a property's value.
		/// <summary>
		/// Method to indicate whether the UITypeEditor supports painting a representation of a property's value.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
        #endregion //OverridenMethods

		#region Handlers

		/// <summary>
		/// Event handler to close the UITypeEditor and changed the value of the property
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValueChanged(object sender, EventArgs e)
		{
			// The handler also fires when FillDropDownList sets SelectedIndex. Before the first
			// edit service is obtained it does nothing.
			if (edSvc != null)
			{
				//set the value of the webcombo's selected property
				this.pd.SetValue(this.webCombo, list.Items[list.SelectedIndex].ToString());

				// Close the drop-down control.
				this.edSvc.CloseDropDown();
			}
		}

		#endregion
	}
}
