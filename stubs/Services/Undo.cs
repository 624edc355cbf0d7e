// Stand-in for the host workbench framework: undo contexts of views (the stand-in keeps no undo and offers no such service).
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// The undo stack of a view, fed by the transactions of its transaction host.
    /// </summary>
    public interface IUndoContext : IDisposable
    {
        void EnableDesignerTransactionUndoService(ITransactionHost transactionHost, IServiceProvider serviceProvider);
    }

    /// <summary>
    /// Makes undo contexts.
    /// </summary>
    public interface IUndoContextCreateService
    {
        IUndoContext CreateUndoContext(bool shared);
    }
}
