/*
 * Builds the RawMessage objects that the RTE generation controller reports. Every factory calls
 * RawMessage.CreateMessage with the same component name, the same two leading numbers and a
 * trailing null. A per-message id in the fourth argument, together with a Severity and a
 * DialogFormat, fixes which message is meant. Messages that carry values are split in two: a
 * private Create...Message method fixes the id, severity and format, and an internal method with
 * the same base name fetches that bare message and appends parameters in a set order. Messages
 * without values come straight from one internal method. Model elements are attached as entity
 * links after ElementNameHelper.GetMessageInfos supplies a direction string for them.
 */
using System;
using System.Diagnostics;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.RteGenerationController.Messages
{
	/// <summary>
	/// The class has no access modifier, so it is internal to its assembly. Every member is static,
	/// so callers use the class name and never need an instance.
	/// </summary>
	class RteGenerationControllerMessages
	{
		#region RteGenerationInfo
		/// <summary>
		/// Fixes id 1001 as an Information message in the Information dialog format. The public
		/// wrapper below adds the text.
		/// </summary>
		private static RawMessage CreateRteGenerationInfoMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1001, Severity.Information, DialogFormat.Information, null);
		}

		/// <summary>
		/// The caller's text is appended as the only parameter with LinkType.None. It is added as
		/// plain text, not in the URL or Entity form that other messages in this class use.
		/// </summary>
		internal static RawMessage RteGenerationInfoMessage(string messageText)
		{
			RawMessage message = CreateRteGenerationInfoMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText, null));

			return message;
		}
		#endregion // RteGenerationInfo

		#region RteGenerationTrace
		/// <summary>
		/// Has the same shape as the 1001 message but uses Trace severity and the
		/// LogTraceInformation format. Both take one text parameter, so callers choose between them
		/// only by severity and format.
		/// </summary>
		private static RawMessage CreateRteGenerationTraceMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1002, Severity.Trace, DialogFormat.LogTraceInformation, null);
		}

		/// <summary>
		/// Appends the text exactly as RteGenerationInfoMessage does. Only the id, severity and
		/// format of the underlying message differ.
		/// </summary>
		internal static RawMessage RteGenerationTraceMessage(string messageText)
		{
			RawMessage message = CreateRteGenerationTraceMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText, null));

			return message;
		}
		#endregion // RteGenerationTrace

		#region CommonErrorWithEntity
		/// <summary>
		/// Id 1003 uses Error severity and the WarningDialog format, like most error and warning
		/// messages in this class.
		/// </summary>
		private static RawMessage CreateCommonErrorWithEntityMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1003, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Two parameters are appended in call order, message text first and entity name second.
		/// Swapping the arguments at a call site swaps their positions in the message. The entity
		/// arrives as a name string with LinkType.None, not as an entity link like the IBaseElement
		/// overloads further down.
		/// </summary>
		internal static RawMessage CommonErrorWithEntityMessage(string messageText, string entityName)
		{
			RawMessage message = CreateCommonErrorWithEntityMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, entityName, null));

			return message;
		}
		#endregion // CommonErrorWithEntity

		#region CommonError
		private static RawMessage CreateCommonErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1005, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The parameter is named message, so the local is called errMessage to avoid clashing with
		/// it.
		/// </summary>
		internal static RawMessage CommonErrorMessage(string message)
		{
			RawMessage errMessage = CreateCommonErrorMessage();

			errMessage.AddParameter(ParameterLinkItem.Create(LinkType.None, message, null));

			return errMessage;
		}
		#endregion // CommonError
		#region TLExceptionError
		/// <summary>
		/// Takes no values, so it returns the CreateMessage result directly and has no private
		/// Create helper.
		/// </summary>
		internal static RawMessage TLExceptionErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1006, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion // TLExceptionError

		#region OutputDirectoryInfo
		private static RawMessage CreateOutputDirectoryInfoMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1007, Severity.Information, DialogFormat.Information, null);
		}

		/// <summary>
		/// The directory is attached with LinkType.URL. CreateDirectoryQuestionMessage attaches the
		/// same kind of path with LinkType.None, so the two messages carry the path differently.
		/// </summary>
		internal static RawMessage OutputDirectoryInfoMessage(string outputDirectory)
		{
			RawMessage message = CreateOutputDirectoryInfoMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.URL, outputDirectory, null));

			return message;
		}
		#endregion // OutputDirectoryInfo

		#region CreateDirectoryQuestion
		private static RawMessage CreateCreateDirectoryQuestionMessage()
		{
			// Uses Question severity with the InformationQuestionWarning format. No other message
			// in this class uses either of them.
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1008, Severity.Question, DialogFormat.InformationQuestionWarning, null);
		}

		/// <summary>
		/// Appends the directory as plain text and returns the question message. Acting on the
		/// user's answer is left to whoever shows it.
		/// </summary>
		internal static RawMessage CreateDirectoryQuestionMessage(string outputDirectory)
		{
			RawMessage message = CreateCreateDirectoryQuestionMessage();
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, outputDirectory, null));

			return message;
		}
		#endregion //CreateDirectoryQuestion

		#region RteGenerationCanceledInfo
		/// <summary>
		/// Id 1009 has no parameters, so each call simply returns a fresh CreateMessage result with
		/// Information severity.
		/// </summary>
		internal static RawMessage RteGenerationCanceledInfoMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1009, Severity.Information, DialogFormat.Information, null);
		}
		#endregion //RteGenerationCanceledInfo

		#region RteGenerationStartedInfo
		private static RawMessage CreateRteGenerationStartedInfoMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1010, Severity.Information, DialogFormat.Information, null);
		}

		/// <summary>
		/// Takes the configuration as an IBaseElement so that it can be attached as an entity link
		/// instead of as text.
		/// </summary>
		internal static RawMessage RteGenerationStartedInfoMessage(IBaseElement ecuConfiguration)
		{
			RawMessage message = CreateRteGenerationStartedInfoMessage();

			string elementDirection;
			string elementFullPathName;
			// GetMessageInfos fills two out values. The direction string it returns is the third
			// argument to the AddParameter overload that takes the element itself with
			// LinkType.Entity.
			ElementNameHelper.GetMessageInfos(ecuConfiguration, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, ecuConfiguration, elementDirection);

			return message;
		}
		#endregion //RteGenerationStartedInfo

		#region RteXcgInfo
		private static RawMessage CreateRteXcgInfoMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1011, Severity.Information, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Appends the caller's XcgMsg text unchanged as the single plain parameter of message
		/// 1011.
		/// </summary>
		internal static RawMessage RteXcgInfoMessage(string XcgMsg)
		{
			RawMessage message = CreateRteXcgInfoMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, XcgMsg, null));

			return message;
		}
		#endregion // RteXcgInfo

		#region RteXcgError
		private static RawMessage CreateRteXcgErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1012, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Appends errorMsg as the single plain parameter of message 1012, which uses Error
		/// severity.
		/// </summary>
		internal static RawMessage RteXcgErrorMessage(string errorMsg)
		{
			RawMessage message = CreateRteXcgErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, errorMsg, null));

			return message;
		}
		#endregion // RteXcgError

		#region TlViewInternalError
		/// <summary>
		/// Id 1013 has no parameters. Callers get the bare error message.
		/// </summary>
		internal static RawMessage TlViewInternalErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1013, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion // TlViewInternalError

		#region RteRtosConfigFileNotFoundError
		private static RawMessage CreateRteRtosConfigFileNotFoundErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1014, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The file name is the only parameter. It is attached as plain text with LinkType.None.
		/// </summary>
		internal static RawMessage RteRtosConfigFileNotFoundErrorMessage(string rtosConfigFileName)
		{
			RawMessage message = CreateRteRtosConfigFileNotFoundErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, rtosConfigFileName, null));

			return message;
		}
		#endregion // RteRtosConfigFileNotFoundError

		#region InconsistentInstallationError
		private static RawMessage CreateInconsistentInstallationErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1015, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The directory string is attached as plain text, which makes it the only value carried by
		/// message 1015.
		/// </summary>
		internal static RawMessage InconsistentInstallationErrorMessage(string directory)
		{
			RawMessage message = CreateInconsistentInstallationErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, directory, null));

			return message;
		}
		#endregion // InconsistentInstallationError

		#region RteTargetConfigFileNotFoundError
		private static RawMessage CreateRteTargetConfigFileNotFoundErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1016, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Appends the file name as plain text to the Error-severity message 1016.
		/// </summary>
		internal static RawMessage RteTargetConfigFileNotFoundErrorMessage(string file)
		{
			RawMessage message = CreateRteTargetConfigFileNotFoundErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, file, null));
			return message;
		}
		#endregion //RteTargetConfigFileNotFoundError

		#region CreatingDirectoryFailedError
		private static RawMessage CreateCreatingDirectoryFailedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1017, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Takes an IEcucValueCollection where the started message takes an IBaseElement. The same
		/// value is passed to both GetMessageInfos and AddParameter.
		/// </summary>
		internal static RawMessage CreatingDirectoryFailedErrorMessage(string outputDirectory, IEcucValueCollection ecuConfiguration)
		{
			RawMessage message = CreateCreatingDirectoryFailedErrorMessage();

			// The output path goes in first as text, and the configuration link goes in second.
			// Reordering these calls changes the parameter positions.
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, outputDirectory, null));

			string elementDirection;
			string elementFullPathName;
			// Looks up the direction string for the configuration. It then travels with the
			// configuration in the entity link that follows.
			ElementNameHelper.GetMessageInfos(ecuConfiguration, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, ecuConfiguration, elementDirection);

			return message;
		}
		#endregion // CreatingDirectoryFailedError

		#region NoWritePermissionsError
		private static RawMessage CreateNoWritePermissionsErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1018, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Same structure as CreatingDirectoryFailedErrorMessage, with id 1018 in place of 1017:
		/// the path comes first as text, and the configuration comes second as an entity link.
		/// </summary>
		internal static RawMessage NoWritePermissionsErrorMessage(string outputDirectory, IEcucValueCollection ecuConfiguration)
		{
			RawMessage message = CreateNoWritePermissionsErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, outputDirectory, null));

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(ecuConfiguration, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, ecuConfiguration, elementDirection);

			return message;
		}
		#endregion // NoWritePermissionsError

		#region LicenseNotAvailableError

		/// <summary>
		/// Carries the Obsolete attribute with the reason text shown. It still returns an Error
		/// message with id 1019 when called.
		/// </summary>
		[Obsolete("message state is set to obsolete")]
		internal static RawMessage LicenseNotAvailableErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1019, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion//LicenseNotAvailableError

		#region RteXcgInternalError
		/// <summary>
		/// Id 1020 has no parameters, so the factory is a single CreateMessage call.
		/// </summary>
		internal static RawMessage RteXcgInternalErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1020, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion // RteXcgInternalError

		#region A2lTemplateNotExistWarning
		private static RawMessage CreateA2lTemplateNotExistWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1021, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		internal static RawMessage A2lTemplateNotExistWarningMessage(string name)
		{
			RawMessage message = CreateA2lTemplateNotExistWarningMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, name, null));

			return message;
		}
		#endregion//A2lTemplateNotExistWarning

		#region ReadingBackMetaDataFailedError
		/// <summary>
		/// Id 1022 has no parameters. Callers receive the bare Error message.
		/// </summary>
		internal static RawMessage ReadingBackMetaDataFailedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1022, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion

		#region SwcAlreadyMappedError
		internal static RawMessage SwcAlreadyMappedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1023, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion//SwcAlreadyMappedError

		#region SimulationRunningError
		/// <summary>
		/// Id 1024 has no parameters, like the other single-method error messages in this region.
		/// </summary>
		internal static RawMessage SimulationRunningErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1024, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion //SimulationRunningError

		#region UpateRteConfigurationFailedError

		internal static RawMessage UpateRteConfigurationFailedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1025, Severity.Error, DialogFormat.WarningDialog, null);
		}

		#endregion //UpateRteConfigurationFailedError

		#region RteConfigurationNotFoundError

		/// <summary>
		/// Id 1026 has no parameters. It returns the CreateMessage result with Error severity and
		/// the WarningDialog format.
		/// </summary>
		internal static RawMessage RteConfigurationNotFoundErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1026, Severity.Error, DialogFormat.WarningDialog, null);
		}
		
		#endregion //RteConfigurationNotFoundError

		#region BlockDataAddressNotSetWarning
		/// <summary>
		/// Id 1027 uses Warning severity. The wrapper below attaches four values.
		/// </summary>
		private static RawMessage CreateBlockDataAddressNotSetWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1027, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Parameters are appended in the order propertyName, nvramAllocation,
		/// blockDesciptorProperty, blockDescriptor. The two object arguments go through the same
		/// ParameterLinkItem.Create call as the strings, so how they appear depends on that
		/// method's handling of arbitrary objects.
		/// </summary>
		internal static RawMessage BlockDataAddressNotSetWarningMessage(string propertyName, object nvramAllocation, string blockDesciptorProperty, object blockDescriptor)
		{
			RawMessage message = CreateBlockDataAddressNotSetWarningMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, propertyName, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, nvramAllocation, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, blockDesciptorProperty, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, blockDescriptor, null));

			return message;
		}
		#endregion//BlockDataAddressNotSetWarning

		#region TargetConfigError
		private static RawMessage CreateTargetConfigErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1028, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The file name is the only parameter, attached as plain text.
		/// </summary>
		internal static RawMessage TargetConfigErrorMessage(string filename)
		{
			RawMessage message = CreateTargetConfigErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, filename, null));

			return message;
		}
		#endregion // TargetConfigError

		#region MissingChildNodeError
		private static RawMessage CreateMissingChildNodeErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1029, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Three strings are appended in a fixed order: filename, parentNode, then childName.
		/// Callers must pass them in that order for each value to land in its intended position.
		/// </summary>
		internal static RawMessage MissingChildNodeErrorMessage(string filename, string parentNode, string childName)
		{
			RawMessage message = CreateMissingChildNodeErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, filename, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, parentNode, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, childName, null));

			return message;
		}
		#endregion //MissingChildNodeError

		#region XmlDefaultValueWarning
		private static RawMessage CreateXmlDefaultValueWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1030, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The file name is appended before the value. Both are plain text with LinkType.None.
		/// </summary>
		internal static RawMessage XmlDefaultValueWarningMessage(string filename, string value)
		{
			RawMessage message = CreateXmlDefaultValueWarningMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, filename, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, value, null));

			return message;
		}
		#endregion//XmlDefaultValueWarning

		#region UnsupportedNodeValueError
		private static RawMessage CreateUnsupportedNodeValueErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1031, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Follows the same order as XmlDefaultValueWarningMessage, file name first and node value
		/// second, but uses Error severity and id 1031.
		/// </summary>
		internal static RawMessage UnsupportedNodeValueErrorMessage(string filename, string nodeValue)
		{
			RawMessage message = CreateUnsupportedNodeValueErrorMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, filename, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, nodeValue, null));

			return message;
		}
		#endregion//UnsupportedNodeValueError

		#region OsConfigNotSupportedError
		private static RawMessage CreateOsConfigNotSupportedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1033, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Attaches the OS configuration element as an entity link with its direction string. No
		/// text parameters are added.
		/// </summary>
		internal static RawMessage OsConfigNotSupportedErrorMessage(IBaseElement osConfig)
		{
			RawMessage message = CreateOsConfigNotSupportedErrorMessage();

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(osConfig, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, osConfig, elementDirection);

			return message;
		}
		#endregion // OsConfigNotSupportedError

		#region DapConfigNotSupportedError
		private static RawMessage CreateDapConfigNotSupportedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1034, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Same entity-link pattern as OsConfigNotSupportedErrorMessage, with id 1034.
		/// </summary>
		internal static RawMessage DapConfigNotSupportedErrorMessage(IBaseElement dapConfig)
		{
			RawMessage message = CreateDapConfigNotSupportedErrorMessage();

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(dapConfig, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, dapConfig, elementDirection);

			return message;
		}
		#endregion // DapConfigNotSupportedError

		#region InvalidInterventionPointsWarning
		private static RawMessage CreateInvalidInterventionPointConfigurationWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1035, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The intervention point is passed as a string and appended as plain text, not as an
		/// entity link.
		/// </summary>
		internal static RawMessage InvalidInterventionPointConfigurationWarningMessage(string interventionPoint)
		{
			RawMessage message = CreateInvalidInterventionPointConfigurationWarningMessage();

			message.AddParameter(ParameterLinkItem.Create(LinkType.None, interventionPoint, null));

			return message;
		}
		#endregion // InvalidInterventionPointConfigurationWarning

		#region SabConfigNotSupportedError
		private static RawMessage CreateSabConfigNotSupportedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1036, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Attaches sabConfig as an entity link using the direction string from GetMessageInfos. Id
		/// 1036 uses Error severity.
		/// </summary>
		internal static RawMessage SabConfigNotSupportedErrorMessage(IBaseElement sabConfig)
		{
			RawMessage message = CreateSabConfigNotSupportedErrorMessage();

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(sabConfig, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, sabConfig, elementDirection);

			return message;
		}
		#endregion //SabConfigNotSupportedError

		#region RteInterventionError
		/// <summary>
		/// Both the helper and its wrapper carry the Obsolete attribute, so neither is meant for
		/// new call sites.
		/// </summary>
		[Obsolete("message state is set to obsolete")]
		private static RawMessage CreateRteInterventionErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1037, Severity.Error, DialogFormat.WarningDialog, null);
		}

		[Obsolete("message state is set to obsolete")]
		internal static RawMessage RteInterventionErrorMessage(
			string messageText)
		{
			// Appends messageText as the only plain parameter, in the same way as the non-obsolete
			// text messages.
			RawMessage message = CreateRteInterventionErrorMessage();
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText, null));
			return message;
		}
		#endregion  // RteInterventionError

		#region InvalidInterventionPointNameWarning
		private static RawMessage CreateInvalidInterventionPointNameWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1038, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Appends the intervention point name as plain text to the Warning message 1038.
		/// </summary>
		internal static RawMessage InvalidInterventionPointNameWarningMessage(string interventionPointName)
		{
			RawMessage message = CreateInvalidInterventionPointNameWarningMessage();
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, interventionPointName, null));
			return message;
		}
		#endregion // InvalidInterventionPointNameWarning

		#region SwcMappingConflictError
		private static RawMessage CreateSwcMappingConflictErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1039, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Attaches two elements as entity links, swc1 first and swc2 second.
		/// </summary>
		internal static RawMessage SwcMappingConflictErrorMessage(IBaseElement swc1, IBaseElement swc2)
		{
			RawMessage message = CreateSwcMappingConflictErrorMessage();

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(swc1, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, swc1, elementDirection);

			// Reuses the same out variables for swc2. This call overwrites elementDirection, so
			// each AddParameter has to follow its own lookup directly. Otherwise swc2 would be
			// linked with the direction computed for swc1.
			ElementNameHelper.GetMessageInfos(swc2, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, swc2, elementDirection);

			return message;
		}
		#endregion //SwcMappingConflictError

		#region CreateWrapperFailedError
		/// <summary>
		/// Id 1040 has no parameters, so the internal method returns the CreateMessage result
		/// directly.
		/// </summary>
		internal static RawMessage CreateWrapperFailedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1040, Severity.Error, DialogFormat.WarningDialog, null);
		}
		#endregion //CreateWrapperFailedError

		#region RteCounterOwnershipReferenceWarning
		private static RawMessage CreateRteCounterOwnershipReferenceWarningMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1041, Severity.Warning, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// The counter name comes first and the alarm name second. Both are passed as plain text.
		/// </summary>
		internal static RawMessage RteCounterOwnershipReferenceWarningMessage(string osCounter, string osAlarm)
		{
			// Uses the Warning-severity message 1041 and appends the two names in the documented
			// order.
			RawMessage message = CreateRteCounterOwnershipReferenceWarningMessage();
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, osCounter, null));
			message.AddParameter(ParameterLinkItem.Create(LinkType.None, osAlarm, null));
			return message;
		}
		#endregion // RteCounterOwnershipReferenceWarning

		#region NvMConfigNotSupportedError

		private static RawMessage CreateNvMConfigNotSupportedErrorMessage()
		{
			return RawMessage.CreateMessage("RteGenerationController", 96, 300, 1042, Severity.Error, DialogFormat.WarningDialog, null);
		}

		/// <summary>
		/// Attaches nvmConfig as an entity link, following the same lookup-then-add pattern as the
		/// other configuration errors.
		/// </summary>
		internal static RawMessage NvMConfigNotSupportedErrorMessage(IBaseElement nvmConfig)
		{
			RawMessage message = CreateNvMConfigNotSupportedErrorMessage();

			string elementDirection;
			string elementFullPathName;
			ElementNameHelper.GetMessageInfos(nvmConfig, out elementDirection, out elementFullPathName);
			message.AddParameter(LinkType.Entity, nvmConfig, elementDirection);

			return message;
		}
		#endregion // NvMConfigNotSupportedError
	}
}
