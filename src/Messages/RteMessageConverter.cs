/*
 * Converts messages from the generator's base message model into the host's raw message model and
 * submits them, including any nested sub-messages. Submit builds a SubstituteRawMessage through
 * ToRawMessage, submits it, and if the message has children it keeps the submitted parent set as
 * context while it submits each child recursively. ToRawMessage maps severity and dialog format
 * name for name and turns parameters into link items, resolving bsw and entity guids against the
 * active project of the given project manager. ToRawMessage is public and static, so it can be
 * called without a converter instance.
 */
using System.Collections.Generic;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using MessageHelper = torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages.MessageHelper;
using BaseMessages = torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages;
using Severity = torneTec.SystemDesk.Core.Severity;
using DialogFormat = torneTec.SystemDesk.Core.DialogFormat;
using System.Text.RegularExpressions;

namespace torneTec.SystemDesk.Components.RteGenerationController.Messages
{
    public class RteMessageConverter
    {
        /// <summary>
        /// Passed to ToRawMessage on every Submit, so guids resolve against whichever project is
        /// active at that moment.
        /// </summary>
        private IProjectManager projectManagerService;

        public RteMessageConverter(IProjectManager projectManager)
        {
            this.projectManagerService = projectManager;
        }

        /// <summary>
        /// Call the submit of SubmittedMessageAdapter after convert base message to a SubmittedMessageAdapter.
        /// </summary>
        /// <param name="message">message which should be submitted.</param>
        public IMessage Submit(BaseMessage message)
        {
            // The parent is submitted before any child, because SetAsContext below is called on
            // the adapter this returns.
            SubmittedMessageAdapter submittedMessageAdapter = ToRawMessage(projectManagerService, message).Submit();

            // A null or empty sub-message list skips the context handling entirely.
            if ((message.SubMessages != null) && (message.SubMessages.Count > 0))
            {
                // Each nested Submit runs while this adapter is the context, and deeper levels set
                // and remove their own context around their own children.
                submittedMessageAdapter.SetAsContext();
                try
                {
                    foreach (BaseMessage subMessage in message.SubMessages)
                    {
                        // Recursion depth follows the nesting depth of sub-messages, and the
                        // returned value is not used.
                        this.Submit(subMessage);
                    }
                }
                finally
                {
                    // Also when a child submission throws, so the parent does not stay the context.
                    submittedMessageAdapter.RemoveContext();
                }
            }

            // Returns the message that was passed in, not the submitted adapter.
            return message;
        }

        /// <summary>
        /// Convert base parameter list to a RawParameter list.
        /// </summary>
        /// <param name="projectManager">the project manager, use to find linked object in active project</param>
        /// <param name="baseParameters">base Parameter list.</param>
        /// <returns>a RawParameter list.</returns>
        private static IList<ParameterLinkItem> ToRawParamters(IProjectManager projectManager, IEnumerable<IParameterListItem> baseParameters)
        {
            // The result is never null, and a null parameter sequence yields an empty list.
            List<ParameterLinkItem> rawParameters = new List<ParameterLinkItem>();
            if (baseParameters != null)
            {
                foreach (IParameterListItem baseParameter in baseParameters)
                {
                    var linkInfo = baseParameter.LinkInfo;
                    // The link info is cleared on the caller's parameter before any branch runs,
                    // so converting the same message a second time produces only plain value
                    // items.
                    baseParameter.LinkInfo = string.Empty;

                    if (!string.IsNullOrEmpty(linkInfo))
                    {
                        // The prefix test is case-sensitive, so for example "<BSW>" does not match
                        // and falls through to the plain value branch.
                        if (linkInfo.StartsWith("<bsw>", System.StringComparison.InvariantCulture))
                        {
                            // The lazy group takes the text between the first <guid> and the next
                            // </guid>, so "<bsw><guid>X</guid></bsw>" yields X; text that is not a
                            // valid guid makes the Guid constructor throw and ends the whole
                            // conversion.
                            var guidMatch = Regex.Match(linkInfo, $"<guid>(.*?)</guid>");
                            // Whatever GetObject returns for the guid is stored in the link item
                            // as it is.
                            var linkObject = projectManager.ActiveProject.GetObject(new System.Guid(guidMatch.Groups[1].ToString()));

                            rawParameters.Add(ParameterLinkItem.Create(LinkType.BSW, linkObject));
                        }
                        else if (linkInfo.StartsWith("<entity>", System.StringComparison.InvariantCulture))
                        {
                            // Uses the same guid extraction as the bsw branch; only the link type
                            // differs.
                            var guidMatch = Regex.Match(linkInfo, $"<guid>(.*?)</guid>");
                            var linkObject = projectManager.ActiveProject.GetObject(new System.Guid(guidMatch.Groups[1].ToString()));

                            rawParameters.Add(ParameterLinkItem.Create(LinkType.Entity, linkObject));
                        }
                        else if (linkInfo.StartsWith("<url>", System.StringComparison.InvariantCulture))
                        {
                            // Takes the text between the first <url> and the next </url>, so
                            // "<url>a</url>" gives a group holding "a".
                            var urlMatch = Regex.Match(linkInfo, $"<url>(.*?)</url>");
                            var linkObject = urlMatch.Groups[1];

                            rawParameters.Add(ParameterLinkItem.Create(LinkType.URL, linkObject));
                        }
                        else
                        {
                            // When link info is present but has none of the known prefixes, the
                            // link is dropped and only the value's text is kept.
                            rawParameters.Add(ParameterLinkItem.Create(baseParameter.Value.ToString()));
                        }
                    }
                    else
                    { 
                        // A parameter without link info becomes a plain text item built from its
                        // value.
                        rawParameters.Add(ParameterLinkItem.Create(baseParameter.Value.ToString()));
                    }
                }
            }
            return rawParameters;
        }
        /// <summary>
        /// Convert base Severity to a RawSeverity.
        /// </summary>
        /// <param name="severity">base Severity to convert.</param>
        /// <returns>a RawSeverity.</returns>
        private static Severity ToRawSeverity(BaseMessages.Severity severity)
        {

            // Every named severity maps to the host value of the same name, except Info, which
            // becomes Information.
            switch (severity)
            {

                case BaseMessages.Severity.Error:
                    return Severity.Error;

                case BaseMessages.Severity.Info:
                    return Severity.Information;

                case BaseMessages.Severity.Warning:
                    return Severity.Warning;

                case BaseMessages.Severity.Notification:
                    return Severity.Notification;

                case BaseMessages.Severity.InternalError:
                    return Severity.InternalError;

                case BaseMessages.Severity.None:
                    return Severity.None;

                case BaseMessages.Severity.Unknown:
                // Unknown and any value not listed above both map to Unknown.
                default:
                    return Severity.Unknown;
            }
        }

        /// <summary>
        /// Convert base DialogFormat to a RawDialogFormat.
        /// </summary>
        /// <param name="dialogFormat">base DialogFormat to convert.</param>
        /// <returns>a RawDialogFormat.</returns>
        private static DialogFormat ToRawDialogFormat(BaseMessages.DialogFormat dialogFormat)
        {
            // Every named format maps to the host format of the same name.
            switch (dialogFormat)
            {
                case BaseMessages.DialogFormat.InformationAboveTable:
                    return DialogFormat.InformationAboveTable;

                case BaseMessages.DialogFormat.TableRowNotCountedConstraint:
                    return DialogFormat.TableRowNotCountedConstraint;

                case BaseMessages.DialogFormat.TableRowCountLargerOrEqualThanConstraint:
                    return DialogFormat.TableRowCountLargerOrEqualThanConstraint;

                case BaseMessages.DialogFormat.InformationBelowTable:
                    return DialogFormat.InformationBelowTable;

                case BaseMessages.DialogFormat.TableColumnNotNumberedConstraint:
                    return DialogFormat.TableColumnNotNumberedConstraint;

                case BaseMessages.DialogFormat.TableColumnNumberedObjectPathConstraint:
                    return DialogFormat.TableColumnNumberedObjectPathConstraint;

                case BaseMessages.DialogFormat.TableColumnNumberedLongDescriptionConstraint:
                    return DialogFormat.TableColumnNumberedLongDescriptionConstraint;

                case BaseMessages.DialogFormat.TextOnly:
                // TextOnly is also the fallback for any value not listed above.
                default:
                    return DialogFormat.TextOnly;
            }
        }

        /// <summary>
        /// Convert base message to a RawMessage.
        /// </summary>
        /// <param name="projectManager"> the project manager, use to find linked object in active project </param>
        /// <param name="baseMessage">base message to convert.</param>
        /// <returns>a RawMessage.</returns>
        public static RawMessage ToRawMessage(IProjectManager projectManager, IMessage baseMessage)
        {
            // Converting the parameters clears the link info on the base message's parameters as a
            // side effect.
            IList<ParameterLinkItem> messageParameters = ToRawParamters(projectManager, baseMessage.Parameters);
            // Severity and dialog format are mapped independently of the parameters, so their
            // order here does not matter.
            Severity messageSeverity = ToRawSeverity(baseMessage.Severity);
            DialogFormat messageFormat = ToRawDialogFormat(baseMessage.DialogFormat);

            // The module name, module numbers and message code are copied unchanged; only
            // severity, format and parameters are converted.
            return new SubstituteRawMessage(messageSeverity, baseMessage.ModuleName, 
                                            baseMessage.MainModuleNumber, 
                                            baseMessage.SubModuleNumber, 
                                            baseMessage.MessageCode, 
                                            messageFormat, messageParameters);
        }
        /// <summary>
        /// An adapter for RawMessage.
        /// </summary>
        public class SubstituteRawMessage : RawMessage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SubstituteRawMessage"/> class.
            /// </summary>
            /// <param name="severity">the message severityType.</param>
            /// <param name="moduleName">message modulename.</param>
            /// <param name="mainModuleNumber">the message mainModuleNo.</param>
            /// <param name="subModuleNumber">the message submodulenumber</param>
            /// <param name="messageCode">the message errorcode</param>
            /// <param name="dialogFormat">the type of the message </param>
            /// <param name="parameters">the params used in the message</param>
            public SubstituteRawMessage(Severity severity, string moduleName, int mainModuleNumber, int subModuleNumber, int messageCode, DialogFormat dialogFormat, ICollection<ParameterLinkItem> parameters)
                : base(severity)
            {
                // The base constructor takes only the severity, so every other field is assigned
                // through the base properties afterwards.
                base.ModuleName = moduleName;
                base.MainModuleNumber = mainModuleNumber;
                base.SubModuleNumber = subModuleNumber;
                base.MessageCode = messageCode;
                base.DialogFormat = dialogFormat;
                // The already converted link items are added as they are, in the same order as the
                // base parameters.
                base.AddParameters(parameters);
            }
        }
    }
}
