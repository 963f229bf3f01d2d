/*
 * Saves a grid layout to XML and loads it back by reflecting over properties with TypeDescriptor.
 * XmlWrite walks the layout, then each sub-object named in XmlLayout.Parts, then the bands with
 * their columns, then the rows. For each object it writes only the settings that differ from a
 * newly constructed instance, with styles under a Styles element. XmlRead loads the XML into a
 * document and follows the same order, setting properties from invariant strings and creating
 * bands, columns and rows where the layout lacks them. XmlLayout holds the rules both sides share.
 * SaveLayout and LoadLayout set the styles and behaviors flags at the start of each call, and the
 * helpers read them afterwards.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI.WebControls;
using System.Xml;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Writes a layout as XML (UltraGridLayout.SaveLayout). Settings that differ from a new
	/// object's are attributes (behaviors), styles are child elements under Styles with their
	/// set properties (Font-Bold, Padding-Left and the like), sub-objects (Pager, GroupByBox ...)
	/// are elements, and under Bands each band with its columns, and under Rows the rows with
	/// their cells' values.
	/// </summary>
	internal class XmlWrite
	{
		/// <summary>
		/// Set on each SaveLayout call. Until then both are false, so WriteObject would write
		/// nothing.
		/// </summary>
		private bool styles, behaviors;

		internal void SaveLayout(UltraGridLayout lo, XmlTextWriter writer, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			this.styles = bWriteStyles;
			this.behaviors = bWriteBehaviors;
			writer.WriteStartElement("UltraGridLayout");
			// The layout's own settings become attributes of the root element. They are compared
			// with a new UltraGridLayout, so values still at their defaults are left out.
			this.WriteObject(writer, lo, new UltraGridLayout());
			foreach (string part in XmlLayout.Parts)
			{
				// A part whose Has-property returns false gets no element at all, while a part
				// with no Has-property is always written. CreateInstance with nonPublic true
				// builds the comparison object even when the part type's parameterless constructor
				// is not public.
				PropertyInfo has = typeof(UltraGridLayout).GetProperty("Has" + part);
				if (has != null && !(bool)has.GetValue(lo, null))
					continue;
				object value = XmlLayout.Property(lo, part).GetValue(lo);
				writer.WriteStartElement(part);
				this.WriteObject(writer, value, Activator.CreateInstance(value.GetType(), true));
				writer.WriteEndElement();
			}
			if (bWriteColumns)
			{
				writer.WriteStartElement("Bands");
				foreach (UltraGridBand band in lo.Bands)
					this.WriteBand(writer, band);
				writer.WriteEndElement();
			}
			if (bWriteData)
				this.WriteRows(writer, lo.Rows);
			writer.WriteEndElement();
			// Pushes the buffered output to the underlying stream. The writer is left open for the
			// caller.
			writer.Flush();
		}

		private void WriteBand(XmlTextWriter writer, UltraGridBand band)
		{
			writer.WriteStartElement("Band");
			this.WriteObject(writer, band, new UltraGridBand());
			writer.WriteStartElement("Columns");
			foreach (UltraGridColumn column in band.Columns)
			{
				writer.WriteStartElement("Column");
				// The marker is written before WriteObject because WriteObject may open a Styles
				// child element, after which no more attributes can be added. XmlRead uses the
				// marker to create a TemplatedColumn instead of an UltraGridColumn.
				if (column is TemplatedColumn)
					writer.WriteAttributeString("Templated", "True");
				this.WriteObject(writer, column, new UltraGridColumn());
				writer.WriteStartElement("Header");
				// The header and footer are compared with those of a new column, so only their
				// changed settings appear. Every column writes a Header element, but a Footer only
				// when HasFooter is true.
				this.WriteObject(writer, column.Header, new UltraGridColumn().Header);
				writer.WriteEndElement();
				if (column.HasFooter)
				{
					writer.WriteStartElement("Footer");
					this.WriteObject(writer, column.Footer, new UltraGridColumn().Footer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// Sort order is stored as column indexes joined by commas: sorting by column 2 and
			// then column 0 gives "2,0". With no sorted columns the element is empty.
			string[] sorted = new string[band.SortedColumns.Count];
			for (int i = 0; i < sorted.Length; i++)
				sorted[i] = band.SortedColumns[i].Index.ToString();
			writer.WriteElementString("SortedColumns", string.Join(",", sorted));
			writer.WriteEndElement();
		}

		/// <summary>
		/// The settings of obj that differ from fresh's, as attributes (when behaviors are
		/// written), then its styles (when styles are written).
		/// </summary>
		private void WriteObject(XmlTextWriter writer, object obj, object fresh)
		{
			// Settings go first because they are attributes, and attributes must precede the
			// Styles child element written below.
			if (this.behaviors)
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
					if (XmlLayout.IsSetting(property))
						WriteDifference(writer, property.Name, property.Converter, property.GetValue(obj), property.GetValue(fresh));
			if (!this.styles)
				return;
			// The Styles wrapper is opened only at the first non-empty style, so an object without
			// styles gets no empty element.
			bool open = false;
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
			{
				// HasStyle is tested before the value is read, so GetValue is never called for a
				// style that is not set up.
				if (property.PropertyType != typeof(GridItemStyle) || !XmlLayout.HasStyle(obj, property.Name) || ((GridItemStyle)property.GetValue(obj)).IsEmpty(true))
					continue;
				if (!open)
					writer.WriteStartElement("Styles");
				open = true;
				writer.WriteStartElement(property.Name);
				WriteStyle(writer, (GridItemStyle)property.GetValue(obj));
				writer.WriteEndElement();
			}
			if (open)
				writer.WriteEndElement();
		}

		private static void WriteStyle(XmlTextWriter writer, GridItemStyle style)
		{
			// The baseline is a new style. Properties of the types in XmlLayout.Expanded are
			// written one inner setting at a time, named like "Font-Bold", each compared with the
			// same inner setting of the new style.
			GridItemStyle fresh = new GridItemStyle();
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(style))
			{
				if (XmlLayout.IsSetting(property))
					WriteDifference(writer, property.Name, property.Converter, property.GetValue(style), property.GetValue(fresh));
				else if (Array.IndexOf(XmlLayout.Expanded, property.PropertyType) >= 0)
					foreach (PropertyDescriptor inner in TypeDescriptor.GetProperties(property.PropertyType))
						if (XmlLayout.IsSetting(inner))
							WriteDifference(writer, property.Name + "-" + inner.Name, inner.Converter, inner.GetValue(property.GetValue(style)), inner.GetValue(property.GetValue(fresh)));
			}
		}

		private static void WriteDifference(XmlTextWriter writer, string name, TypeConverter converter, object value, object freshValue)
		{
			// A null value writes nothing, and neither does a value equal to the baseline. String
			// arrays are compared by their joined text, because Equals on two arrays compares
			// references: {"a","b"} against a separate {"a","b"} gives "a,b" on both sides and is
			// skipped.
			if (value == null || value.Equals(freshValue) || (value is string[] && string.Join(",", (string[])value) == string.Join(",", (string[])freshValue)))
				return;
			// The invariant form keeps the output independent of the server culture. XmlRead reads
			// it back with ConvertFromInvariantString.
			writer.WriteAttributeString(name, converter.ConvertToInvariantString(value));
		}

		private void WriteRows(XmlTextWriter writer, RowsCollection rows)
		{
			writer.WriteStartElement("Rows");
			foreach (UltraGridRow row in rows)
			{
				GroupByRow groupByRow = row as GroupByRow;
				// A group-by row records its grouped column by Key, and XmlRead resolves that Key
				// with FromKey in the band.
				writer.WriteStartElement(groupByRow == null ? "Row" : "GroupByRow");
				if (groupByRow != null && groupByRow.Column != null)
					writer.WriteAttributeString("Column", groupByRow.Column.Key);
				if (row.DataKey != null)
				{
					// The key's type name is stored next to its text so that reading can find a
					// converter through Type.GetType.
					writer.WriteAttributeString("DataKey", TypeDescriptor.GetConverter(row.DataKey).ConvertToInvariantString(row.DataKey));
					writer.WriteAttributeString("DataKeyType", row.DataKey.GetType().FullName);
				}
				if (row.Expanded)
					writer.WriteAttributeString("Expanded", "True");
				foreach (UltraGridCell cell in row.Cells)
				{
					writer.WriteStartElement("Cell");
					// A cell with a null value still writes an empty Cell element, so on reading
					// the cell positions stay matched to their columns.
					if (cell.Value != null)
						writer.WriteAttributeString("Value", TypeDescriptor.GetConverter(cell.Value).ConvertToInvariantString(cell.Value));
					writer.WriteEndElement();
				}
				// Child rows are nested inside the row element, after its cells.
				if (row.HasChildRows)
					this.WriteRows(writer, row.Rows);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Reads a layout written by XmlWrite into a layout (UltraGridLayout.LoadLayout): the
	/// settings, styles and sub-objects of the layout, the bands and columns (made where the
	/// layout lacks them) and the rows.
	/// </summary>
	internal class XmlRead
	{
		/// <summary>
		/// Set on each LoadLayout call and read by ReadObject.
		/// </summary>
		private bool styles, behaviors;

		internal void LoadLayout(UltraGridLayout lo, XmlTextReader reader, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			this.styles = bReadStyles;
			this.behaviors = bReadBehaviors;
			XmlDocument document = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities that the document
			// refers to.
			document.XmlResolver = null;
			document.Load(reader);
			XmlElement root = document.DocumentElement;
			this.ReadObject(root, lo);
			foreach (string part in XmlLayout.Parts)
			{
				// A missing part leaves the layout's current sub-object unchanged. A present part
				// is read into the existing object returned by the property rather than into a new
				// one.
				XmlElement element = root[part];
				if (element != null)
					this.ReadObject(element, XmlLayout.Property(lo, part).GetValue(lo));
			}
			XmlElement bands = root["Bands"];
			if (bReadColumns && bands != null)
			{
				// Bands are matched by position: the nth Band element fills lo.Bands[n]. A null at
				// that index means the layout has fewer bands, so a new band is appended. The
				// layout is assigned before ReadBand.
				int b = 0;
				foreach (XmlElement element in bands.GetElementsByTagName("Band"))
				{
					if (lo.Bands[b] == null)
						lo.Bands.Add(new UltraGridBand(lo.IsTrackingViewState));
					lo.Bands[b].Layout = lo;
					this.ReadBand(element, lo.Bands[b++]);
				}
			}
			XmlElement rows = root["Rows"];
			if (bReadData && rows != null)
			{
				// Existing rows are cleared and the root collection is tied to band 0 before
				// reading. A cell finds its column through its row's band, so the columns must be
				// reachable while values are converted.
				lo.Rows.Clear();
				lo.Rows.Band = lo.Bands[0];
				ReadRows(rows, lo.Rows, lo);
			}
		}

		private void ReadBand(XmlElement element, UltraGridBand band)
		{
			this.ReadObject(element, band);
			int c = 0;
			// Columns are matched by position, counting only element children, so whitespace or
			// comment nodes do not shift c. The Templated marker decides which column type is
			// created for a missing column.
			foreach (XmlNode node in element["Columns"].ChildNodes)
			{
				XmlElement columnElement = node as XmlElement;
				if (columnElement == null)
					continue;
				UltraGridColumn column = band.Columns[c];
				if (column == null)
				{
					column = columnElement.GetAttribute("Templated") == "True" ? new TemplatedColumn(band.IsTrackingViewState) : new UltraGridColumn(band.IsTrackingViewState);
					band.Columns.Add(column);
				}
				this.ReadObject(columnElement, column);
				if (columnElement["Header"] != null)
					this.ReadObject(columnElement["Header"], column.Header);
				if (columnElement["Footer"] != null)
					this.ReadObject(columnElement["Footer"], column.Footer);
				c++;
			}
			XmlElement sorted = element["SortedColumns"];
			if (sorted != null)
			{
				// The old sort is replaced. Empty text splits into a single "" that the length
				// test skips, and an index with no matching column is dropped. For example, "2,0"
				// adds column 2 and then column 0.
				band.SortedColumns.Clear();
				foreach (string index in sorted.InnerText.Split(','))
					if (index.Length > 0 && band.Columns[int.Parse(index)] != null)
						band.SortedColumns.Add(band.Columns[int.Parse(index)]);
			}
		}

		private void ReadObject(XmlElement element, object obj)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
			// Each attribute is matched to a property by name. Attributes that match no property,
			// or a property that is not a setting, are ignored.
			if (this.behaviors)
			{
				foreach (XmlAttribute attribute in element.Attributes)
				{
					PropertyDescriptor property = properties.Find(attribute.Name, false);
					if (property != null && XmlLayout.IsSetting(property))
						property.SetValue(obj, property.Converter.ConvertFromInvariantString(attribute.Value));
				}
			}
			XmlElement styleElements = element["Styles"];
			if (!this.styles || styleElements == null)
				return;
			foreach (XmlNode node in styleElements.ChildNodes)
			{
				// Each child element of Styles is matched by name to a GridItemStyle property and
				// read into the style object that property already returns.
				PropertyDescriptor property = node is XmlElement ? properties.Find(node.Name, false) : null;
				if (property != null && property.PropertyType == typeof(GridItemStyle))
					ReadStyle((XmlElement)node, (GridItemStyle)property.GetValue(obj));
			}
		}

		private static void ReadStyle(XmlElement element, GridItemStyle style)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(style);
			foreach (XmlAttribute attribute in element.Attributes)
			{
				// A hyphenated name such as "Font-Bold" first gets the inner object from the
				// style's Font property and then sets Bold on that object. A plain name sets the
				// property on the style itself.
				string[] names = attribute.Name.Split('-');
				PropertyDescriptor property = properties.Find(names[0], false);
				if (property == null)
					continue;
				object target = style;
				if (names.Length == 2)
				{
					target = property.GetValue(style);
					property = TypeDescriptor.GetProperties(target).Find(names[1], false);
				}
				if (property != null && XmlLayout.IsSetting(property))
					property.SetValue(target, property.Converter.ConvertFromInvariantString(attribute.Value));
			}
		}

		private static void ReadRows(XmlElement element, RowsCollection rows, UltraGridLayout lo)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement rowElement = node as XmlElement;
				if (rowElement == null)
					continue;
				UltraGridRow row = rowElement.Name == "GroupByRow" ? new GroupByRow(lo.IsTrackingViewState) : new UltraGridRow(lo.IsTrackingViewState);
				// The row joins the collection before its cells are read. This ties the row to the
				// collection's band, which cell.Column then uses.
				rows.Add(row, false, false);
				if (row is GroupByRow && rowElement.HasAttribute("Column"))
					((GroupByRow)row).Column = rows.Band.Columns.FromKey(rowElement.GetAttribute("Column"));
				if (rowElement.HasAttribute("DataKey"))
					row.DataKey = TypeDescriptor.GetConverter(Type.GetType(rowElement.GetAttribute("DataKeyType"))).ConvertFromInvariantString(rowElement.GetAttribute("DataKey"));
				// Every row gets a value here, false when the attribute is absent, because the
				// writer only writes Expanded when it is true.
				row.Expanded = rowElement.GetAttribute("Expanded") == "True";
				foreach (XmlNode cellNode in rowElement.ChildNodes)
				{
					XmlElement cellElement = cellNode as XmlElement;
					if (cellElement == null || cellElement.Name != "Cell")
						continue;
					// The cell is added before the Value test, so a Cell without a value still
					// takes its position and later cells stay aligned with their columns. Without
					// a column, or when the DataType name does not resolve to a type, the text is
					// kept as a string.
					UltraGridCell cell = row.Cells.Add();
					UltraGridColumn column = cell.Column;
					if (!cellElement.HasAttribute("Value"))
						continue;
					string text = cellElement.GetAttribute("Value");
					Type type = column == null ? null : Type.GetType(column.DataType);
					cell.Value = type == null ? text : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
				}
				if (rowElement["Rows"] != null)
					ReadRows(rowElement["Rows"], row.Rows, lo);
			}
		}
	}

	internal sealed class XmlLayout
	{
		/// <summary>
		/// The layout's sub-objects, each written as an element of its name.
		/// </summary>
		internal static readonly string[] Parts = { "Pager", "AddNewBox", "GroupByBox", "ActivationObject", "Strings", "ImageUrls", "ClientSideEvents" };

		/// <summary>
		/// Style properties written property by property (Font-Bold, Padding-Left ...).
		/// </summary>
		internal static readonly Type[] Expanded = { typeof(FontInfo), typeof(PaddingInfo), typeof(BorderDetails) };

		private XmlLayout()
		{
		}

		/// <summary>
		/// Looks a property up by exact name and returns null when there is none.
		/// </summary>
		internal static PropertyDescriptor Property(object obj, string name)
		{
			return TypeDescriptor.GetProperties(obj)[name];
		}

		/// <summary>
		/// A writable property whose value round-trips through text.
		/// </summary>
		internal static bool IsSetting(PropertyDescriptor property)
		{
			// Read-only, hidden and object-typed properties are never settings. A string property
			// always is. Any other type needs a converter that goes both to and from string and is
			// not an ExpandableObjectConverter, which leaves composite objects out.
			if (property.IsReadOnly || property.SerializationVisibility == DesignerSerializationVisibility.Hidden || property.PropertyType == typeof(object))
				return false;
			TypeConverter converter = property.Converter;
			return property.PropertyType == typeof(string) || (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)) && !(converter is ExpandableObjectConverter));
		}

		/// <summary>
		/// Whether obj has the style of the name set up (its Has-property, or a style of a grid
		/// object made on first use).
		/// </summary>
		internal static bool HasStyle(object obj, string name)
		{
			// Grid state objects answer for themselves. Other objects use their Has-property, or,
			// when they have none, count the style as set when it is not empty.
			if (obj is StateObject)
				return ((StateObject)obj).HasStyle(name);
			PropertyInfo has = obj.GetType().GetProperty("Has" + name);
			return has == null ? !((GridItemStyle)Property(obj, name).GetValue(obj)).IsEmpty(true) : (bool)has.GetValue(obj, null);
		}
	}
}
