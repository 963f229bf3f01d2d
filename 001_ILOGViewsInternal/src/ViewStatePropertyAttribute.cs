using System;
using System.ComponentModel;

namespace ILOG.Views.Internal
{
  /// <summary>
  /// Marks a property of a web control whose value is kept in the view
  /// state. A converter may be given with the type the value is stored as
  /// (a collection kept as text, for example).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ViewStatePropertyAttribute : Attribute
  {
    public ViewStatePropertyAttribute ()
    {
    }

    public ViewStatePropertyAttribute (Type converter, Type persisted)
    {
      _converter = converter;
      _persisted = persisted;
    }

    public Type Converter
    {
      get {
	return _converter;
      }
    }

    public Type PersistedType
    {
      get {
	return _persisted;
      }
    }

    private Type _converter;
    private Type _persisted;
  }
}
