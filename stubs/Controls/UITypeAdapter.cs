// Stand-in for the host workbench framework: the type descriptor context of one property of an object edited in a control.
using System;
using System.ComponentModel;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UITypeAdapter
{
    /// <summary>
    /// One property of an object, as its type converter and type editor see it; its services are
    /// the workbench context (asked for <see cref="IContext"/>), then those of the object itself,
    /// then those of the context.
    /// </summary>
    public class UITypeAdapter : ITypeDescriptorContext
    {
        private readonly object[] components;
        private readonly IContext context;
        private readonly object component;
        private readonly string propertyName;

        public UITypeAdapter(object[] components, IContext context, object component, string propertyName)
        {
            this.components = components;
            this.context = context;
            this.component = component;
            this.propertyName = propertyName;
        }

        public IContainer Container
        {
            get { return null; }
        }

        public object Instance
        {
            get { return component; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return component == null ? null : TypeDescriptor.GetProperties(component)[propertyName]; }
        }

        /// <summary>
        /// The converter of the property (from its TypeConverter attribute).
        /// </summary>
        public TypeConverter TypeConverter
        {
            get
            {
                PropertyDescriptor descriptor = PropertyDescriptor;
                return descriptor == null ? null : descriptor.Converter;
            }
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IContext))
                return context;
            if (serviceType == typeof(ITypeDescriptorContext))
                return this;
            object service = null;
            IServiceProvider provider = component as IServiceProvider;
            if (provider != null)
                service = provider.GetService(serviceType);
            if (service == null && context != null)
                service = context.GetService(serviceType);
            return service;
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }
    }
}
