using System;
using System.ComponentModel;
using System.Text;
namespace ILOG.Views.Windows.Forms {
  /// <summary>
  ///  Represents a default row group that uses mappingName if set or the object row's
  ///  <see cref="M:System.Object.ToString"/> method otherwise.
  /// </summary>
  /// <remarks>
  /// You can use the <see cref="M:ILOG.Views.Windows.Forms.DefaultRowGroup.ConvertToString(System.Object,System.String)"/> method 
  /// that is called by the <see cref="M:System.Object.ToString"/> method of this class to modify the
  /// behavior of default group. For example: <br/>
  /// <br/><c>class CustomGroup : DefaultRowGroup {<br/></c>
  /// <c>  ...<br/></c>
  /// <c>  protected override string ConvertToString(object value, string mappingName) {<br/></c>
  /// <c>      Country country = value as Country;<br/></c>
  /// <c>      if (country != null)  { // format string depending on type of value<br/></c>
  /// <c>         if (mappingName == "Europe")<br/></c>
  /// <c>            return "Country of Europe";<br/></c>
  /// <c>         else if (mappingName == "America")<br/></c>
  /// <c>            return "Country of America";<br/></c>
  /// <c>      }<br/></c>
  /// <c>      return base.ConvertToString(value, mappingName);<br/></c>
  /// <c>   }<br/></c>
  /// <c>}<br/></c>
  /// </remarks>
  public class DefaultRowGroup : IRowGroup {
    string[] _mappingNames;
    PropertyDescriptorCollection _pds;
    /// <summary>
    /// DefaultRowGroup constructor.
    /// </summary>
    /// <param name="mappingName">The name of a column to use when grouping.</param> 
    /// <remarks>If <paramref name="mappingName"/> is not set, group is defined by the parent row's
    /// <see cref="M:System.Object.ToString"/> method.
    /// </remarks>
    public DefaultRowGroup(string mappingName) {
      if (mappingName == null || mappingName.Length == 0) {
        MappingNames = null;
        return;
      }
      string[] mappingNames = new string[1];
      mappingNames[0] = mappingName;
      MappingNames = mappingNames;
    }
    /// <summary>
    /// DefaultRowGroup constructor.
    /// </summary>
    /// <param name="mappingNames">
    /// The <see cref="T:System.String"/> array designating the names of the columns to use as keys.
    /// </param>
    public DefaultRowGroup(string[] mappingNames) {
      MappingNames = mappingNames;
    }
    /// <summary>
    /// Gets or sets the names of the columns to use in the grouping rows.
    /// </summary>
    /// <remarks>
    /// If the first name corresponds to a row in the grouping, and the second
    /// name corresponds to another row value under the parent grouping, the group
    /// will be nested in the tree. There are many names as level of grouping. If you
    /// need a third name, for example, the second and third column names must both 
     /// correspond to a row on which you group.
    /// </remarks>
    public string[] MappingNames {
      get { return _mappingNames; }
      set {
        _mappingNames = value;
        // The cached property descriptors belong to the old names, so they are dropped and looked
        // up again on the next GetGroup call.
        _pds = null;
        OnRowGroupChanged();
      }
    }
    /// <summary>
    /// This method is called by the <see cref="M:System.Object.ToString"/> method of this
    /// instance.
    /// </summary>
    /// <param name="value">The value of <see cref="P:ILOG.Views.Windows.Forms.DefaultRowGroup.MappingNames"/>.</param>
    /// <param name="mappingName">The name of the mapping corresponding to value.</param>
    /// <returns>A <see cref="T:System.String"/> that represents the group.</returns>
    protected virtual string ConvertToString(object value, string mappingName) {
      // A null value (a row with an empty cell) reads as an empty string.
      return mappingName + " : " + value;
    }
    /// <summary>
    /// Occurs when the group changes.
    /// </summary>
    public event EventHandler RowGroupChanged;
    /// <summary>
    /// Raises the <see cref="E:ILOG.Views.Windows.Forms.DefaultRowGroup.RowGroupChanged"/> event. 
    /// </summary>
    /// <remarks>
    /// This method is called every time the <see cref="P:ILOG.Views.Windows.Forms.DefaultRowGroup.MappingNames"/> property is
    /// changed. 
    /// </remarks> 
    protected virtual void OnRowGroupChanged() {
      if (RowGroupChanged != null) {
        RowGroupChanged(this, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Determines the group that the specified row belongs to.
    /// </summary>
    /// <param name="view">
    /// The TreeModelView under which the grouping is
    /// happening. 
    /// </param> 
    /// <param name="row">The row (node) that you determine the group that a row belongs to.</param>
    /// <returns>
    /// An <see cref="T:System.Object"/> that represents the row group; if the return object
    /// is the same row, the grouping function stops, i.e. the function doesn't
    /// create nested groups for this row.
    /// </returns>
    public object GetGroup(TreeModelView view, object row) {
      // With no mapping names there is no grouping at all, so every row gets a null group.
      if (_mappingNames == null || _mappingNames.Length == 0) {
        return null;
      }
      InternalGroup grp = row as InternalGroup;
      // Rows reach here first and get a group keyed by every mapped column; the groups returned
      // are passed back in, and each pass drops the last key to climb one level, so three names
      // give three nested levels.
      if (grp == null) { // A not yet group object is a row node, i.e. a group must be created
        object[] values = new object[_mappingNames.Length];
        for (int i = 0; i < _mappingNames.Length; i++) { 
          // The property set is looked up once, from the first row seen, and cached until
          // MappingNames changes; rows of a different type are then resolved against that first
          // row's properties.
          if (_pds == null) {
             _pds = TypeDescriptor.GetProperties(row); 
          }
          PropertyDescriptor pd = _pds[_mappingNames[i]];
          if (pd == null) {
            // A mapping name with no matching property is a configuration error, so it throws
            // instead of silently putting the row into a null group.
            throw new MissingMemberException("The " + _mappingNames[i]
                                             + " property is not defined on " + row.GetType());
          }
          values[i] = pd.GetValue(row);
        }
        return new InternalGroup(this, values);
      } else {
        return grp.CreateParentGroup();
      }
    }
    class InternalGroup : IComparable {
      /// <summary>
      /// The ID joins the key values with this separator, so values ("A", "B") give the ID "A
      /// _-&gt;_ B".
      /// </summary>
      private static readonly string _GroupIDSeparator = " _->_ ";
      private DefaultRowGroup _group;
      private object[] _values;
      private string _id;
      private int _hashCode = 0;
      public InternalGroup(DefaultRowGroup group, object[] values) {
        // An empty key list has no last value for Value or ToString, so it is refused.
        if (values.Length == 0)
          throw new ArgumentException("InternalGroup : values.Length == 0 !");
        _values = values;
        _group = group;
        StringBuilder builder = new StringBuilder();
        for (int i=0; i<_values.Length; i++) {
          object obj = _values[i];
          // The hash is the sum of the value hashes, so equal key lists always hash alike; a null
          // key value adds nothing.
          if (obj != null)
            _hashCode += obj.GetHashCode();
          builder.Append(obj); 
          if (i != _values.Length - 1) {
            builder.Append(_GroupIDSeparator); 
          } 
        }
        _id = builder.ToString();
      }
      public string ID {
        get { return _id; }
      }
      public object[] Values {
        get { return _values; }
      }
      public object Value {
        get { return _values[_values.Length - 1]; }
      }
      public override bool Equals(object obj) {
        if (!(obj is InternalGroup)) {
          return false;
        }
        InternalGroup group2 = (InternalGroup)obj;
        // Checking the cached hash and the length first rejects most unequal groups before any
        // values are compared.
        if (group2._hashCode != _hashCode || _values.Length != group2._values.Length) {
          return false;
        }
        // Values are compared from the deepest level up, since sibling groups under one parent
        // differ only in their last values.
        for (int i = _values.Length-1; i>=0; i--) {
          if (!Object.Equals(_values[i],group2._values[i])) {
            return false;
          }
        }
        return true;
      }
      public override int GetHashCode() {
        return _hashCode;
      }
      public override string ToString() {
        // The label uses the mapping name at this group's own depth, so a two-value group shown
        // under three names is labelled with the second name.
        return _group.ConvertToString(Value, _group.MappingNames[_values.Length - 1]);
      }
      public object CreateParentGroup() {
        // A single-value group is a top-level group, and null tells the caller there is no parent
        // above it.
        if (_values.Length < 2) {
          return null;
        }
        object[] values = new object[_values.Length - 1];
        Array.Copy(_values, 0, values, 0, _values.Length-1);
        return new InternalGroup(_group, values);
      }
      public int CompareTo(object o) {
        InternalGroup group = (InternalGroup) o;
        IComparable value = Value as IComparable;
        if (value == null) {
          // Values that are not IComparable, and null values, are ordered by their string form
          // (null reads as an empty string); the cast throws if the other object is not an
          // InternalGroup.
          return Convert.ToString(Value).CompareTo(Convert.ToString(group.Value)); 
        } else {
          return value.CompareTo(group.Value); 
        }
      }
    }
  }
}
