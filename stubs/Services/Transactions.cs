// Stand-in for the host workbench framework: transactions (undo is not kept; a transaction just commits).
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// What a view offers to run its changes in transactions.
    /// </summary>
    public interface ITransactionHost
    {
        IContext Context { get; set; }
    }

    /// <summary>
    /// A transaction host of its own for a view that is not an editor: runs the view's changes in the given context.
    /// </summary>
    public class TransactionHost : ITransactionHost
    {
        public IContext Context { get; set; }
    }

    /// <summary>
    /// One change of the project, named for the user.
    /// </summary>
    public class UtahTransaction : IDisposable
    {
        private UtahTransaction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool CommitOnDispose { get; set; }

        public static UtahTransaction CreateTransaction(string name, ITransactionHost host)
        {
            return new UtahTransaction(name);
        }

        public static void FinishUtahTransaction(UtahTransaction transaction, bool commit)
        {
            transaction.Dispose();
        }

        public void Dispose()
        {
        }
    }
}
