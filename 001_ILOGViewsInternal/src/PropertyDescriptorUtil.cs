using System;
using System.ComponentModel;

namespace ILOG.Views.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal static class PropertyDescriptorUtil
  {
    // The identifier of a row group: its "ID" property when it has one,
    // null otherwise.
    public static string GetGroupID (object group)
    {
      if (group == null)
	return null;
      PropertyDescriptor id = TypeDescriptor.GetProperties (group)["ID"];
      if (id == null)
	return null;
      object value = id.GetValue (group);
      return value == null ? null : value.ToString();
    }

    // A property is read-only for a node when its descriptor says so, or
    // when the node's own descriptor of the same property does (a node may
    // describe itself through ICustomTypeDescriptor or attributes).
    public static bool IsPropertyReadOnly (PropertyDescriptor property, object node)
    {
      if (property.IsReadOnly)
	return true;
      if (node == null)
	return false;
      PropertyDescriptor own = TypeDescriptor.GetProperties (node)[property.Name];
      return own != null && own.IsReadOnly;
    }
  }
}
