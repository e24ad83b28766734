// Stand-in for the host tool's BSW plug-in base (not part of the plug-in): RTE intervention helpers and data type helpers.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using DM = torneTec.SystemDesk.DomainModel.AUTOSAR;
using DTH = torneTec.SystemDesk.BSWPluginBase.DataTypeHelper;

namespace torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper
{
    public enum AutosarDataTypeEnum { SenderReceiver, Irv, ClientServer }

    public enum DataAccessEnum
    {
        ClientServer, AsynchronousClientServerResult,
        InterExclusiveAreaRead, IntraExclusiveAreaRead, InterExclusiveAreaWrite, IntraExclusiveAreaWrite,
        DataElementRead, DataElementReadReceiver, DataElementDataReadAccess, DataReadAccess,
        DataElementWrite, DataWriteAccess, CrossDataReceivePointRead, CrossDataSendPointRead
    }

    public static class RteInterventionHelper
    {
        public const string LongNameAttribute = "LongName";

        public enum AutosarDataTypeEnum { StdReturnReturn, AutosarVariableRef, LocalVariables, ArgumentDataType }

        public static string GetLongName(IRteInterventionPoint point)
        {
            var container = point as ContainerBase;
            return container?.CustomStringAttributes.FirstOrDefault(a => a.Name == LongNameAttribute)?.Value ?? point?.GetName();
        }

        public static void SetLongName(IRteInterventionPoint point, string longName)
        {
            var attributes = ((ContainerBase)point).CustomStringAttributes;
            attributes.RemoveAll(a => a.Name == LongNameAttribute);
            attributes.Add(new CustomStringAttribute { Name = LongNameAttribute, Value = longName });
        }

        // An AUTOSAR short name for a (possibly long) intervention point name: invalid characters become '_', and names
        // longer than 128 characters are cut and made unique by a hash of the full name.
        public static string ComputeShortInterventionPointName(string name)
        {
            string shortName = Regex.Replace(name ?? string.Empty, "[^a-zA-Z0-9_]", "_");
            if (shortName.Length == 0 || !char.IsLetter(shortName[0]))
            {
                shortName = "A" + shortName;
            }

            if (shortName.Length <= 128)
            {
                return shortName;
            }

            using (var md5 = MD5.Create())
            {
                string hash = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(name)).Take(4).Select(b => b.ToString("X2")));
                return shortName.Substring(0, 119) + "_" + hash;
            }
        }

        public static string GetInterventionServiceEnableInputName(IRte_RteIntervention rte, IRteInterventionServiceEnable enable) => "RteIvsEnable_" + enable.GetName();

        public static string GetInterventionServiceInputName(IRte_RteIntervention rte, IRteInterventionService service) => "RteIvsIn_" + service.GetName();

        public static string GetInterventionServiceOutputName(IRte_RteIntervention rte, IRteInterventionService service) => "RteIvsOut_" + service.GetName();
    }

    public static class DataAccessHelper
    {
        public static DM.SWComponentTemplate.Components.IPortPrototype GetVariableAccessPortRef(DM.SWComponentTemplate.SwcInternalBehavior.IVariableAccess variableAccess) =>
            variableAccess?.AccessedVariable.Value?.AutosarVariableIref.Value?.PortPrototypeRef.Value;
    }

    // What an intervention point accesses, resolved from its references.
    public class DataAccess
    {
        public DataAccess(DM.ECUCDescriptionTemplate.IEcucModuleConfigurationValues rteConfig, IRteInterventionPoint point, SystemAnalysis.InstanceStructure.ComponentInstance rootInstance)
        {
            InstanceRefHelper.ResolvedIref Resolve(string iref) => string.IsNullOrEmpty(iref) ? null : InstanceRefHelper.Resolve(rteConfig, iref);

            InstanceRefHelper.ResolvedIref resolved;
            if ((resolved = Resolve(point.ServerCallPointRef) ?? Resolve(point.AsynchronousServerCallResultPointRef)) != null)
            {
                AutosarDataType = AutosarDataTypeEnum.ClientServer;
                var asyncPoint = resolved.Target as DM.SWComponentTemplate.SwcInternalBehavior.IAsynchronousServerCallResultPoint;
                HasAsyncServerCallResultPoint = asyncPoint != null;
                DataAccessType = HasAsyncServerCallResultPoint ? DataAccessEnum.AsynchronousClientServerResult : DataAccessEnum.ClientServer;
                var callPoint = asyncPoint?.AsynchronousServerCallPointRef.Value ?? resolved.Target as DM.SWComponentTemplate.SwcInternalBehavior.IServerCallPoint;
                var operation = callPoint?.OperationIref.Value;
                PortName = operation?.ContextRPortRef.Value?.ShortName.Value;
                ClientServerOperationName = operation?.TargetRequiredOperationRef.Value?.ShortName.Value;
                SetRunnable(resolved.Target?.Owner);
                var argument = Resolve(point.OperationArgumentRef)?.Target;
                HasOperationArgument = argument != null;
                OperationArgumentName = argument?.ShortName.Value;
                SetDataType((argument as DM.SWComponentTemplate.Datatype.IAutosarDataPrototype)?.TypeTref.Value);
            }
            else if ((resolved = Resolve(point.ReadVariableRef) ?? Resolve(point.WriteVariableRef)) != null)
            {
                AutosarDataType = AutosarDataTypeEnum.Irv;
                var access = resolved.Target as DM.SWComponentTemplate.SwcInternalBehavior.IVariableAccess;
                LocalVariable = access?.AccessedVariable.Value?.LocalVariableRef.Value ?? resolved.Target as DM.SWComponentTemplate.Datatype.IVariableDataPrototype;
                SetRunnable(access?.Owner);
                bool implicitIrv = (Runnable?.Owner as DM.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior)?.ImplicitInterRunnableVariables.Contains(LocalVariable) == true;
                DataAccessType = string.IsNullOrEmpty(point.ReadVariableRef)
                    ? (implicitIrv ? DataAccessEnum.IntraExclusiveAreaWrite : DataAccessEnum.InterExclusiveAreaWrite)
                    : (implicitIrv ? DataAccessEnum.IntraExclusiveAreaRead : DataAccessEnum.InterExclusiveAreaRead);
                VariableDataTypeName = LocalVariable?.ShortName.Value;
                SetDataType(LocalVariable?.TypeTref.Value);
            }
            else
            {
                AutosarDataType = AutosarDataTypeEnum.SenderReceiver;
                var delegation = Resolve(point.DelegationPortDataElementRef);
                var access = (resolved = Resolve(point.DataReadAccessRef)) != null ? DataAccessEnum.DataReadAccess
                    : (resolved = Resolve(point.DataWriteAccessRef)) != null ? DataAccessEnum.DataWriteAccess
                    : (resolved = Resolve(point.DataReceivePointByValueRef)) != null ? DataAccessEnum.DataElementDataReadAccess
                    : (resolved = Resolve(point.DataReceivePointRef)) != null ? DataAccessEnum.DataElementRead
                    : (resolved = Resolve(point.DataSendPointRef)) != null ? DataAccessEnum.DataElementWrite
                    : DataAccessEnum.DataElementRead;
                var variableAccess = resolved?.Target as DM.SWComponentTemplate.SwcInternalBehavior.IVariableAccess;
                var iref = variableAccess?.AccessedVariable.Value?.AutosarVariableIref.Value;
                SetRunnable(variableAccess?.Owner);
                object port;
                if (delegation != null)
                {
                    bool required = delegation.Context.ContainsKey("R-PORT-PROTOTYPE");
                    DataAccessType = required ? DataAccessEnum.CrossDataReceivePointRead : DataAccessEnum.CrossDataSendPointRead;
                    port = FirstInContext(delegation, required ? "R-PORT-PROTOTYPE" : "P-PORT-PROTOTYPE", "PR-PORT-PROTOTYPE");
                    VariableDataType = delegation.Target as DM.SWComponentTemplate.Datatype.IVariableDataPrototype;
                    resolved = resolved ?? delegation;
                }
                else
                {
                    DataAccessType = access;
                    port = iref?.PortPrototypeRef.Value ?? FirstInContext(resolved, "R-PORT-PROTOTYPE", "P-PORT-PROTOTYPE", "PR-PORT-PROTOTYPE");
                    VariableDataType = iref?.TargetDataPrototypeRef.Value ?? resolved?.Target as DM.SWComponentTemplate.Datatype.IVariableDataPrototype;
                }

                // A queued element is an event message, any other a data element; the com specs are the port's for the element.
                PortName = (port as DM.GenericStructure.GeneralTemplateClasses.IReferrable)?.ShortName.Value;
                IsEventMessage = VariableDataType?.SwImplPolicy.Value == DM.DataDictionary.SwImplPolicyEnum.queued;
                IsDataElement = VariableDataType != null && !IsEventMessage;
                RequiredComSpec = (port as DM.SWComponentTemplate.Components.IRPortPrototype)?.RequiredComSpecs.OfType<DM.SWComponentTemplate.Communication.INonqueuedReceiverComSpec>().FirstOrDefault(c => c.DataElementRef.Value == VariableDataType);
                ProvidedComSpec = (port as DM.SWComponentTemplate.Components.IPPortPrototype)?.ProvidedComSpecs.OfType<DM.SWComponentTemplate.Communication.INonqueuedSenderComSpec>().FirstOrDefault(c => c.DataElementRef.Value == VariableDataType);
                VariableDataTypeName = VariableDataType?.ShortName.Value;
                SetDataType(VariableDataType?.TypeTref.Value);
            }

            SwComponentPrototypeName = FirstInContext(resolved, "SW-COMPONENT-PROTOTYPE")?.ShortName.Value ?? FindInstanceName(rootInstance);
        }

        private static DM.GenericStructure.GeneralTemplateClasses.IReferrable FirstInContext(InstanceRefHelper.ResolvedIref iref, params string[] kinds) =>
            kinds.Select(k => iref != null && iref.Context.TryGetValue(k, out var list) ? list.FirstOrDefault() : null).FirstOrDefault(e => e != null);

        private void SetRunnable(object owner)
        {
            Runnable = owner as DM.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity;
            RunnableName = Runnable?.ShortName.Value;
        }

        // An application data type is supported when the data type mappings of the runnable's behavior map it to an implementation data type.
        private void SetDataType(DM.SWComponentTemplate.Datatype.IAutosarDataType type)
        {
            var implementationType = type as DM.CommonStructure.ImplementationDataTypes.IImplementationDataType ?? (Runnable?.Owner as DM.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior)?.DataTypeMappingRefs
                .SelectMany(m => m.DataTypeMaps).FirstOrDefault(m => type != null && m.ApplicationDataTypeRef.Value == type)?.ImplementationDataTypeRef.Value;
            HasSupportedDataType = type == null ? (bool?)null : implementationType != null;
            DataTypeHelper = implementationType != null ? new DTH.DataTypeHelper(implementationType) : null;
        }

        // Without a component prototype in the reference, the instance whose behavior owns the runnable names the component.
        private string FindInstanceName(SystemAnalysis.InstanceStructure.ComponentInstance instance)
        {
            if (instance == null || Runnable == null)
            {
                return null;
            }

            if (instance.SwcInternalBehavior != null && instance.SwcInternalBehavior == Runnable.Owner)
            {
                return instance.Prototype?.ShortName.Value ?? instance.Name;
            }

            return instance.Children.Select(FindInstanceName).FirstOrDefault(n => n != null);
        }

        public AutosarDataTypeEnum AutosarDataType { get; }
        public DataAccessEnum DataAccessType { get; }
        public bool? HasSupportedDataType { get; private set; }
        public bool IsDataElement { get; }
        public bool IsEventMessage { get; }
        public string SwComponentPrototypeName { get; }
        public string PortName { get; }
        public string ClientServerOperationName { get; }
        public string OperationArgumentName { get; }
        public string VariableDataTypeName { get; }
        public string RunnableName { get; private set; }
        public bool HasOperationArgument { get; }
        public bool HasAsyncServerCallResultPoint { get; }
        public DM.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity Runnable { get; private set; }
        public DM.SWComponentTemplate.Datatype.IVariableDataPrototype LocalVariable { get; }
        public DM.SWComponentTemplate.Datatype.IVariableDataPrototype VariableDataType { get; }
        public bool HasRequiredComSpec => RequiredComSpec != null;
        public DM.SWComponentTemplate.Communication.INonqueuedReceiverComSpec RequiredComSpec { get; }
        public bool HasProvidedComSpec => ProvidedComSpec != null;
        public DM.SWComponentTemplate.Communication.INonqueuedSenderComSpec ProvidedComSpec { get; }
        public DTH.DataTypeHelper DataTypeHelper { get; private set; }
    }
}

namespace torneTec.SystemDesk.BSWPluginBase.DataTypeHelper
{
    using System.Linq;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;

    public enum BaseTypeEnum { Unknown, Bool }

    public class DataTypeHelper
    {
        public DataTypeHelper(IImplementationDataType implementationDataType) => ImplementationDataType = implementationDataType;

        public IImplementationDataType ImplementationDataType { get; }

        public class DefPropsHelper
        {
        }
    }

    public static class ImplementationDataTypeExtensions
    {
        // The stand-in model has no type references between implementation data types, so a type resolves to itself.
        public static IImplementationDataType ResolveReference(this IImplementationDataType type) => type;

        public static BaseTypeEnum GetBaseTypeEnum(this IImplementationDataType type) =>
            type?.BaseTypeRef.Value?.BaseTypeEncoding.Value == "BOOLEAN" ? BaseTypeEnum.Bool : BaseTypeEnum.Unknown;

        // Compatible: the same type, or the same category and base type encoding and size, with compatible sub-elements in order.
        public static bool CheckIsCompatible(this IImplementationDataType type, IImplementationDataType other, object context, bool strict, bool checkNames) =>
            IsCompatible(type, other, checkNames);

        private static bool IsCompatible(IImplementationDataTypeElement a, IImplementationDataTypeElement b, bool checkNames)
        {
            if (a == b)
            {
                return true;
            }

            if (a == null || b == null || a.Category.Value != b.Category.Value || (checkNames && a.ShortName.Value != b.ShortName.Value))
            {
                return false;
            }

            var baseA = (a as IImplementationDataType)?.BaseTypeRef.Value;
            var baseB = (b as IImplementationDataType)?.BaseTypeRef.Value;
            if (baseA != baseB && (baseA?.BaseTypeEncoding.Value != baseB?.BaseTypeEncoding.Value || baseA?.BaseTypeSize.Value != baseB?.BaseTypeSize.Value))
            {
                return false;
            }

            return a.SubElements.Count() == b.SubElements.Count() && a.SubElements.Zip(b.SubElements, (x, y) => IsCompatible(x, y, checkNames)).All(ok => ok);
        }
    }
}
