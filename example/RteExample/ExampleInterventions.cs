/*
 * Adds to an ExampleProject a uint8 implementation type, a sender-receiver and a client-server
 * interface, ports and access points on the Controller and Monitor, and then Rte intervention
 * points that refer to those accesses. The constructor does all of this at once, and the order
 * matters: it creates types and interfaces first, then the ports and accesses that use them, and
 * last the points, whose instance references are built from the access objects kept in properties.
 * AddDataType and AddAccess only build model elements. AddPoint writes into the IRte passed in, so
 * Program can add further points after construction.
 */
namespace RteExample
{
    using System.Linq;
    using torneTec.SystemDesk.BSWPluginBase;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

    /// <summary>
    /// What the user adds to the example project to intervene in the RTE: a sender-receiver connection from the Controller
    /// to the Monitor, a client-server port on the Monitor, and intervention points in the Rte module on the Controller's
    /// send point, the Monitor's receive point, the Controller's inter-runnable variable, the Monitor's server call and the
    /// Controller's implicit write.
    /// </summary>
    public class ExampleInterventions
    {
        /// <summary>
        /// Expects the project in the state ExampleProject's constructor leaves it: a uint8 base
        /// type under Root, and a root composition with prototypes named Controller and Monitor.
        /// Each prototype must be typed by an atomic component whose first behavior has a runnable
        /// and an implicit inter-runnable variable, or First or the index throws.
        /// </summary>
        public ExampleInterventions(ExampleProject project, IRte rte)
        {
            Rte = rte;
            var types = ExampleProject.AddPackage(project.Root, "DataTypes");
            // First throws InvalidOperationException when no base type named uint8 is found, and
            // it takes the first match when there are several.
            UInt8 = AddDataType(types, "UInt8", project.Root.GetTypeFromSubtree<ISwBaseType>(int.MaxValue).First(t => t.ShortName.Value == "uint8"));
            var interfaces = ExampleProject.AddPackage(project.Root, "Interfaces");
            var speedInterface = new SenderReceiverInterface("SpeedIf");
            interfaces.Elements.Add(speedInterface);
            // Speed is stored and added in one expression. The send, receive and write accesses
            // below all target this one element.
            speedInterface.DataElements.Add(Speed = new VariableDataPrototype("Speed", UInt8));
            var diagInterface = new ClientServerInterface("DiagIf");
            interfaces.Elements.Add(diagInterface);
            var getStatus = new ClientServerOperation("GetStatus");
            diagInterface.Operations.Add(getStatus);
            // Status is kept because the IvCall point refers to this argument through the Monitor
            // and the Diag port.
            getStatus.Arguments.Add(Status = new ArgumentDataPrototype("status", UInt8));

            var composition = (CompositionSwComponentType)project.RootComposition.SoftwareCompositionTref.Value;
            Controller = composition.Components.First(c => c.ShortName.Value == "Controller");
            Monitor = composition.Components.First(c => c.ShortName.Value == "Monitor");
            var controllerType = (AtomicSwComponentType)Controller.TypeTref.Value;
            var monitorType = (AtomicSwComponentType)Monitor.TypeTref.Value;
            // Each component's first runnable of its first behavior is used: Step for the
            // Controller and Check for the Monitor, as ExampleProject creates them.
            var step = (RunnableEntity)controllerType.InternalBehaviors[0].Runnables[0];
            var check = (RunnableEntity)monitorType.InternalBehaviors[0].Runnables[0];

            controllerType.Ports.Add(SpeedOut = new PPortPrototype("SpeedOut"));
            SpeedOut.ProvidedInterfaceTref.Value = speedInterface;
            // The same port and element get two accesses, SendSpeed as a send point and WriteSpeed
            // as an implicit write. IvWriteSpeed below reaches WriteSpeed as DataWriteAccesss[0],
            // so it must stay the first write access of Step.
            step.DataSendPoints.Add(SendSpeed = AddAccess("SendSpeed", SpeedOut, Speed));
            step.DataWriteAccesss.Add(AddAccess("WriteSpeed", SpeedOut, Speed));
            monitorType.Ports.Add(SpeedIn = new RPortPrototype("SpeedIn"));
            SpeedIn.RequiredInterfaceTref.Value = speedInterface;
            check.DataReceivePointByArguments.Add(ReceiveSpeed = AddAccess("ReceiveSpeed", SpeedIn, Speed));
            // Irv is the inter-runnable variable ExampleProject created without a type; it is
            // typed with UInt8 here.
            Irv = controllerType.InternalBehaviors[0].ImplicitInterRunnableVariables[0];
            Irv.TypeTref.Value = UInt8;
            step.WrittenLocalVariables.Add(WriteIrv = new VariableAccess("WriteIrv"));
            // Unlike the port-based accesses from AddAccess, WriteIrv refers to the variable
            // through a local-variable reference.
            WriteIrv.AccessedVariable.SetNew().LocalVariableRef.Value = Irv;
            var diag = new RPortPrototype("Diag");
            monitorType.Ports.Add(diag);
            diag.RequiredInterfaceTref.Value = diagInterface;
            check.ServerCallPoints.Add(CallGetStatus = new ServerCallPoint("CallGetStatus"));
            // SetNew creates the operation instance reference, which the next line reaches through
            // Value to set the target operation. The reference needs both the context R-port and
            // the operation.
            CallGetStatus.OperationIref.SetNew().ContextRPortRef.Value = diag;
            CallGetStatus.OperationIref.Value.TargetRequiredOperationRef.Value = getStatus;

            // Each point is created with a name and kind and then pointed at one access through a
            // string instance reference. The component prototype is its context, so the reference
            // names the access within that instance.
            AddPoint("IvSendSpeed", EnumRteInterventionPointKind.Gain).DataSendPointRef = Iref(SendSpeed, Controller);
            AddPoint("IvReceiveSpeed", EnumRteInterventionPointKind.Offset).DataReceivePointRef = Iref(ReceiveSpeed, Monitor);
            AddPoint("IvIrv", EnumRteInterventionPointKind.Gain).WriteVariableRef = Iref(WriteIrv, Controller);
            var call = AddPoint("IvCall", EnumRteInterventionPointKind.Gain);
            call.ServerCallPointRef = Iref(CallGetStatus, Monitor);
            // The argument reference takes the port as a second context after the prototype, so
            // its path runs prototype, port, then argument.
            call.OperationArgumentRef = Iref(Status, Monitor, diag);
            AddPoint("IvWriteSpeed", EnumRteInterventionPointKind.Observe).DataWriteAccessRef = Iref(step.DataWriteAccesss[0], Controller);
        }

        public IRte Rte { get; }

        public ImplementationDataType UInt8 { get; }

        public VariableDataPrototype Speed { get; }

        public ArgumentDataPrototype Status { get; }

        public ISwComponentPrototype Controller { get; }

        public ISwComponentPrototype Monitor { get; }

        public PPortPrototype SpeedOut { get; }

        public RPortPrototype SpeedIn { get; }

        public VariableAccess SendSpeed { get; }

        public VariableAccess ReceiveSpeed { get; }

        public IVariableDataPrototype Irv { get; }

        public VariableAccess WriteIrv { get; }

        public ServerCallPoint CallGetStatus { get; }

        /// <summary>Gets an instance reference as the host stores it: the paths of the context elements and of the target.</summary>
        public static string Iref(object target, params object[] context) => InstanceRefHelper.Create(context, target);

        /// <summary>
        /// Creates a VALUE implementation type on the given base type and adds it to the package.
        /// The caller keeps the returned type to type data elements and arguments.
        /// </summary>
        public static ImplementationDataType AddDataType(torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.ARPackage package, string name, ISwBaseType baseType)
        {
            var type = new ImplementationDataType(name, "VALUE");
            type.BaseTypeRef.Value = baseType;
            package.Elements.Add(type);
            return type;
        }

        public static VariableAccess AddAccess(string name, IPortPrototype port, IVariableDataPrototype element)
        {
            // Builds an access that is not yet attached to a runnable. The caller adds it to a
            // send, receive or write list, and the port-plus-element instance reference decides
            // which data it touches.
            var access = new VariableAccess(name);
            var iref = new VariableInstanceRef();
            iref.PortPrototypeRef.Value = port;
            iref.TargetDataPrototypeRef.Value = element;
            access.AccessedVariable.SetNew().AutosarVariableIref.Value = iref;
            return access;
        }

        public IRteInterventionPoint AddPoint(string name, EnumRteInterventionPointKind kind)
        {
            // AddNew creates the named point in the intervention container of the Rte wrapper
            // given to the constructor, and the kind is set right after.
            var point = Rte.RteIntervention.RteInterventionPoint.AddNew(name);
            point.RteInterventionPointKind = kind;
            return point;
        }
    }
}
