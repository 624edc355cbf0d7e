// Stand-in for the host workbench framework: the contract of the documentation (reports) snap-in.
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Reports
{
    /// <summary>
    /// A snap-in that writes its data as an XML file for a report.
    /// </summary>
    public interface IProvideXml
    {
        /// <summary>
        /// Writes the file for the objects of the handles.
        /// </summary>
        bool ProvideXml(string fileName, IList objectHandles);
    }
}
