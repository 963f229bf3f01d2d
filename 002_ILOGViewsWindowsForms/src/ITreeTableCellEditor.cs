using System;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// A cell editor is the Views component that serves to edit cell values
  /// lying in an &lt;TreeTable&gt;.
  /// The default cell editor for a table is a GenericTreeTableCellEditor.
  /// You can customize this cell editor by subclassing it and overriding
  /// the &lt;StartEditing&gt; member function to provide different behaviors.
  /// </summary>
  public interface ITreeTableCellEditor {
    /// <summary>
    /// Occurs when editing has been stopped.
    /// </summary>
    event EventHandler EditingStopped;

    /// <summary>
    /// Occurs when a value has been validated.
    /// </summary>
    event EventHandler EditingValidated;

    /// <summary>
    /// Gets the value of the edit cell.
    /// </summary>
    Object Value { get; }

    /// <summary>
    /// Validates the edited value.
    /// </summary>
    void ValidateEditing();

    /// <summary>
    /// Stops edition.
    /// </summary>
    void StopEditing();

    /// <summary>
    /// Returns the control used to edit the value held by a cell.
    /// </summary>
    /// <param name="table">The table that asks for a cell editing control.</param>
    /// <param name="value">The value of the cell being edited.</param>
    /// <param name="isSelected">Whether the cell is selected or not.</param>
    /// <param name="row">The row of the cell being edited.</param>
    /// <param name="column">The column of the cell being edited.</param>
    /// <returns>A control for editing a table cell value.</returns>
    Control GetEditorControl(TreeTable table, Object value, bool isSelected, int row, int column);
  }
}
