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
            // The comparison is culture-sensitive and case-sensitive, so ".C" is not treated as a
            // code file.
            return fileName.EndsWith(".c");
        }

        internal static string DetermineCategory(string fileName)
        {
            // Every name that does not end in ".c" is classed as a header.
            return IsCodeFile(fileName) ? "SWSRC" : "SWHDR";
        }

        internal static bool IsSwcTemplateFile(string fileName)
        {
            // Removes ".c" and ".h" anywhere in the name before checking the suffix, so
            // "x_template.c" and "x_template.h" both match.
            return fileName.Replace(".c", string.Empty).Replace(".h", string.Empty).EndsWith("_template");
        }
    }
}
