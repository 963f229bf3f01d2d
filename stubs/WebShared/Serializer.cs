// Stand-in for the serializer of the maker's library (Infragistics.WebUI.Util.Serialization):
// reads control state written as control markup (LoadFromXml, used for the state a grid posts
// back) and saves and loads presets of a control's settings. Markup rules as in page markup:
// attributes are simple properties, unprefixed child elements are properties holding objects or
// collections, prefixed child elements (igtbl:StateChange) are objects added to the collection
// they sit in. The prefixes need not be declared.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Infragistics.WebUI.Util.Serialization
{
	/// <summary>
	/// A control whose settings can be saved as a preset. FilterDocument, when not null, names
	/// (as elements) the properties a preset may hold.
	/// </summary>
	public interface ISupportPresetSerialization
	{
		XmlDocument FilterDocument { get; }
	}

	/// <summary>
	/// Which settings a preset holds.
	/// </summary>
	public enum PresetType
	{
		All,
		Appearance,
		Behavior
	}

	public sealed class Serializer
	{
		private const int MaxDepth = 16;
		private static readonly Regex prefixes = new Regex(@"</?([A-Za-z_][\w.\-]*):[A-Za-z_]");
		private static readonly string[] appearanceCategories = { "Appearance", "Styles", "Layout", "Images" };

		private Serializer()
		{
		}

		#region Reading

		/// <summary>
		/// Applies the markup in xml to target; its root element stands for target. With reset,
		/// the properties target can reset go back to their defaults first.
		/// </summary>
		public static void LoadFromXml(object target, string xml, bool reset)
		{
			ReadObject(target, Parse(xml), reset, null, 0);
		}

		public static void LoadPreset(ISupportPresetSerialization target, string filePath, bool reset)
		{
			using (StreamReader reader = new StreamReader(filePath))
				LoadPreset(target, reader, reset);
		}

		public static void LoadPreset(ISupportPresetSerialization target, Stream stream, bool reset)
		{
			LoadPreset(target, new StreamReader(stream), reset);
		}

		public static void LoadPreset(ISupportPresetSerialization target, TextReader reader, bool reset)
		{
			XmlElement preset = Parse(reader.ReadToEnd());
			foreach (XmlNode node in preset.ChildNodes)
			{
				if (node is XmlElement)
				{
					ReadObject(target, (XmlElement)node, reset, target.FilterDocument, 0);
					return;
				}
			}
		}

		/// <summary>
		/// The markup's tag prefixes are declared by a wrapping element, so that undeclared
		/// prefixes such as igtbl: parse.
		/// </summary>
		private static XmlElement Parse(string xml)
		{
			StringBuilder root = new StringBuilder("<serializerRoot");
			ArrayList seen = new ArrayList();
			foreach (Match m in prefixes.Matches(xml))
			{
				string prefix = m.Groups[1].Value;
				if (prefix == "xml" || prefix == "xmlns" || seen.Contains(prefix))
					continue;
				seen.Add(prefix);
				root.Append(" xmlns:").Append(prefix).Append("=\"urn:").Append(prefix).Append("\"");
			}
			root.Append(">").Append(xml).Append("</serializerRoot>");
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(root.ToString());
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				if (node is XmlElement)
					return (XmlElement)node;
			throw new XmlException("No element to read.");
		}

		private static void ReadObject(object obj, XmlElement element, bool reset, XmlDocument filter, int depth)
		{
			if (obj == null || depth > MaxDepth)
				return;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			if (reset)
			{
				foreach (PropertyDescriptor prop in props)
					if (!prop.IsReadOnly && Allowed(prop, filter) && prop.CanResetValue(obj))
						prop.ResetValue(obj);
			}
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (attribute.Prefix == "xmlns" || attribute.Name == "xmlns")
					continue;
				PropertyDescriptor prop = props.Find(attribute.LocalName, true);
				if (prop != null && !prop.IsReadOnly && Allowed(prop, filter))
					prop.SetValue(obj, ConvertFrom(prop.PropertyType, prop.Converter, attribute.Value));
			}
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				if (child.Prefix.Length > 0)
				{
					AddItem(obj, child, filter, depth);
					continue;
				}
				PropertyDescriptor prop = props.Find(child.LocalName, true);
				if (prop == null || !Allowed(prop, filter))
					continue;
				object value = prop.GetValue(obj);
				if (IsSimple(prop) && !child.HasAttributes && !HasElements(child))
				{
					if (!prop.IsReadOnly)
						prop.SetValue(obj, ConvertFrom(prop.PropertyType, prop.Converter, child.InnerText));
					continue;
				}
				if (value == null && !prop.IsReadOnly)
				{
					value = Activator.CreateInstance(prop.PropertyType, true);
					prop.SetValue(obj, value);
				}
				ReadObject(value, child, reset, filter, depth + 1);
			}
		}

		/// <summary>
		/// Creates the object a prefixed element names and adds it to the collection. Its type is
		/// the parameter type of the collection's Add method, or the type of that name in the
		/// collection's assembly.
		/// </summary>
		private static void AddItem(object collection, XmlElement element, XmlDocument filter, int depth)
		{
			MethodInfo add = null;
			Type itemType = null;
			foreach (MethodInfo method in collection.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != "Add" || parameters.Length != 1)
					continue;
				Type parameterType = parameters[0].ParameterType;
				Type named = parameterType.Name == element.LocalName ? parameterType : FindType(collection.GetType().Assembly, element.LocalName);
				if (named != null && parameterType.IsAssignableFrom(named) && (add == null || parameterType != typeof(object)))
				{
					add = method;
					itemType = named;
				}
			}
			if (add == null)
				return;
			object item = Activator.CreateInstance(itemType, true);
			ReadObject(item, element, false, filter, depth + 1);
			add.Invoke(collection, new object[] { item });
		}

		private static Type FindType(Assembly assembly, string name)
		{
			foreach (Type type in assembly.GetTypes())
				if (type.Name == name && !type.IsAbstract)
					return type;
			return null;
		}

		private static bool HasElements(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement)
					return true;
			return false;
		}

		private static object ConvertFrom(Type type, TypeConverter converter, string text)
		{
			if (type == typeof(string) || type == typeof(object))
				return text;
			return converter.ConvertFromInvariantString(text);
		}

		#endregion

		#region Writing

		public static void SavePreset(ISupportPresetSerialization source, string filePath, string name, string desc, PresetType presetType)
		{
			using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
				SavePreset(source, writer, name, desc, presetType);
		}

		public static void SavePreset(ISupportPresetSerialization source, Stream stream, string name, string desc, PresetType presetType)
		{
			StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
			SavePreset(source, writer, name, desc, presetType);
			writer.Flush();
		}

		/// <summary>
		/// Writes &lt;Preset Name Description Type&gt; holding one element, named after the
		/// source's type, with the settings that differ from their defaults.
		/// </summary>
		public static void SavePreset(ISupportPresetSerialization source, TextWriter textWriter, string name, string desc, PresetType presetType)
		{
			XmlTextWriter writer = new XmlTextWriter(textWriter);
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("Preset");
			writer.WriteAttributeString("Name", name);
			writer.WriteAttributeString("Description", desc);
			writer.WriteAttributeString("Type", presetType.ToString());
			writer.WriteStartElement(source.GetType().Name);
			WriteObject(writer, source, presetType, source.FilterDocument, 0);
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Flush();
		}

		private static void WriteObject(XmlWriter writer, object obj, PresetType presetType, XmlDocument filter, int depth)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			ArrayList complex = new ArrayList();
			foreach (PropertyDescriptor prop in props)
			{
				if (prop.SerializationVisibility == DesignerSerializationVisibility.Hidden || !Allowed(prop, filter) || !Wanted(prop, presetType))
					continue;
				if (prop.SerializationVisibility == DesignerSerializationVisibility.Content)
					complex.Add(prop);
				else if (!prop.IsReadOnly && IsSimple(prop) && prop.ShouldSerializeValue(obj))
				{
					object value = prop.GetValue(obj);
					if (value != null)
						writer.WriteAttributeString(prop.Name, prop.Converter.ConvertToInvariantString(value));
				}
			}
			if (depth >= MaxDepth)
				return;
			foreach (PropertyDescriptor prop in complex)
			{
				object value = prop.GetValue(obj);
				if (value == null)
					continue;
				writer.WriteStartElement(prop.Name);
				WriteObject(writer, value, presetType, filter, depth + 1);
				writer.WriteEndElement();
			}
		}

		private static bool Wanted(PropertyDescriptor prop, PresetType presetType)
		{
			if (presetType == PresetType.All)
				return true;
			bool appearance = Array.IndexOf(appearanceCategories, prop.Category) >= 0;
			return presetType == PresetType.Appearance ? appearance : !appearance;
		}

		#endregion

		private static bool IsSimple(PropertyDescriptor prop)
		{
			return prop.PropertyType == typeof(string) || (prop.Converter.CanConvertFrom(typeof(string)) && prop.Converter.CanConvertTo(typeof(string)) && !(prop.Converter is ExpandableObjectConverter));
		}

		private static bool Allowed(PropertyDescriptor prop, XmlDocument filter)
		{
			return filter == null || filter.GetElementsByTagName(prop.Name).Count > 0;
		}
	}
}
