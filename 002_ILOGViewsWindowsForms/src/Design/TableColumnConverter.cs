/*
 * Gives designer serialization an InstanceDescriptor for a TableColumn that calls its constructor
 * taking two strings, passing HeaderText and then MappingName.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace ILOG.Views.Windows.Forms.Design
{
    /// <summary>
    /// Lets a designer write a <see cref="TableColumn"/> as a call to its
    /// (headerText, mappingName) constructor, followed by its other properties.
    /// </summary>
    internal class TableColumnConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            TableColumn column = value as TableColumn;
            // Any other destination type, or a value that is not a TableColumn, falls through to
            // the base converter.
            if (destinationType == typeof(InstanceDescriptor) && column != null)
            {
                ConstructorInfo ctor = typeof(TableColumn).GetConstructor(new Type[] { typeof(string), typeof(string) });
                // The false completeness flag tells the serializer the constructor call does not
                // capture the whole object, so the remaining properties are written as separate
                // assignments.
                return new InstanceDescriptor(ctor, new object[] { column.HeaderText, column.MappingName }, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
