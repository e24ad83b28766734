namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    internal class RteInfoConstants
    {
        /// <summary>
        /// File endings include the dot, so they are appended to bare file names.
        /// </summary>
        public const string C_CODE_FILE_ENDING = ".c";
        public const string C_HEADER_FILE_ENDING = ".h";

        /// <summary>
        /// Artifact category values used for source and header files respectively.
        /// </summary>
        public const string CATEGORY_SOURCE = "SWSRC";
        public const string CATEGORY_HEADER = "SWHDR";
        // Dot should not be used in SWC_TEMPLATE_IDENTIFIER
        // because placeholder substitution will match to directory path 
        // since placeholder syntax uses '.' as separator in names.
        public const string SWC_TEMPLATE_IDENTIFIER = "_template";
        /// <summary>
        /// Name, description, code domain, generator and prefix applied to the package and
        /// implementations created for template code.
        /// </summary>
        public const string SWC_TEMPLATE_PACKAGE_NAME = "Template_Implementations";
        public const string SWC_TEMPLATE_PACKAGE_DESC = "This package contains implementations for swc template code";
        public const string SWC_TEMPLATE_CODE_DOMAIN = "SWCTemplate";
        public const string SWC_TEMPLATE_IMPL_CODEGENERATOR = "SystemDesk";
        public const string SWC_TEMPLATE_IMPL_PREFIX = "Impl_Template";
    }
}
