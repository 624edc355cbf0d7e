// Stand-in for the host workbench framework: the manager of the project object.
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Base
{
    /// <summary>
    /// Gives the project that is open.
    /// </summary>
    public interface IProjectManager
    {
        IHmiObject GetMainProject();
    }
}

namespace Siemens.Welrator.Hmi.Utah.Project
{
    using Siemens.Welrator.Hmi.Utah.Common.UI.Base;

    /// <summary>
    /// The manager registered under the project's type: the open project.
    /// </summary>
    public class ProjectManager : IProjectManager, IHmiObjects
    {
        private readonly HmiProjectData data;

        public ProjectManager(HmiProjectData data)
        {
            this.data = data;
        }

        public IHmiObject GetMainProject()
        {
            return data.Project;
        }

        public IHmiObject GetHmiObject(Guid id)
        {
            return data.Project.Id == id ? data.Project : null;
        }

        public IHmiObjectCollection GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector, HmiObjectHandle parent, string orderBy)
        {
            return new HmiObjectCollection(new System.Collections.ArrayList { data.Project });
        }
    }
}
