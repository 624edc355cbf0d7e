using System;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// Receives FindChildObjectsProgressEventArgs, whose StringFindingChildren can be null.
    /// </summary>
    public delegate void FindChildObjectsProgressEventHandler(Object source, FindChildObjectsProgressEventArgs eventArgs);
}
