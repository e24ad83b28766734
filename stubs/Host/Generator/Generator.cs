// Stand-in for the host's RTE code generator (not part of the plug-in): its two entry points, the RTE view builder
// (RteViewComponentAccess.RteView.Run) and the C code renderer (CodeViewToCCodeController.RteViewToCCode).
// The maker's renderer is not rebuilt here: Run builds a view with the ECU configuration name and empty collections,
// RteViewToCCode writes no file, reports progress and returns an empty file list and an empty code view.
using System;
using System.Collections.Generic;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
using torneTec.SystemDesk.Components.RteView.ExportedTypes;
using IEcucValueCollection = torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate.IEcucValueCollection;

namespace torneTec.Common.RTECodeGeneratorBase.Internal.CodeViewToCCode
{
    public static class CodeViewToCCodeController
    {
        public static void RteViewToCCode(IRteConfig config, RteViewRoot rteView, IDictionary<string, string> options, string outputDirectory,
            Func<BaseMessage, IMessage> submitMessage, Func<string, object, string> encodeLink, Action<string, int> progress,
            out string[] generatedFiles, out CodeView codeView)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (rteView == null) throw new ArgumentNullException(nameof(rteView));
            progress?.Invoke("Rte", 0);
            generatedFiles = new string[0];
            codeView = new CodeView();
            progress?.Invoke("Rte", 100);
        }
    }
}

namespace torneTec.SystemDesk.Components.RteView.ExportedTypes
{
    public interface IRteView
    {
        RteViewRoot Run(IEcucValueCollection valueCollection, bool interactive);
    }

    public static class RteViewComponentAccess
    {
        public static IRteView RteView { get; set; } = new RteViewBuilder();
    }

    public class RteViewBuilder : IRteView
    {
        public RteViewRoot Run(IEcucValueCollection valueCollection, bool interactive)
            => new RteViewRoot { EcuConfigurationName = (valueCollection ?? throw new ArgumentNullException(nameof(valueCollection))).ShortName.Value };
    }
}

// Namespaces the plug-in imports without using a type of them.
namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Configuration { internal static class NamespaceMarker { } }
namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Extensions { internal static class NamespaceMarker { } }
namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Service { internal static class NamespaceMarker { } }
namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Sws { internal static class NamespaceMarker { } }
namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Accessor { internal static class NamespaceMarker { } }
