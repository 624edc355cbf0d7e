using System;
using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// The object manager of the cross-reference results. The host keeps it in its manager host
    /// under the type CrossRefObject; the views create their result objects through it.
    /// </summary>
    public class CrossReferenceManager : HmiObjectManager
    {
        #region Members

        /// <summary>
        /// The contexts of the managers alive, for the static lookups that have no context of
        /// their own (GetXRefPropertiesForType).
        /// </summary>
        private static readonly ArrayList liveManagers = new ArrayList();

        private readonly IContext context;

        #endregion

        #region Constructors

        public CrossReferenceManager(IContext context)
            : base(null, typeof(CrossRefObject), "CrossReference")
        {
            this.context = context;
            lock (liveManagers)
            {
                liveManagers.Add(new WeakReference(this));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context of the workbench the manager belongs to.
        /// </summary>
        public IContext Context
        {
            get { return context; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a new, empty cross-reference result bound to this manager.
        /// </summary>
        /// <param name="path">folder path of the new object (the results are kept in one folder)</param>
        public CrossRefObject CreateHmiObject(string path)
        {
            CrossRefObject crossRefObject = new CrossRefObject();
            crossRefObject.CrossRefManager = this;
            return crossRefObject;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// The contexts of all managers still alive.
        /// </summary>
        internal static IContext[] GetLiveContexts()
        {
            ArrayList contexts = new ArrayList();
            lock (liveManagers)
            {
                for (int i = liveManagers.Count - 1; i >= 0; i--)
                {
                    CrossReferenceManager manager = ((WeakReference)liveManagers[i]).Target as CrossReferenceManager;
                    if (manager == null)
                        liveManagers.RemoveAt(i);
                    else if (manager.Context != null && !contexts.Contains(manager.Context))
                        contexts.Insert(0, manager.Context);
                }
            }
            return (IContext[])contexts.ToArray(typeof(IContext));
        }

        #endregion
    }
}
