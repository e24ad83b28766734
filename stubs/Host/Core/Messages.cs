// Stand-in for the host tool's message machinery (not part of the plug-in): raw messages, submitted-message tree with contexts, message log, feature results.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;

namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum LinkType { None, URL, Entity, BSW }
}

namespace torneTec.SystemDesk.Core.MessageHelper
{
    public class ParameterLinkItem
    {
        public LinkType LinkType { get; private set; }
        public object Value { get; private set; }
        public string Direction { get; private set; }
        public static ParameterLinkItem Create(string text) => new ParameterLinkItem { LinkType = LinkType.None, Value = text };
        public static ParameterLinkItem Create(LinkType linkType, object value, string direction = null) => new ParameterLinkItem { LinkType = linkType, Value = value, Direction = direction };
        public override string ToString() => Value is string s ? s : !string.IsNullOrEmpty(Direction) ? Direction : Value?.ToString() ?? string.Empty;
    }
}

namespace torneTec.SystemDesk.Core
{
    public enum Severity { None, Information, Warning, Error, InternalError, Notification, Question, Trace, Unknown }

    public enum DialogFormat
    {
        TextOnly, Information, LogTraceInformation, WarningDialog, InformationQuestionWarning, InformationAboveTable, InformationBelowTable,
        TableRowNotCountedConstraint, TableRowCountLargerOrEqualThanConstraint, TableColumnNotNumberedConstraint,
        TableColumnNumberedObjectPathConstraint, TableColumnNumberedLongDescriptionConstraint
    }

    public enum DialogResultCode { None, Ok, Yes, No }

    public class RawMessage
    {
        readonly List<ParameterLinkItem> parameters = new List<ParameterLinkItem>();
        readonly List<RawMessage> children = new List<RawMessage>();
        public RawMessage(Severity severity) => Severity = severity;
        public Severity Severity { get; }
        public string ModuleName { get; set; }
        public int MainModuleNumber { get; set; }
        public int SubModuleNumber { get; set; }
        public int MessageCode { get; set; }
        public DialogFormat DialogFormat { get; set; }
        public IList<ParameterLinkItem> Parameters => parameters;
        public IList<RawMessage> Children => children;

        public static RawMessage CreateMessage(string moduleName, int mainModuleNumber, int subModuleNumber, int messageCode, Severity severity, DialogFormat dialogFormat, object tag) =>
            new RawMessage(severity) { ModuleName = moduleName, MainModuleNumber = mainModuleNumber, SubModuleNumber = subModuleNumber, MessageCode = messageCode, DialogFormat = dialogFormat };

        public void AddParameter(ParameterLinkItem parameter) => parameters.Add(parameter);
        public void AddParameter(LinkType linkType, object element, string direction) => parameters.Add(ParameterLinkItem.Create(linkType, element, direction));
        public void AddParameters(IEnumerable<ParameterLinkItem> items) { if (items != null) parameters.AddRange(items); }
        public void AddChild(RawMessage child) => children.Add(child);
        public string GetMessageText() => $"{ModuleName} {MainModuleNumber}/{SubModuleNumber}/{MessageCode}" + (parameters.Count > 0 ? ": " + string.Join("; ", parameters) : string.Empty);
        public SubmittedMessageAdapter Submit() => new SubmittedMessageAdapter(this, MessageLog.Context);
        public override string ToString() => $"[{Severity}] {GetMessageText()}";
    }

    public class SubmittedMessageAdapter
    {
        readonly List<SubmittedMessageAdapter> children = new List<SubmittedMessageAdapter>();

        internal SubmittedMessageAdapter(RawMessage message, SubmittedMessageAdapter parent)
        {
            Message = message;
            Parent = parent;
            parent?.children.Add(this);
            MessageLog.Submitted.Add(this);
            foreach (var child in message.Children) new SubmittedMessageAdapter(child, this);
        }

        public RawMessage Message { get; }
        public SubmittedMessageAdapter Parent { get; }
        public IList<SubmittedMessageAdapter> Children => children;
        public bool AnyError => Message.Severity == Severity.Error || Message.Severity == Severity.InternalError || children.Any(c => c.AnyError);
        public DialogResultCode DefaultButton { get; private set; } = DialogResultCode.Ok;
        public int DisplayCount { get; private set; }
        public DialogResultCode DialogResult { get; private set; }
        public SubmittedMessageAdapter SetDefaultButton(DialogResultCode button) { DefaultButton = button; return this; }
        public SubmittedMessageAdapter TopMost() => this;
        public SubmittedMessageAdapter Display() { DisplayCount++; DialogResult = DefaultButton; return this; }
        public void SetAsContext() => MessageLog.Contexts.Push(this);
        public void RemoveContext()
        {
            var kept = MessageLog.Contexts.Reverse().Where(c => c != this).ToList();
            MessageLog.Contexts.Clear();
            kept.ForEach(MessageLog.Contexts.Push);
        }
        public int Depth => Parent == null ? 0 : Parent.Depth + 1;
        public override string ToString() => new string(' ', 2 * Depth) + Message;
    }

    public static class MessageLog
    {
        internal static readonly Stack<SubmittedMessageAdapter> Contexts = new Stack<SubmittedMessageAdapter>();
        public static List<SubmittedMessageAdapter> Submitted { get; } = new List<SubmittedMessageAdapter>();
        public static SubmittedMessageAdapter Context => Contexts.Count > 0 ? Contexts.Peek() : null;
        public static void Clear() { Submitted.Clear(); Contexts.Clear(); }
    }

    public enum FeatureResult { None, Success, Fail, Error }

    public sealed class FeatureResultLayer : IDisposable
    {
        FeatureResultLayer() { }
        public static List<FeatureResultLayer> Closed { get; } = new List<FeatureResultLayer>();
        public FeatureResult Result { get; private set; }
        public bool IsClosed { get; private set; }

        public static FeatureResultLayer Create() => new FeatureResultLayer();
        public bool ReportSuccess() { if (Result == FeatureResult.None) Result = FeatureResult.Success; return Result == FeatureResult.Success; }
        public bool ReportFail() { if (Result != FeatureResult.Error) Result = FeatureResult.Fail; return false; }

        public bool ReportError(RawMessage message, bool display)
        {
            Result = FeatureResult.Error;
            var submitted = message.Submit();
            if (display) submitted.Display();
            return false;
        }

        public void Dispose()
        {
            if (IsClosed) return;
            IsClosed = true;
            Closed.Add(this);
        }
    }
}
