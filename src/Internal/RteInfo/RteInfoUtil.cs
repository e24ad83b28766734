/*
 * Static file-name helpers that classify generated files by their C source ending and by the SWC
 * template identifier.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Core.WorkingDirectory;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    internal class RteInfoUtil
    {
        private static bool IsCodeFile(string fileName)
        {
            return fileName.EndsWith(RteInfoConstants.C_CODE_FILE_ENDING);
        }

        internal static string DetermineCategory(string fileName)
        {
            // A name ending in the C code ending is categorized as source. Every other name,
            // headers included, gets the header category.
            return IsCodeFile(fileName) ? RteInfoConstants.CATEGORY_SOURCE : RteInfoConstants.CATEGORY_HEADER;
        }

        internal static bool IsSwcTemplateFile(string fileName)
        {
            // Both endings are removed wherever they occur before testing for the identifier at
            // the end of the name, so source and header template files both match.
            return fileName.Replace(RteInfoConstants.C_CODE_FILE_ENDING, string.Empty).Replace(RteInfoConstants.C_HEADER_FILE_ENDING, string.Empty).EndsWith(RteInfoConstants.SWC_TEMPLATE_IDENTIFIER);
        }
    }
}
