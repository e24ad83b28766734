// Stand-in for the host's RTE code generator (not part of the plug-in): the generator's own messages, which it hands
// to the message sink given by the caller.
using System;
using System.Collections.Generic;

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages
{
    public enum Severity { Error, Info, Warning, Notification, InternalError, None, Unknown }

    public enum DialogFormat
    {
        TextOnly, InformationAboveTable, TableRowNotCountedConstraint, TableRowCountLargerOrEqualThanConstraint, InformationBelowTable,
        TableColumnNotNumberedConstraint, TableColumnNumberedObjectPathConstraint, TableColumnNumberedLongDescriptionConstraint
    }

    public interface IParameterListItem
    {
        string LinkInfo { get; set; }
        object Value { get; }
    }

    public class ParameterListItem : IParameterListItem
    {
        public ParameterListItem(object value, string linkInfo = "") { Value = value; LinkInfo = linkInfo ?? ""; }
        public string LinkInfo { get; set; }
        public object Value { get; }
    }

    public interface IMessage
    {
        IEnumerable<IParameterListItem> Parameters { get; }
        Severity Severity { get; }
        DialogFormat DialogFormat { get; }
        string ModuleName { get; }
        int MainModuleNumber { get; }
        int SubModuleNumber { get; }
        int MessageCode { get; }
    }

    public class BaseMessage : IMessage
    {
        public BaseMessage(Severity severity, string moduleName, int mainModuleNumber, int subModuleNumber, int messageCode, DialogFormat dialogFormat = DialogFormat.TextOnly)
        {
            Severity = severity; ModuleName = moduleName; MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber; MessageCode = messageCode; DialogFormat = dialogFormat;
        }
        public List<IParameterListItem> Parameters { get; } = new();
        IEnumerable<IParameterListItem> IMessage.Parameters => Parameters;
        public List<BaseMessage> SubMessages { get; } = new();
        public Severity Severity { get; }
        public DialogFormat DialogFormat { get; }
        public string ModuleName { get; }
        public int MainModuleNumber { get; }
        public int SubModuleNumber { get; }
        public int MessageCode { get; }
        public BaseMessage AddParameter(object value, string linkInfo = "") { Parameters.Add(new ParameterListItem(value, linkInfo)); return this; }
    }

    // src names this class in a using alias (RteMessageConverter.cs) without using a member of it.
    public static class MessageHelper { }
}
