/*
 * Wraps one instance and one property descriptor as an ITypeDescriptorContext. SetValues can point
 * the same object at another cell, and ResetValues clears both fields. Container and GetService
 * reach the instance's site when the instance is a sited IComponent, and return null otherwise.
 * The change notifications do nothing, and OnComponentChanging returns true so that a change may
 * go ahead.
 */
using System;
using System.ComponentModel;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// The type descriptor context handed to converters and editors of a cell: the row's node
    /// and the column's property.
    /// </summary>
    internal class InternalDescriptorContext : ITypeDescriptorContext
    {
        private object _instance;
        private PropertyDescriptor _propertyDescriptor;

        public InternalDescriptorContext()
        {
        }

        public InternalDescriptorContext(object instance, PropertyDescriptor propertyDescriptor)
        {
            SetValues(instance, propertyDescriptor);
        }

        public void SetValues(object instance, PropertyDescriptor propertyDescriptor)
        {
            _instance = instance;
            _propertyDescriptor = propertyDescriptor;
        }

        public void ResetValues()
        {
            SetValues(null, null);
        }

        public IContainer Container
        {
            get
            {
                // An instance that is not a component, or that has no site, gives null here, so a
                // plain node object yields no container.
                IComponent component = _instance as IComponent;
                return (component != null && component.Site != null) ? component.Site.Container : null;
            }
        }

        public object Instance
        {
            get { return _instance; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }

        public bool OnComponentChanging()
        {
            // Returning true lets a converter or editor go ahead without asking any listener.
            return true;
        }

        public void OnComponentChanged()
        {
        }

        public object GetService(Type serviceType)
        {
            // Services are looked up the same way as Container, so the same nodes give null.
            IComponent component = _instance as IComponent;
            return (component != null && component.Site != null) ? component.Site.GetService(serviceType) : null;
        }
    }
}
