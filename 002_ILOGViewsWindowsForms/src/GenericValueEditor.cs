/*
 * Edits a value of any type in a text box, keeping the typed value apart from the displayed Text.
 * Setting Value, or choosing a value in a UITypeEditor, formats it into Text. CommitText parses
 * Text back through the effective converter; it runs on Return, on validation and before the
 * editor opens. ValueChanged carries a reason telling these paths apart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// A text box that edits a value of any type: the value is shown through its Format and
    /// FormatInfo (or its Converter), and the text is turned back into a value of EditedType
    /// through the Converter. F4 or Alt+Down opens the value's UITypeEditor, if any.
    /// </summary>
    [ToolboxItem(false)]
    public class GenericValueEditor : TextBox
    {
        private object _value;
        private Type _editedType = typeof(string);
        private TypeConverter _converter;
        private UITypeEditor _editor;
        private string _format = string.Empty;
        private IFormatProvider _formatInfo;
        private ITypeDescriptorContext _context;
        private Point _textOffset = Point.Empty;

        public GenericValueEditor()
        {
        }

        /// <summary>
        /// Occurs when Value changes; the reason tells a committed text from other changes.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return _value; }
            set { SetValue(value, ValueChangedReason.Unknown); }
        }

        private void SetValue(object value, ValueChangedReason reason)
        {
            // Text is rewritten even for an equal value, but ValueChanged fires only on a change.
            // Equality uses object.Equals, so two equal boxed values count as unchanged.
            bool changed = !object.Equals(_value, value);
            _value = value;
            Text = ValueToText(value);
            if (changed)
                OnValueChanged(new ValueChangedEventArgs(reason));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EditedType
        {
            get { return _editedType; }
            // A null type falls back to string, so the converter lookup and CommitText never see a
            // null type.
            set { _editedType = value == null ? typeof(string) : value; }
        }

        /// <summary>
        /// The converter between text and values; when unset, the converter of EditedType.
        /// </summary>
        [DefaultValue(null)]
        public TypeConverter Converter
        {
            get { return _converter; }
            set { _converter = value; }
        }

        [DefaultValue(null)]
        public UITypeEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        [DefaultValue("")]
        public string Format
        {
            get { return _format; }
            set { _format = value == null ? string.Empty : value; }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public IFormatProvider FormatInfo
        {
            get { return _formatInfo; }
            set { _formatInfo = value; }
        }

        /// <summary>
        /// How far the text is set in from the bounds given to the editor.
        /// </summary>
        public Point TextOffset
        {
            get { return _textOffset; }
            set { _textOffset = value; }
        }

        private TypeConverter EffectiveConverter
        {
            get { return _converter != null ? _converter : TypeDescriptor.GetConverter(_editedType); }
        }

        private CultureInfo Culture
        {
            // A FormatInfo that is not a CultureInfo, such as a NumberFormatInfo, is still used
            // for Format output, but converters then get the current culture.
            get { return _formatInfo as CultureInfo != null ? (CultureInfo)_formatInfo : CultureInfo.CurrentCulture; }
        }

        private string ValueToText(object value)
        {
            if (value == null)
                return string.Empty;
            // An explicit Format applies only to IFormattable values. For example, Format "N2" on
            // 1234.5 under an English culture shows 1,234.50.
            if (_format.Length != 0 && value is IFormattable)
                return ((IFormattable)value).ToString(_format, _formatInfo != null ? _formatInfo : Culture);
            TypeConverter converter = EffectiveConverter;
            if (converter.CanConvertTo(_context, typeof(string)))
                return converter.ConvertToString(_context, Culture, value);
            return value.ToString();
        }

        /// <summary>
        /// Turns the text into a value of EditedType. Returns false, keeping Value, when the text
        /// cannot be converted.
        /// </summary>
        public bool CommitText()
        {
            object value;
            try
            {
                // Strings are taken as typed. Empty text gives null for a reference type, while a
                // value type always goes through the converter.
                if (_editedType == typeof(string))
                    value = Text;
                else if (Text.Length == 0 && !_editedType.IsValueType)
                    value = null;
                else
                    value = EffectiveConverter.ConvertFromString(_context, Culture, Text);
            }
            catch (Exception)
            {
                // Any conversion exception returns false; Value keeps its old content and Text
                // stays as the user typed it.
                return false;
            }
            // A result not assignable to EditedType is also rejected, so after a successful commit
            // Value is null or of EditedType.
            if (value != null && !_editedType.IsInstanceOfType(value))
                return false;
            // No event is raised here; OnKeyDown and OnValidated raise ValueChanged with their own
            // reason.
            _value = value;
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return commits the text before the key reaches the other handlers, so they read
            // the new Value.
            if (e.KeyCode == Keys.Enter && CommitText())
                OnValueChanged(new ValueChangedEventArgs(ValueChangedReason.Return));
            else if (_editor != null && (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)))
            {
                EditWithEditor();
                // The key is consumed and never reaches the base handler.
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // A text that does not convert cancels validation, keeping focus until it is
            // corrected. A validation already cancelled by a handler skips the commit.
            if (!e.Cancel && !CommitText())
                e.Cancel = true;
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // Raised after each successful validation, even when the committed value equals the
            // old one.
            OnValueChanged(new ValueChangedEventArgs(ValueChangedReason.Validated));
        }

        private void EditWithEditor()
        {
            // Committing first lets the editor start from the text just typed. If that text is
            // invalid, the previous Value is passed instead.
            CommitText();
            object value = _editor.EditValue(_context, new EditorService(this), _value);
            if (!object.Equals(value, _value))
                SetValue(value, ValueChangedReason.UITypeEditor);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The box sits TextOffset inside the given bounds and shrinks by that amount, clamped
            // at zero. For example, bounds at 10,20 sized 100x20 with offset 3,2 become 13,22
            // sized 97x18.
            base.SetBoundsCore(x + _textOffset.X, y + _textOffset.Y,
                Math.Max(0, width - _textOffset.X), Math.Max(0, height - _textOffset.Y), specified);
        }

        /// <summary>
        /// The services a UITypeEditor asks of its host: a drop-down shown under the editor, or a
        /// dialog.
        /// </summary>
        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            private GenericValueEditor _owner;
            private Form _dropDown;

            public EditorService(GenericValueEditor owner)
            {
                _owner = owner;
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void DropDownControl(Control control)
            {
                _dropDown = new Form();
                _dropDown.FormBorderStyle = FormBorderStyle.None;
                _dropDown.ShowInTaskbar = false;
                _dropDown.StartPosition = FormStartPosition.Manual;
                _dropDown.Location = _owner.PointToScreen(new Point(0, _owner.Height));
                _dropDown.ClientSize = control.Size;
                _dropDown.Controls.Add(control);
                _dropDown.Deactivate += delegate { CloseDropDown(); };
                // ShowDialog blocks until CloseDropDown hides the form, which happens when the
                // editor asks or the form loses activation.
                _dropDown.ShowDialog(_owner);
                // The control is detached first so that disposing the form does not dispose the
                // editor's control.
                _dropDown.Controls.Remove(control);
                _dropDown.Dispose();
                _dropDown = null;
            }

            public void CloseDropDown()
            {
                if (_dropDown != null)
                    _dropDown.Hide();
            }

            public DialogResult ShowDialog(Form dialog)
            {
                return dialog.ShowDialog(_owner);
            }
        }
    }
}
