using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.Common.RTECodeGeneratorBase;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
  /// <summary>
  /// This class is responsible for writing the information collected during code generation,
  /// for exclusive areas back into the Rte and Os auto code.
  /// </summary>
  class RteInfoExportExclusiveAreas
  {
    public void ExportExclusiveArea(IRte rteConfig, IOs osConfig, IRteExclusiveAreaImplementation eaImplementation, DDProtectionMechanismID protection)
    {
      // Only spinlock protection links an Os resource; if no resource with that name exists the
      // previous reference stays, and every other kind clears it.
      switch (protection.ProtectionMechanismKind)
      {
        case ProtectionMechanismKindEnum.SpinlockProtection:
          {
            DDResourceID res = protection.ResourceRef; // this is in case of spinlock always a resource
            // The Os wrapper passed in is null when no Os configuration was given, so a spinlock
            // mechanism then throws here.
            IOsResource osResource = osConfig.OsResource.GetContainerByName(res.Name);
            if (osResource != null)
            {
              eaImplementation.RteExclusiveAreaOsResourceRef = osResource.ToString();
            }
          }
          break;
        default:
          eaImplementation.RteExclusiveAreaOsResourceRef = null;
          break;
      }
    }
  }
}
