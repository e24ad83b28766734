// Stand-in for the host tool's component access (not part of the plug-in): project manager and AUTOSAR serializer singletons.
using System.Collections.Generic;
using torneTec.SystemDesk.DomainModel.EntityFoundation;

namespace torneTec.SystemDesk.Components
{
    // Declared here, in a namespace enclosing every plug-in file that names it (no single imported namespace is shared by all users).
    public interface IProjectManager { IProject ActiveProject { get; } }

    public class ProjectManager : IProjectManager
    {
        public IProject ActiveProject { get; set; }
    }

    public static class ProjectManagerComponentAccess
    {
        public static IProjectManager ProjectManager { get; set; } = new ProjectManager();
    }

    public class ImportSettings { public string[] FilePaths { get; set; } }

    public class AutosarSerializer
    {
        public List<ImportSettings> Imports { get; } = new List<ImportSettings>();
        public ImportSettings GetNewImportSettings() => new ImportSettings();
        // The stand-in reads no AUTOSAR files: it records the request and leaves the project unchanged.
        public void ImportElements(ImportSettings settings) => Imports.Add(settings);
    }

    public static class AutosarSerializerComponentAccess
    {
        public static AutosarSerializer AutosarSerializer { get; set; } = new AutosarSerializer();
    }
}
