using System;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// Custom EventArgs for the find child objects progress event.
    /// </summary>
    public class FindChildObjectsProgressEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Constructor used to create an instance of FindChildObjectsProgressEventArgs.
        /// </summary>

        public FindChildObjectsProgressEventArgs(string strFindChildren)
        {
            this.strFindChildren = strFindChildren;
        }

        /// <summary>
        /// Parameterless form leaves StringFindingChildren null, so handlers must tolerate a null
        /// value.
        /// </summary>
        public FindChildObjectsProgressEventArgs()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Set only by the constructor; there is no setter, so the value is fixed for the life of
        /// the event.
        /// </summary>
        private string strFindChildren;    
        /// <summary>
        /// Gets the item that was is being checked.
        /// </summary>
        public string StringFindingChildren
        {
            get
            {
                return strFindChildren;
            }
        }
        #endregion Properties

    }

    /// <summary>
    /// Receives FindChildObjectsProgressEventArgs, whose StringFindingChildren can be null.
    /// </summary>
    public delegate void FindChildObjectsProgressEventHandler(Object source, FindChildObjectsProgressEventArgs eventArgs);
}
