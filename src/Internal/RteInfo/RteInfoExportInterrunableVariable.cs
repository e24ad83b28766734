using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.Common.RTECodeGeneratorBase;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
  /// <summary>
  /// This class is responsible for writing the information collected during code generation,
  /// for interrunable variables back into the Rte and Os auto code.
  /// </summary>
  class RteInfoExportInterrunableVariable
  {
    public void ExportInterrunableVariable(IRte rteConfig, IOs osConfig, IRteInterrunableVariable irv, DDProtectionMechanismID protection)
    {
      // Only spinlock protection links an Os resource; if the resource is not found the existing
      // reference is kept, and every other kind clears it to null.
      switch (protection.ProtectionMechanismKind)
      {
        case ProtectionMechanismKindEnum.SpinlockProtection:
          {
            DDResourceID res = protection.ResourceRef; // this is in case of spinlock always a resource
            // This throws when osConfig is null; for exclusive areas the Os wrapper is null
            // whenever no Os configuration was given.
            IOsResource osResource = osConfig.OsResource.GetContainerByName(res.Name);
            if (osResource != null)
            {
              irv.RteIrvOsResourceRef = osResource.ToString();
            }
          }
          break;
        default:
          irv.RteIrvOsResourceRef = null;
          break;
      }
    }
  }
}
