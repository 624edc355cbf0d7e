// Stand-in for the host workbench framework: the freeze holder of the command UI and the type-descriptor
// context of a cell.
using System;
using System.ComponentModel;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.UI
{
    /// <summary>
    /// Freezes the command UI from its creation until it is disposed.
    /// </summary>
    public sealed class FreezeCommandUpdateUIHolder : IDisposable
    {
        private bool frozen;

        public FreezeCommandUpdateUIHolder(bool freeze)
        {
            if (freeze)
            {
                UIFreezeHandler.FreezeCommandUpdateUI();
                frozen = true;
            }
        }

        public void Dispose()
        {
            if (frozen)
            {
                frozen = false;
                UIFreezeHandler.UnFreezeCommandUpdateUI();
            }
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UITypeAdapter
{
    /// <summary>
    /// The type-descriptor context of one property of one object (for its type converter).
    /// </summary>
    public class UITypeAdapter : ITypeDescriptorContext
    {
        private readonly IContext context;

        public UITypeAdapter(object owner, IContext context, object instance, string propertyName)
        {
            this.context = context;
            Instance = instance;
            PropertyDescriptor = instance == null ? null : TypeDescriptor.GetProperties(instance)[propertyName];
        }

        public IContainer Container
        {
            get { return null; }
        }

        public object Instance { get; private set; }

        public PropertyDescriptor PropertyDescriptor { get; private set; }

        /// <summary>
        /// The converter of the property.
        /// </summary>
        public TypeConverter TypeConverter
        {
            get { return PropertyDescriptor == null ? null : PropertyDescriptor.Converter; }
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }

        /// <summary>
        /// The workbench context (asked for <see cref="IContext"/>), then the services of the
        /// object itself (when it is a service provider), then those of the context.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IContext))
                return context;
            if (serviceType == typeof(ITypeDescriptorContext))
                return this;
            object service = null;
            IServiceProvider provider = Instance as IServiceProvider;
            if (provider != null)
                service = provider.GetService(serviceType);
            if (service == null && context != null)
                service = context.GetService(serviceType);
            return service;
        }
    }
}
