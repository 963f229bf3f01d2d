/*
 * Adapts a GenericValueEditor into a tree-table cell editor. GetEditorControl sets up the one
 * shared editor control for the cell at a given row and column. The editor's own events are then
 * turned into EditingValidated and EditingStopped. An edit ends through ValidateEditing, which
 * commits the typed text, through a ValueChanged notification with the Validated reason, or
 * through the Enter key. The _settingInitialValue flag is shared between GetEditorControl and the
 * ValueChanged handler, so loading a cell's value is not taken as a user validation.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace ILOG.Views.Windows.Forms
{
	///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
	///path="DefaultTreeTableCellEditor/Class/*[not(@name='GetEditorControl')]"/>
	[ToolboxItem(false)]
	public class DefaultTreeTableCellEditor : ITreeTableCellEditor
	{
		/// <summary>
		/// True while the editor's Converter still holds its default value, which lets
		/// GetEditorControl replace it with each column's converter; a Converter set on the editor
		/// beforehand is kept until the edited type changes.
		/// </summary>
		private bool _defaultConverter;
		/// <summary>
		/// Same rule as _defaultConverter, applied to the UITypeEditor used by the editor.
		/// </summary>
		private bool _defaultEditor;
		private GenericValueEditor _editor;

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Constructor[@name='DefaultTreeTableCellEditor']/*"/>
		public DefaultTreeTableCellEditor() : this(new GenericValueEditor())
		{}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Constructor[@name='DefaultTreeTableCellEditor-GenericValueEditor']/*"/>
		public DefaultTreeTableCellEditor(GenericValueEditor editor)
		{
			_editor = editor;
			// The control is set up to sit flush inside a cell: no validation on focus change, no
			// border, no automatic resizing, and text inset by 2 pixels on each axis.
			_editor.CausesValidation = false;
			_editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_editor.AutoSize = false;
			_editor.TextOffset = new Point(2, 2);
			_editor.ValueChanged += new ILOG.Views.Windows.Forms.ValueChangedEventHandler(this.ValueChanged);
			_editor.KeyPress += new KeyPressEventHandler(this.KeyPress);
			_editor.KeyDown += new KeyEventHandler(this.KeyDown);

			// ShouldSerializeValue returns false when a property still holds its default value, so
			// these flags start true unless the supplied editor already carries its own Converter
			// or Editor.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(_editor);
			_defaultConverter = !properties["Converter"].ShouldSerializeValue(_editor);
			_defaultEditor = !properties["Editor"].ShouldSerializeValue(_editor);
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Event[@name='EditingStopped']/*"/>
		[ Browsable(false) ]
		public event EventHandler EditingStopped;

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Event[@name='EditingValidated']/*"/>
		[ Browsable(false) ]
		public event EventHandler EditingValidated;

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Property[@name='Value']/*"/>
		public virtual object Value 
		{
			get {return _editor.Value;}
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Method[@name='StopEditing']/*"/>
		public virtual void StopEditing()
		{
			// The context built for the edited row is cleared before listeners are told that
			// editing has stopped.
			_editor.Context = null;
			OnEditingStopped(EventArgs.Empty);
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Method[@name='ValidateEditing']/*"/>
		public virtual void ValidateEditing()
		{
			// CommitText returning false means the typed text was not accepted; the
			// FormatException is thrown before EditingValidated, so listeners hear nothing on
			// failure.
			if (!_editor.CommitText())
				throw new System.FormatException();
			OnEditingValidated(EventArgs.Empty);
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Method[@name='GetEditorControl-Control-TreeTable-object-bool-int-int']/*"/>
		public virtual Control GetEditorControl(TreeTable table, object value, bool isSelected, 
			int row, int column)
		{
			TableColumn tableColumn = table.Columns[column];
			// Stays set for the whole setup, so the Value assignment below, and any ValueChanged
			// it triggers, is not taken as a user validation; the finally block clears it even if
			// a converter or editor lookup throws.
			_settingInitialValue = true;
			try
			{
				PropertyDescriptor pd = tableColumn.PropertyDescriptor;
				// Columns without a PropertyDescriptor skip the type, converter, editor and format
				// setup and only receive the raw value and the appearance settings.
				if (pd != null)
				{
					InternalDescriptorContext context = new InternalDescriptorContext(table.GetValueAt(row), 
						tableColumn.PropertyDescriptor);
					_editor.Context = context;
					// If the column's property type differs from the last edited type, the
					// converter and editor are both replaced and marked as defaults again; for the
					// same type only those still at their defaults are refreshed. Example: editing
					// an int column right after a string column takes the first branch.
					bool sametype = _editor.EditedType == tableColumn.PropertyDescriptor.PropertyType;
					if (!sametype)
					{
						_editor.EditedType = tableColumn.PropertyDescriptor.PropertyType;
						_editor.Converter = tableColumn.GetTypeConverter();
						_editor.Editor = (UITypeEditor) tableColumn.PropertyDescriptor.GetEditor(
							typeof(UITypeEditor));
						_defaultConverter = _defaultEditor = true;
					}
					else
					{
						if (_defaultConverter)
							_editor.Converter = tableColumn.GetTypeConverter();
						if (_defaultEditor)
						{
							_editor.Editor = (UITypeEditor) tableColumn.PropertyDescriptor.GetEditor(
								typeof(UITypeEditor));
						}
					}
					_editor.Format = tableColumn.EditFormat;
					_editor.FormatInfo = tableColumn.GetFormatProvider();
					_editor.Font = table.Font;
	    		}
				_editor.Value = value;
			}
			finally
			{
				_settingInitialValue = false;
			}
			// Rows alternate colors by parity: rows 0 and 2 use BackColor, rows 1 and 3 use
			// AlternatingBackColor.
			_editor.BackColor = (row % 2 == 0) ? table.BackColor : table.AlternatingBackColor;
			_editor.RightToLeft = table.RightToLeft;
			_editor.TextAlign = ToHorizontalAlignment(tableColumn.TextAlign);
        
			// All text is selected so that typing replaces the current value.
			_editor.SelectionStart = 0;
			_editor.SelectionLength = _editor.Text.Length;
			return _editor;
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Property[@name='Editor']/*"/>
		public GenericValueEditor Editor
		{
			get
			{
				return _editor;
			}
		}

		/// <summary>
		/// Near maps to Left and Center maps to Center; Far and any other value fall through to
		/// Right.
		/// </summary>
		private static HorizontalAlignment ToHorizontalAlignment(StringAlignment align) 
		{
			switch (align) 
			{
				case StringAlignment.Center:
					return HorizontalAlignment.Center;
				case StringAlignment.Near:
					return HorizontalAlignment.Left;
				default:
					return HorizontalAlignment.Right;
			}
		}

		private bool _settingInitialValue = false;
        
		private void ValueChanged(object sender, ValueChangedEventArgs e)
		{
			// Only Validated changes made outside the initial load end the edit, raising
			// EditingValidated and then EditingStopped with the editor's own event args.
			if (!_settingInitialValue && e.Reason == ValueChangedReason.Validated)
			{
				OnEditingValidated(e);
				OnEditingStopped(e);
			}
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Method[@name='OnEditingStopped-void-EventArgs']/*"/>
		protected virtual void OnEditingStopped(EventArgs e)
		{
			if (EditingStopped != null)
				EditingStopped(this, e);
		}

		///<include file="Windows/Forms/DefaultTreeTableCellEditor.xml"
		///path="DefaultTreeTableCellEditor/Class/Method[@name='OnEditingValidated-void-EventArgs']/*"/>
		protected virtual void OnEditingValidated(EventArgs e)
		{
			if (EditingValidated != null)
				EditingValidated(this, e);
		}

		private void KeyPress(object sender, KeyPressEventArgs ke) 
		{
			// Enter and the Escape character are marked handled so the control does not process
			// them as typed characters; Enter itself is acted on in KeyDown.
			if (ke.KeyChar == '\r' || ke.KeyChar == (char)27)
				ke.Handled = true;
		}

		private void KeyDown(object sender, KeyEventArgs ke) 
		{
			// Enter ends editing directly by raising both events, without calling CommitText;
			// Escape raises nothing here.
			if (ke.KeyCode == Keys.Enter)
			{
				OnEditingValidated(ke);
				OnEditingStopped(ke);
			}
		}
	}
}
