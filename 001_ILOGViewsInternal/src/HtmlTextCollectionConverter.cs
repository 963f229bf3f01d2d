/*
 * Turns a collection into an XML fragment with one item element per entry, and turns such text
 * back into an ArrayList of newly created objects. ConvertTo writes each item's type name and, as
 * attributes, the properties that IsPersisted accepts and ShouldSerializeValue reports, as
 * invariant-culture text. ConvertFrom creates each item from its type attribute with a
 * parameterless constructor, then sets the matching persisted properties from the other
 * attributes. Both directions filter with IsPersisted, so only properties that can be read back
 * are written.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ILOG.Views.Internal
{
  /// <summary>
  /// Converts a collection to markup text and back: one element per item,
  /// naming the item's type and holding its serializable properties as
  /// attributes, for example
  /// &lt;item type="..." HeaderText="Name" Width="120" /&gt;.
  /// Converting back gives a list of new items.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class HtmlTextCollectionConverter : TypeConverter
  {
    public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof (string) || base.CanConvertTo (context, destinationType);
    }

    public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof (string) || base.CanConvertFrom (context, sourceType);
    }

    public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture,
				      object value, Type destinationType)
    {
      if (destinationType != typeof (string) || !(value is ICollection))
	return base.ConvertTo (context, culture, value, destinationType);
      StringWriter text = new StringWriter (CultureInfo.InvariantCulture);
      XmlWriterSettings settings = new XmlWriterSettings();
      // Fragment conformance allows several top-level item elements without a single root element.
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      using (XmlWriter writer = XmlWriter.Create (text, settings)) {
	foreach (object item in (ICollection) value) {
	  writer.WriteStartElement ("item");
	  // Only the full type name and the assembly's simple name are written, so Type.GetType in
	  // ConvertFrom resolves the type by those alone.
	  writer.WriteAttributeString ("type", item.GetType().FullName + ", " +
				       item.GetType().Assembly.GetName().Name);
	  foreach (PropertyDescriptor property in TypeDescriptor.GetProperties (item)) {
	    // Properties still at their default are left out, so when read back they keep the default
	    // of the new instance.
	    if (IsPersisted (property) && property.ShouldSerializeValue (item))
	      writer.WriteAttributeString (property.Name,
					   property.Converter.ConvertToInvariantString (property.GetValue (item)));
	  }
	  writer.WriteEndElement();
	}
      }
      return text.ToString();
    }

    public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      string text = value as string;
      if (text == null)
	return base.ConvertFrom (context, culture, value);
      ArrayList items = new ArrayList();
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      using (XmlReader reader = XmlReader.Create (new StringReader (text), settings)) {
	while (reader.Read()) {
	  if (reader.NodeType != XmlNodeType.Element)
	    continue;
	  // Every element must name its type: Type.GetType with throwOnError true throws when the type
	  // cannot be found, and CreateInstance throws when it has no parameterless constructor.
	  object item = Activator.CreateInstance (Type.GetType (reader.GetAttribute ("type"), true));
	  PropertyDescriptorCollection properties = TypeDescriptor.GetProperties (item);
	  // Every attribute, type included, is looked up by property name, and names without a
	  // persisted property are ignored.
	  while (reader.MoveToNextAttribute()) {
	    PropertyDescriptor property = properties[reader.Name];
	    if (property != null && IsPersisted (property))
	      property.SetValue (item, property.Converter.ConvertFromInvariantString (reader.Value));
	  }
	  items.Add (item);
	}
      }
      return items;
    }

    // Writable properties shown to serialization whose value goes to text and back.
    private static bool IsPersisted (PropertyDescriptor property)
    {
      return !property.IsReadOnly &&
	property.SerializationVisibility == DesignerSerializationVisibility.Visible &&
	property.Converter.CanConvertTo (typeof (string)) &&
	property.Converter.CanConvertFrom (typeof (string));
    }
  }
}
