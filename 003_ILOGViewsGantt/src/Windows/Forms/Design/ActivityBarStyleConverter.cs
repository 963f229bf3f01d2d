/*
 * Lets the designer describe an activity bar style as a call to its type's public parameterless
 * constructor, leaving other conversions to the base TypeConverter.
 */
namespace ILOG.Views.Gantt.Windows.Forms.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    internal class ActivityBarStyleConverter : TypeConverter
    {
        public ActivityBarStyleConverter()
            : base()
        {
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TypeConverter:CanConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Type)"]/*'/>
        public override bool CanConvertTo(ITypeDescriptorContext context,
                                          Type destType)
        {
            // InstanceDescriptor is always accepted, whatever the context.
            if (destType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destType);
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TypeConverter:ConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,System.Object,System.Type)"]/*'/>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(InstanceDescriptor)) {
                ConstructorInfo info
                    = value.GetType().GetConstructor(new Type[] {});
                // Passing false for isComplete tells the designer the constructor alone does not
                // rebuild the object, so its properties are serialized separately.
                return new InstanceDescriptor(info, null, false);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
