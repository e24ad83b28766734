/*
 * Defines the messages the RTE generation controller reports through the core messaging framework.
 * Each RawMessage subclass sets, in its constructor, a severity, the module name, main module
 * number 96, submodule number 300 and its own message code. It also picks a dialog format and
 * appends the caller's strings as parameters in argument order. RteGenerationErrorMessage instead
 * derives from ErrorMessage and reuses codes 1005 and 1003, choosing between them by whether an
 * entity name is given.
 */
using System;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Components.RteGenerationController.Properties;

namespace torneTec.SystemDesk.Components.RteGenerationController.Messages
{
    #region Module Information

    /*#################################################*/
    /*                MODULE INFORMATION               */
    /*      (Prefix: "RteGenerationController")        */
    /*          -> Module Number 96                    */
    /*#################################################*/
    /*                SUBMODULE INFORMATION            */
    /*         -> Submodule Number 300                 */
    /*#################################################*/

    #endregion

    public class RteGenerationInfoMessage : RawMessage
    {
        /// <summary>
        /// Info severity shown with DialogFormat.Both; messageText becomes its only parameter.
        /// </summary>
        public RteGenerationInfoMessage(string messageText)
            : base(Severity.Info)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            // The trailing comment gives 300 in hex. Every message here shares main number 96 and
            // submodule 300, so only MessageCode tells them apart.
            SubModuleNumber = 300; //0x012C
            MessageCode = 1001;
            DialogFormat = DialogFormat.Both;
            AddParameter(messageText);
        }
    }

    public class RteGenerationTraceMessage : RawMessage
    {
        /// <summary>
        /// Trace-severity counterpart of RteGenerationInfoMessage with code 1002; it uses
        /// DialogFormat.Specific instead of Both.
        /// </summary>
        public RteGenerationTraceMessage(string messageText)
            : base(Severity.Trace)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1002;
            DialogFormat = DialogFormat.Specific;
            AddParameter(messageText);
        }
    }

    public class CommonErrorWithEntityMessage : RawMessage
    {
        /// <summary>
        /// Adds two parameters in order, message text first and entity name second.
        /// RteGenerationErrorMessage reuses code 1003 for its with-entity case.
        /// </summary>
        public CommonErrorWithEntityMessage(string messageText, string entityName)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1003;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(messageText);
            AddParameter(entityName);
        }
    }

    public class CommonErrorMessage : RawMessage
    {
        /// <summary>
        /// Single-parameter error with code 1005, the same code RteGenerationErrorMessage uses when
        /// its entity name is null or empty.
        /// </summary>
        public CommonErrorMessage(string message)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1005;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(message);
        }
    }

    public class TLExceptionErrorMessage : RawMessage
    {
        /// <summary>
        /// Takes no arguments and adds no parameters, so severity, format and code 1006 alone
        /// identify it.
        /// </summary>
        public TLExceptionErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1006;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    public class OutputDirectoryInfoMessage : RawMessage
    {
        public OutputDirectoryInfoMessage(string outputDirectory, string url)
            : base(Severity.Info)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1007;
            DialogFormat = DialogFormat.Both;
            // A single AddParameter call with two arguments pairs the directory with its url,
            // unlike the separate single-value calls in NoWritePermissionsErrorMessage.
            AddParameter(outputDirectory, url);
        }
    }

    public class CreateDirectoryQuestionMessage : RawMessage
    {
        /// <summary>
        /// The only Question-severity message here and the only one using
        /// MessageBoxWithQuestionIcon; the directory to be created is its only parameter.
        /// </summary>
        public CreateDirectoryQuestionMessage(string outputDirectory)
            : base(Severity.Question)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber =96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1008;
            DialogFormat = DialogFormat.MessageBoxWithQuestionIcon;
            AddParameter(outputDirectory);
        }
    }

    public class RteGenerationCanceledInfoMessage : RawMessage
    {
        /// <summary>
        /// Info with no parameters, shown in both formats like RteGenerationInfoMessage.
        /// </summary>
        public RteGenerationCanceledInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1009;
            DialogFormat = DialogFormat.Both;
        }
    }

    public class RteGenerationStartedInfoMessage : RawMessage
    {
        public RteGenerationStartedInfoMessage(string ecuConfiguration, string url)
            : base(Severity.Info)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1010;
            DialogFormat = DialogFormat.Both;
            // Like OutputDirectoryInfoMessage, passes a name and its url in one AddParameter call.
            AddParameter(ecuConfiguration, url);
        }
    }

    public class RteXcgInfoMessage : RawMessage
    {
        /// <summary>
        /// Info severity, but unlike the other info messages it is shown only as a MessageBox.
        /// </summary>
        public RteXcgInfoMessage(string XcgMsg)
            : base(Severity.Info)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1011;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(XcgMsg);
        }
    }

    public class RteXcgErrorMessage : RawMessage
    {
        /// <summary>
        /// Error counterpart of RteXcgInfoMessage, carrying the error text as its only parameter.
        /// </summary>
        public RteXcgErrorMessage(string errorMsg)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1012;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(errorMsg);
        }
    }

    public class TlViewInternalErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; code 1013 alone separates it from TLExceptionErrorMessage, which has the
        /// same severity and format.
        /// </summary>
        public TlViewInternalErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1013;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    public class RteRtosConfigFileNotFoundErrorMessage : RawMessage
    {
        /// <summary>
        /// The missing file's name is its only parameter; RteTargetConfigFileNotFoundErrorMessage
        /// follows the same pattern with code 1016.
        /// </summary>
        public RteRtosConfigFileNotFoundErrorMessage(string rtosConfigFileName)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1014;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(rtosConfigFileName);
        }
    }

    public class InconsistentInstallationErrorMessage : RawMessage
    {
        /// <summary>
        /// Error carrying the affected directory as its only parameter.
        /// </summary>
        public InconsistentInstallationErrorMessage(string directory)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1015;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(directory);
        }
    }

    public class RteTargetConfigFileNotFoundErrorMessage : RawMessage
    {
        /// <summary>
        /// Same shape as RteRtosConfigFileNotFoundErrorMessage, differing only in code.
        /// </summary>
        public RteTargetConfigFileNotFoundErrorMessage(string file)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1016;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(file);
        }
    }

    public class CreatingDirectoryFailedErrorMessage : RawMessage
    {
        public CreatingDirectoryFailedErrorMessage(string outputDirectory, string url, string ecuConfiguration,
                                                   string entity)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1017;
            DialogFormat = DialogFormat.MessageBox;
            // Two paired calls: outputDirectory with url, then ecuConfiguration with entity, so
            // the constructor's argument order fixes the parameter order.
            AddParameter(outputDirectory, url);
            AddParameter(ecuConfiguration, entity);
        }
    }

    public class NoWritePermissionsErrorMessage : RawMessage
    {
        public NoWritePermissionsErrorMessage(string outputDirectory, string ecuConfiguration)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1018;
            DialogFormat = DialogFormat.MessageBox;
            // Two separate single-value calls, unlike the paired form in
            // CreatingDirectoryFailedErrorMessage.
            AddParameter(outputDirectory);
            AddParameter(ecuConfiguration);
        }
    }

    public class LicenseNotAvailableErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1019.
        /// </summary>
        public LicenseNotAvailableErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1019;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    public class RteXcgInternalErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1020, which sets it apart from
        /// RteXcgErrorMessage, which carries text.
        /// </summary>
        public RteXcgInternalErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1020;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    public class A2lTemplateNotExistWarningMessage : RawMessage
    {
        /// <summary>
        /// The only Warning-severity message here; the name is its only parameter.
        /// </summary>
        public A2lTemplateNotExistWarningMessage(string name)
            : base(Severity.Warning)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1021;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(name);
        }
    }

    public class ReadingBackMetaDataFailedErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1022.
        /// </summary>
        public ReadingBackMetaDataFailedErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1022;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    public class SwcAlreadyMappedErrorMessage : RawMessage
    {
        public SwcAlreadyMappedErrorMessage(string swc1, string url1, string swc2, string url2)
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1023;
            DialogFormat = DialogFormat.MessageBox;
            // Two name and url pairs added in argument order, so the first component passed
            // becomes the first parameter pair.
            AddParameter(swc1, url1);
            AddParameter(swc2, url2);
        }
    }

    public class SimulationRunningErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1024.
        /// </summary>
        public SimulationRunningErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1024;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class UpateRteConfigurationFailedErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1025.
        /// </summary>
        public UpateRteConfigurationFailedErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1025;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class RteConfigurationNotFoundErrorMessage : RawMessage
    {
        /// <summary>
        /// No parameters; identified only by code 1026.
        /// </summary>
        public RteConfigurationNotFoundErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "RteGenerationController";
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            MessageCode = 1026;
            DialogFormat = DialogFormat.MessageBox;
        }
    }

    /// <summary>
    /// Built on ErrorMessage, which receives the dialog format and message text through its
    /// constructor. This class does not pass a severity to RawMessage or set DialogFormat itself.
    /// </summary>
    public class RteGenerationErrorMessage : ErrorMessage
    {
        public RteGenerationErrorMessage(string entityName, string message)
            : base(DialogFormat.MessageBox, message)
        {
            MainModuleNumber = 96;
            SubModuleNumber = 300; //0x012C
            // Picks the code by entity. For example, a null or "" entityName gives 1005 and adds
            // no parameter, while a name such as "SwcA" gives 1003 and adds it as a parameter.
            if (String.IsNullOrEmpty(entityName))
                MessageCode = 1005;
            else
            {
                MessageCode = 1003;
                AddParameter(entityName);
            }
            // The only module name here taken from resources rather than the literal
            // "RteGenerationController" string used by the other messages.
            ModuleName = Resources.MessageBoxCaption;
        }
    }
}
