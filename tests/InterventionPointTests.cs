/*
 * Tests how the RTE generation controller names, filters and checks RTE intervention points. The
 * constructor builds a fresh example project for each test, along with its ExampleInterventions
 * helper and an IRte wrapper over the project's RTE module. Most tests then change the model, for
 * example by adding points, ports, data mappings or component prototypes, and run the controller
 * through NamePoints or Check. They compare the resulting point names, kinds and long names
 * against ExampleNames. They also check the messages in the shared static MessageLog, which the
 * constructor clears first so that each test sees only the messages it causes.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using RteExample;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;
    using static RteExample.ExampleInterventions;
    using Helper = torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper.RteInterventionHelper;
    using Kind = torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces.EnumRteInterventionPointKind;

    /// <summary>
    /// xUnit runs the classes of one named collection one after another, so the statically shared
    /// MessageLog, which the constructor clears, is not touched by another class of this collection
    /// while a test runs.
    /// </summary>
    [Collection("Host")]
    public class InterventionPointTests
    {
        /// <summary>
        /// Expected names of the five example points in list order. After naming, their kinds in
        /// the same order are Offset, Gain, Offset, Gain, Offset. Each name joins the API prefix,
        /// the component prototype, the port or runnable and the element.
        /// </summary>
        private static readonly string[] ExampleNames =
        {
            "Rte_Write_Controller_SpeedOut_Speed", "Rte_Read_Monitor_SpeedIn_Speed", "Rte_IrvIWrite_Controller_Step_Irv_Step", "Rte_Call_Monitor_Diag_GetStatus_status_r",
            "Rte_IWrite_Controller_Step_SpeedOut_Speed",
        };

        /// <summary>
        /// xUnit makes a new class instance per test, so these two fields and the model behind them
        /// start unchanged in every test.
        /// </summary>
        private readonly ExampleProject project;
        private readonly ExampleInterventions iv;

        /// <summary>
        /// Clearing the log before building means any message submitted while the project and
        /// interventions are built still counts. The assertions of empty logs below therefore also
        /// cover construction.
        /// </summary>
        public InterventionPointTests()
        {
            MessageLog.Clear();
            project = new ExampleProject(ExampleProject.TargetConfigPath);
            // iv.Rte, used throughout the tests, is the intervention view over this IRte wrapper
            // of project.Rte.
            iv = new ExampleInterventions(project, WrapperCreator.CreateWrapper<IRte>(project.Rte));
        }

        /// <summary>
        /// Each access creates a new component, so no controller state carries over from one call
        /// to the next.
        /// </summary>
        private static IRteGenerationController Controller => new RteGenerationControllerComponent().RteGenerationController;

        private CompositionSwComponentType Composition => (CompositionSwComponentType)project.RootComposition.SoftwareCompositionTref.Value;

        /// <summary>
        /// First runnable of the controller type's first internal behavior. Tests add data send
        /// points to it and reference them from points.
        /// </summary>
        private RunnableEntity Step => (RunnableEntity)((AtomicSwComponentType)iv.Controller.TypeTref.Value).InternalBehaviors[0].Runnables[0];

        /// <summary>
        /// Names the module's intervention points in place. Because the list is passed by ref, the
        /// returned list is whatever the controller leaves there, so dropped points are missing
        /// from it.
        /// </summary>
        private IList<IRteInterventionPoint> NamePoints()
        {
            IList<IRteInterventionPoint> points = iv.Rte.RteIntervention.RteInterventionPoint;
            Controller.UpdateTestPointConfiguration(project.Rte, ref points);
            return points;
        }

        /// <summary>
        /// Runs the compatibility check on a copy of the given points and reports "result: kept
        /// names", e.g. "False: IvSendSpeed, IvIrv" when the controller dropped some of the points
        /// passed in.
        /// </summary>
        private string Check(params IRteInterventionPoint[] list)
        {
            IList<IRteInterventionPoint> points = list.ToList();
            return Controller.CheckTestPointCompatibility(project.Rte, ref points) + ": " + string.Join(", ", points.Select(p => p.GetName()));
        }

        /// <summary>
        /// Collects, as strings, the first parameter of every logged message with the given code,
        /// which for these codes carries a point name.
        /// </summary>
        private static IEnumerable<string> Messages(int code) => MessageLog.Submitted.Where(m => m.Message.MessageCode == code).Select(m => m.Message.Parameters[0].ToString());

        /// <summary>
        /// Adds another prototype of the controller's own type, so points can reference the same
        /// accesses through a component whose name the test picks, e.g. "Ctrl-2".
        /// </summary>
        private ISwComponentPrototype AddController(string name)
        {
            var prototype = new SwComponentPrototype(name, iv.Controller.TypeTref.Value);
            Composition.Components.Add(prototype);
            return prototype;
        }

        [Fact]
        public void UpdateTestPointConfigurationNamesSenderReceiverIrvAndClientServerPoints()
        {
            // Names the unchanged example model. The example names fit the short-name limit, so
            // GetLongName returns the same names.
            var points = NamePoints();

            Assert.Equal(ExampleNames, points.Select(p => p.GetName()));
            Assert.Equal("Offset Gain Offset Gain Offset", string.Join(" ", points.Select(p => p.RteInterventionPointKind)));
            Assert.Equal(ExampleNames, points.Select(Helper.GetLongName));
            Assert.Empty(MessageLog.Submitted);
        }

        [Fact]
        public void CheckTestPointCompatibilityKeepsThePointsOfTheFirstPointsKind()
        {
            // A null list fails the check, while an empty list passes because nothing has to be
            // removed.
            IList<IRteInterventionPoint> none = null;
            IList<IRteInterventionPoint> empty = new List<IRteInterventionPoint>();
            Assert.False(Controller.CheckTestPointCompatibility(project.Rte, ref none));
            Assert.True(Controller.CheckTestPointCompatibility(project.Rte, ref empty));

            IList<IRteInterventionPoint> points = iv.Rte.RteIntervention.RteInterventionPoint;
            // The first check drops the points that don't fit the first point and returns false,
            // leaving three names. Checking that filtered list again returns true because nothing
            // more is dropped.
            Assert.False(Controller.CheckTestPointCompatibility(project.Rte, ref points));
            Assert.Equal(new[] { "IvSendSpeed", "IvIrv", "IvCall" }, points.Select(p => p.GetName()));
            Assert.True(Controller.CheckTestPointCompatibility(project.Rte, ref points));
        }

        [Fact]
        public void CompatibilityNeedsACompatibleDataTypeExceptForObservePoints()
        {
            // Points are looked up by their configured names, which exist before any naming step.
            var points = iv.Rte.RteIntervention.RteInterventionPoint.ToDictionary(p => p.GetName());
            var baseTypes = project.Root.ArPackages.First(p => p.ShortName.Value == "BaseTypes").Elements.Cast<torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes.ISwBaseType>().ToList();
            var types = (torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.ARPackage)iv.UInt8.Owner;
            // Retypes the IRV and the client-server status to new types built on the first two
            // base types, so their types can differ from the UInt8 of the other points.
            iv.Irv.TypeTref.Value = AddDataType(types, "Byte", baseTypes[0]);
            iv.Status.TypeTref.Value = AddDataType(types, "SInt32", baseTypes[1]);
            var untyped = iv.AddPoint("Untyped", Kind.Gain);

            // The untyped first point is dropped and the next one of its kind is the reference; Byte matches UInt8, SInt32 does not.
            Assert.Equal("False: IvSendSpeed, IvIrv", Check(untyped, points["IvSendSpeed"], points["IvReceiveSpeed"], points["IvIrv"], points["IvCall"]));

            // Observe points are compared by kind only. The call point, switched to Observe, stays
            // despite its SInt32 status, while the Offset or Gain IRV point makes the result false
            // and is dropped.
            var observe = iv.AddPoint("Observe", Kind.Observe);
            points["IvCall"].RteInterventionPointKind = Kind.Observe;
            Assert.Equal("True: Observe, IvCall", Check(observe, points["IvCall"]));
            Assert.Equal("False: Observe, IvCall", Check(observe, points["IvCall"], points["IvIrv"]));
        }

        [Fact]
        public void AnObserveWritePointTakesTheInvalidateAndFeedbackNamesWhenTheWriteNameIsTaken()
        {
            ((SenderReceiverInterface)iv.Speed.Owner).InvalidationPolicys.Add(new InvalidationPolicy());
            ((SenderReceiverInterface)iv.Speed.Owner).InvalidationPolicys[0].DataElementRef.Value = iv.Speed;
            ((SenderReceiverInterface)iv.Speed.Owner).InvalidationPolicys[0].HandleInvalid.Value = HandleInvalidEnum.Replace;
            // A non-queued sender com spec with a transmission acknowledgement, together with the
            // Replace invalidation policy above, makes up the setup under which the Rte_Feedback
            // and Rte_Invalidate names are expected.
            var comSpec = new NonqueuedSenderComSpec();
            iv.SpeedOut.ProvidedComSpecs.Add(comSpec);
            comSpec.DataElementRef.Value = iv.Speed;
            comSpec.TransmissionAcknowledge.SetNew().Timeout.Value = 0.1;
            // Four Observe points on the same send access of Controller. The write name itself is
            // already held by the example Offset point.
            var observers = new[] { "Rte_Invalidate_Old", "Second", "Third", "Fourth" }.Select(n => iv.AddPoint(n, Kind.Observe)).ToList();
            observers.ForEach(p => p.DataSendPointRef = Iref(iv.SendSpeed, iv.Controller));

            // The first three observers get, in this order, the Invalidate, Write and Feedback
            // names with the "_s" suffix, replacing the "Rte_Invalidate_Old" name. The fourth has
            // no name left and is dropped without a message.
            var points = NamePoints();

            Assert.Equal(
                ExampleNames.Concat(new[] { "Rte_Invalidate_Controller_SpeedOut_Speed_s", "Rte_Write_Controller_SpeedOut_Speed_s", "Rte_Feedback_Controller_SpeedOut_Speed_s" }),
                points.Select(p => p.GetName()));
            Assert.DoesNotContain(observers[3], points);
            Assert.Empty(MessageLog.Submitted);
        }

        [Fact]
        public void PointsWithoutAValidUniqueNameAreRemovedAndAnInvalidNameIsWarnedOnce()
        {
            // Same send access as the example write point, so its name would be a duplicate and
            // the point is removed.
            iv.AddPoint("Duplicate", Kind.Offset).DataSendPointRef = Iref(iv.SendSpeed, iv.Controller);
            iv.AddPoint("ObservedIrv", Kind.Observe).WriteVariableRef = Iref(iv.WriteIrv, iv.Controller);
            // An element typed by an application data type, reached through a new send access, is
            // the case named UnsupportedType; that point does not survive either.
            var raw = new VariableDataPrototype("Raw", new ApplicationDataType("RawType"));
            ((SenderReceiverInterface)iv.Speed.Owner).DataElements.Add(raw);
            Step.DataSendPoints.Add(AddAccess("SendRaw", iv.SpeedOut, raw));
            iv.AddPoint("UnsupportedType", Kind.Offset).DataSendPointRef = Iref(Step.DataSendPoints.Last(), iv.Controller);
            // A prototype named "Ctrl-2" gives both points the name
            // "Rte_Write_Ctrl-2_SpeedOut_Speed". The logged message asserted under code 1038
            // carries that name once, even though two points produce it.
            var invalid = AddController("Ctrl-2");
            iv.AddPoint("Invalid1", Kind.Offset).DataSendPointRef = Iref(iv.SendSpeed, invalid);
            iv.AddPoint("Invalid2", Kind.Gain).DataSendPointRef = Iref(iv.SendSpeed, invalid);

            var points = NamePoints();

            // All five added points are gone and only the single message of code 1038 is logged.
            Assert.Equal(ExampleNames, points.Select(p => p.GetName()));
            Assert.Equal(new[] { "Rte_Write_Ctrl-2_SpeedOut_Speed" }, Messages(1038));
            Assert.Single(MessageLog.Submitted);
        }

        [Theory]
        [InlineData("R", false)]
        [InlineData("P", false)]
        [InlineData("PR", false)]
        [InlineData("R", true)]
        public void ADelegationPointWhosePortHasDataMappingsIsRemoved(string kind, bool mappedInside)
        {
            // "R", "P" and anything else select a required, provided or combined port for both
            // composition ports.
            PortPrototype NewPort(string name) => kind == "R" ? new RPortPrototype(name) : kind == "P" ? new PPortPrototype(name) : new PRPortPrototype(name);
            var mapped = NewPort("Mapped");
            var free = NewPort("Free");
            Composition.Ports.Add(mapped);
            Composition.Ports.Add(free);
            var mapping = new SenderReceiverToSignalMapping();
            mapping.TargetDataPrototypeRef.Value = iv.Speed;
            mapping.ContextPortRef.Value = mapped;
            // When mappedInside is set, the mapping's context is the Monitor's inner port, reached
            // through a delegation connector from Mapped, instead of the composition port itself.
            // The point on Mapped is removed in both cases.
            if (mappedInside)
            {
                Composition.Connectors.Add(new DelegationSwConnector("ToMonitor", mapped, iv.Monitor, iv.SpeedIn));
                mapping.ContextComponentRefs.Add(iv.Monitor);
                mapping.ContextPortRef.Value = iv.SpeedIn;
            }

            ((ArSystem)project.ValueCollection.EcuExtractRef.Value).DataMappings.Add(mapping);
            var onMapped = iv.AddPoint("OnMapped", Kind.Gain);
            onMapped.DelegationPortDataElementRef = Iref(iv.Speed, mapped);
            var onFree = iv.AddPoint("OnFree", Kind.Gain);
            // The point on the unmapped port stays. It gets an implicit read name for a required
            // port and an implicit write name for provided and combined ports, e.g.
            // "Rte_IRead_Free_Speed" for "R".
            onFree.DelegationPortDataElementRef = Iref(iv.Speed, free);

            var points = NamePoints();

            Assert.DoesNotContain(onMapped, points);
            Assert.Contains(onFree, points);
            Assert.Equal(kind == "R" ? "Rte_IRead_Free_Speed" : "Rte_IWrite_Free_Speed", onFree.GetName());
            Assert.Empty(MessageLog.Submitted);
        }

        [Fact]
        public void AFailureWhileNamingWarnsAndRemovesThePoint()
        {
            // An IRV point that references the variable instead of an access has no runnable to name it by.
            iv.AddPoint("IrvWithoutAccess", Kind.Gain).WriteVariableRef = Iref(iv.Irv, iv.Controller);

            // Observing an implicit read of an element that is on no sender-receiver interface fails in the sender-receiver naming.
            var check = (RunnableEntity)((AtomicSwComponentType)iv.Monitor.TypeTref.Value).InternalBehaviors[0].Runnables[0];
            // The Monitor's runnable reads the IRV through its SpeedIn port, and an Observe point
            // references that read access.
            check.DataReadAccesss.Add(AddAccess("ReadIrv", iv.SpeedIn, iv.Irv));
            iv.AddPoint("ObserveReadIrv", Kind.Observe).DataReadAccessRef = Iref(check.DataReadAccesss[0], iv.Monitor);

            var points = NamePoints();

            // Both added points are removed and the example names are unchanged. Only the IRV
            // point's name appears under code 1035, one message has code 1012, and nothing else is
            // logged.
            Assert.Equal(ExampleNames, points.Select(p => p.GetName()));
            Assert.Equal(new[] { "IrvWithoutAccess" }, Messages(1035));
            Assert.Single(Messages(1012));
            Assert.Equal(2, MessageLog.Submitted.Count);
        }

        [Fact]
        public void ANameTooLongForAShortNameIsKeptAsTheLongName()
        {
            var point = iv.AddPoint("Long", Kind.Offset);
            // A 120-character prototype name makes the full name 10 + 120 + 15 = 145 characters
            // long, which is more than 128.
            point.DataSendPointRef = Iref(iv.SendSpeed, AddController(new string('C', 120)));

            NamePoints();

            string name = "Rte_Write_" + new string('C', 120) + "_SpeedOut_Speed";
            Assert.Equal(name, Helper.GetLongName(point));
            // The full name is kept as the long name, while the point's name is the shortened form
            // from ComputeShortInterventionPointName and is at most 128 characters.
            Assert.Equal(Helper.ComputeShortInterventionPointName(name), point.GetName());
            Assert.True(point.GetName().Length <= 128);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheRteUpdateClearsInterventionReferencesWhileInterventionIsDisabledAndNamesThePoints(bool enabled)
        {
            var intervention = iv.Rte.RteIntervention;
            intervention.RteInterventionEnabled = enabled;
            // Two enables with different input kinds each get both an element and a signal
            // reference, so the test can show which reference each kind keeps.
            var byElement = intervention.RteInterventionServiceEnable.AddNew("ByElement");
            var bySignal = intervention.RteInterventionServiceEnable.AddNew("BySignal");
            byElement.RteInterventionServiceEnableInput = EnumRteInterventionServiceEnableInput.DataElement;
            bySignal.RteInterventionServiceEnableInput = EnumRteInterventionServiceEnableInput.DataAccessPoint;
            foreach (var enable in new[] { byElement, bySignal })
            {
                enable.DataElementRef = "/Element";
                enable.DapSignalRef = "/Signal";
            }

            var service = intervention.RteInterventionService.AddNew("Service");
            service.RteInterventionServiceRunnableRef = "/Runnable";
            service.RteInterventionServiceOutput.RteServicePort.AddNew("Out").DataElementRef = "/Out";
            service.RteInterventionServiceInput.RteServicePort.AddNew("In1").DataElementRef = "/In1";
            service.RteInterventionServiceInput.RteServicePort.AddNew("In2").DataElementRef = "/In2";

            // The update returns the same intervention object it was given.
            Assert.Same(iv.Rte, Controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, iv.Rte));

            string kept = enabled ? "/Element" : null;
            // ByElement always loses its signal reference. Both element references survive only
            // while intervention is enabled, and BySignal's signal reference always survives.
            Assert.Equal(new[] { kept, null, kept, "/Signal" }, new[] { byElement.DataElementRef, byElement.DapSignalRef, bySignal.DataElementRef, bySignal.DapSignalRef });
            // The runnable and output port references survive only while intervention is enabled.
            // The input port references survive either way.
            Assert.Equal(new[] { enabled ? "/Runnable" : null, enabled ? "/Out" : null, "/In1", "/In2" }, new[] { service.RteInterventionServiceRunnableRef }
                .Concat(service.RteInterventionServiceOutput.RteServicePort.Select(p => p.DataElementRef)).Concat(service.RteInterventionServiceInput.RteServicePort.Select(p => p.DataElementRef)));
            // The update also names the points, giving the same names as
            // UpdateTestPointConfiguration.
            Assert.Equal(ExampleNames, intervention.RteInterventionPoint.Select(p => p.GetName()));
        }
    }
}
