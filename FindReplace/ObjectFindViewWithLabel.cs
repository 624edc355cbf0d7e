/*
 * Builds a composite search view: a find view filling the area above an information label docked
 * at the bottom. The constructor first creates the label, then a transaction host for the context.
 * When the context yields an undo context, it registers the host and undo context in a private
 * service container. Only then does it create the find view with the same host and a back
 * reference to this control. GetService asks that container before the base control. Dispose
 * detaches and releases the children and services, and OnResize keeps the find view clear of the
 * label.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Label = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label;
using UserControl = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl;


namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    /// <summary>
    /// Combined View for the Find and Replace Process
    ///  - contains a Search View and an information label
    ///    surrounded as a composite control
    /// </summary>
    public class ObjectFindViewWithLabel : UserControl, IView, IServiceProvider
    {
        internal ISnapIn inSnapIn;
        internal ObjectFindView objectFindView;
        internal Label labelInfo;

        bool isDisposed;

        private IServiceProvider serviceProvider;
        protected ServiceContainer serviceContainer;

        private IUndoContext undoContext = null;

        internal ITransactionHost transactionHost;

        private System.ComponentModel.Container components;

        #region constructor/destructor

        /// <summary>
        /// InitializeComponent runs before the find view is added, so labelInfo already exists when
        /// OnResize reads its height.
        /// </summary>
        public ObjectFindViewWithLabel(IContext context, ISnapIn snapIn, SearchOption searchOption)
        {
            inSnapIn = snapIn;
            InitializeComponent();

            // create TransactionHost for UndoProcess
            transactionHost = new TransactionHost();
            transactionHost.Context = context;
            serviceContainer = new ServiceContainer();

            if (transactionHost != null)
            {

                IUndoContextCreateService undoContextCreateService = context.GetService(typeof(IUndoContextCreateService)) as IUndoContextCreateService;
                if (undoContextCreateService != null)
                {
                    try
                    {
                        // If this throws anything other than OutOfMemoryException, the error is
                        // reported through HandleException and undoContext stays null. The view
                        // then runs without undo services in its container.
                        undoContext = undoContextCreateService.CreateUndoContext(false);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory is rethrown instead of reported, so construction fails.
                        throw;
                    }
                    catch (System.Exception exc)
                    {
                        FindReplaceSnapIn.HandleException("ObjectFindViewWithLabel:Constructor", this, exc);
                    }

                    if (undoContext != null)
                    {
                        // Both services are registered only together and only when an undo context
                        // exists. Otherwise, requests for them fall through to the base
                        // GetService.
                        undoContext.EnableDesignerTransactionUndoService(transactionHost, null);

                        serviceContainer.AddService(typeof(ITransactionHost), transactionHost);
                        serviceContainer.AddService(typeof(IUndoContext), undoContext);
                    }
                }
            }

            // The find view shares this transaction host. The back reference lets it reach this
            // composite.
            objectFindView = new ObjectFindView(context, snapIn, SearchOption.Simple, transactionHost);
            this.Controls.Add(objectFindView);
            objectFindView.objectFindViewWithLabel = this;

            SetAutotestId("847F614E-E892-4113-8BC1-A688382B0B9C");
            SetAutotestInfo("ObjectFindViewWithLabel");
        }


        protected override void Dispose(bool disposing)
        {
            // Later calls, such as a container disposing the view after IView.Close already did,
            // return here. isDisposed is set only on the disposing path, so a finalizer call does
            // not set it.
            if (isDisposed)
                return;
            if (disposing)
            {
                if (objectFindView != null)
                {
                    // Each child is detached from Controls before it is disposed and its field
                    // cleared.
                    CrossRefGridView.SafeRemoveControlFromContainer(this, objectFindView);
                    objectFindView.Dispose(); objectFindView = null;
                }
                if (serviceContainer != null)
                {
                    if (transactionHost != null)
                    {
                        serviceContainer.RemoveService(typeof(ITransactionHost));
                        // The host is only unregistered and dropped, while the undo context below
                        // is also disposed.
                        transactionHost = null;
                    }
                    if (undoContext != null)
                    {
                        serviceContainer.RemoveService(typeof(IUndoContext));
                        undoContext.Dispose(); undoContext = null;
                    }

                    // After this, GetService can only answer through the base control.
                    serviceContainer = null;
                }
                
                inSnapIn = null;
                
                if (labelInfo != null)
                {
                    CrossRefGridView.SafeRemoveControlFromContainer(this, labelInfo);
                    labelInfo.Dispose(); labelInfo = null;
                }
                
                if (components != null)
                {
                    components.Dispose();
                }
                serviceProvider = null;

                isDisposed = true;
            }

            base.Dispose(disposing);
        }


        #endregion

        #region initialization

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.SuspendLayout();

            // 
            // labelInfo
            // 
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelInfo.Location = new System.Drawing.Point(0, 127);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(150, 23);
            this.labelInfo.Text = "";
            this.labelInfo.TabStop = false;
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
           
            // 
            // find ViewWIthLabel Control (Composite Control)
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInfo,
            });
            this.Name = "ObjectFindViewWithLabel";
            this.ResumeLayout(false);

        }
        #endregion

        #region IView Members

        /// <summary>
        /// returns the default control of this view
        /// </summary>
        public Control Control
        {
            // The view is its own default control.
            get { return this; }
        }

        /// <summary>
        /// returns the snap-in to which this view belongs
        /// </summary>
        ISnapIn IView.SnapIn
        {
            get { return inSnapIn; }
        }

        IServiceProvider IView.ServiceProvider
        {
            // Callers reaching services through IView get this object, so they pass through the
            // container lookup below. The ServiceProvider property only stores a value and is not
            // consulted by that lookup.
            get { return this; }
        }

        [Browsable(false)]
        public IServiceProvider ServiceProvider
        {
            get { return this.serviceProvider; }
            set { this.serviceProvider = value; }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceContainer != null)
            {
                // Services registered in the constructor take precedence over anything the base
                // control provides for the same type.
                object service = serviceContainer.GetService(serviceType);
                if (service != null)
                {
                    return service;
                }
            }
            return base.GetService(serviceType);
        }
        /// <summary>
        /// Always allows the view to be closed.
        /// </summary>
        /// <returns></returns>
        bool IView.CanClose()
        {
            // always try to close a view
            return true;
        }

        /// <summary>
        /// Closes the view by disposing it.
        /// </summary>
        /// <returns></returns>
        bool IView.Close()
        {
           
            // Closing disposes the whole composite, and the view always reports success.
            Dispose();
            
            return true;
        }
        #endregion

        #region resizing 
        protected override void OnResize(EventArgs eventArgs)
        {
             
            // Resize events raised during or after disposal are ignored, because objectFindView
            // and labelInfo may already be null.
            if (isDisposed)
                return;

            if(objectFindView!= null)
            {
                // The find view takes the full width and the height left above the label. For
                // example, a 150 by 150 client area with the 23-pixel label gives a 150 by 127
                // find view, ending where the label starts at y = 127.
                objectFindView.Size = new Size(ClientSize.Width, ClientSize.Height - labelInfo.Height);
            }
            
            base.OnResize(eventArgs);
        }
        #endregion

    }
}
