// Stand-in for the host tool's system analysis (not part of the plug-in): component instance tree, ECU system and MC support updates, variable description services.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.SystemAnalysis.InstanceStructure
{
    public class ComponentInstance
    {
        ISwcImplementation implementation;

        public ComponentInstance(IRootSwCompositionPrototype rootPrototype)
        {
            RootPrototype = rootPrototype;
            Type = rootPrototype?.SoftwareCompositionTref.Value;
            Name = rootPrototype?.ShortName.Value;
            Build(this);
        }

        ComponentInstance(ISwComponentPrototype prototype, ComponentInstance parent)
        {
            Prototype = prototype;
            Parent = parent;
            Type = prototype.TypeTref.Value;
            Name = parent.Parent == null ? prototype.ShortName.Value : parent.Name + "_" + prototype.ShortName.Value;
        }

        public IRootSwCompositionPrototype RootPrototype { get; }
        public ISwComponentPrototype Prototype { get; }
        public ComponentInstance Parent { get; }
        public string Name { get; }
        public ISwComponentType Type { get; }
        public IAtomicSwComponentType AtomicType => Type as IAtomicSwComponentType;
        public ISwcInternalBehavior SwcInternalBehavior => AtomicType?.InternalBehaviors.FirstOrDefault();
        public ISwcImplementation SwcImplementation => implementation ??= SwcInternalBehavior == null ? null :
            BaseElement.FindInModel<ISwcImplementation>(SwcInternalBehavior).FirstOrDefault(i => i.BehaviorRef.Value == SwcInternalBehavior);
        public Dictionary<string, ComponentInstance> Components { get; } = new Dictionary<string, ComponentInstance>();
        public List<ComponentInstance> Children { get; } = new List<ComponentInstance>();
        public Dictionary<IPortPrototype, PortInstance> Ports { get; } = new Dictionary<IPortPrototype, PortInstance>();

        public IEnumerable<ComponentInstance> GetAtomicComponents(bool directChildrenOnly) =>
            (directChildrenOnly ? Children : Components.Values.ToList()).Where(c => c.AtomicType != null);

        // A port instance gets the system's data mappings made through this instance's prototype path and that port.
        void Build(ComponentInstance root)
        {
            var mappings = (root.RootPrototype?.Owner as ISystem)?.DataMappings.Where(m => m.ContextComponentRefs.SequenceEqual(PrototypePath)).ToList();
            if (Type != null)
                foreach (var port in Type.Ports) (Ports[port] = new PortInstance()).DataMappings.AddRange(mappings?.Where(m => m.ContextPortRef.Value == port) ?? Enumerable.Empty<object>());
            if (!(Type is ICompositionSwComponentType composition)) return;
            foreach (var prototype in composition.Components)
            {
                var child = new ComponentInstance(prototype, this);
                Children.Add(child);
                root.Components[child.InstancePath] = child;
                child.Build(root);
            }
            foreach (var connector in composition.Connectors)
            {
                var inner = Children.FirstOrDefault(c => c.Prototype == connector.InnerComponentRef.Value);
                if (connector.OuterPortRef.Value != null && Ports.TryGetValue(connector.OuterPortRef.Value, out var outerPort) && connector.InnerPortRef.Value != null && inner != null && inner.Ports.TryGetValue(connector.InnerPortRef.Value, out var innerPort))
                    outerPort.InsideConnectedPorts.Add(innerPort);
            }
        }

        IEnumerable<ISwComponentPrototype> PrototypePath => Parent == null ? Enumerable.Empty<ISwComponentPrototype>() : Parent.PrototypePath.Concat(new[] { Prototype });
        string InstancePath => Parent == null ? RootPrototype?.AUTOSARPathName : Parent.InstancePath + "/" + Prototype.ShortName.Value;
        public override string ToString() => Name;
    }

    public class PortInstance
    {
        public List<object> DataMappings { get; } = new List<object>();
        public List<PortInstance> InsideConnectedPorts { get; } = new List<PortInstance>();
    }
}

namespace torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis
{
    public static class FlatMapState
    {
        static readonly Dictionary<IEcuConfiguration, int> ecuSystemUpdates = new Dictionary<IEcuConfiguration, int>();
        static readonly Dictionary<IEcuConfiguration, int> flatMapUpdates = new Dictionary<IEcuConfiguration, int>();
        public static int EcuSystemUpdates(IEcuConfiguration configuration) => ecuSystemUpdates.TryGetValue(configuration, out var n) ? n : 0;
        public static int FlatMapUpdates(IEcuConfiguration configuration) => flatMapUpdates.TryGetValue(configuration, out var n) ? n : 0;
        internal static void CountEcuSystemUpdate(IEcuConfiguration configuration) => ecuSystemUpdates[configuration] = EcuSystemUpdates(configuration) + 1;
        internal static void CountFlatMapUpdate(IEcuConfiguration configuration) => flatMapUpdates[configuration] = FlatMapUpdates(configuration) + 1;
    }
}

namespace torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.EcuSystem
{
    public static class EcuSystemGenerator
    {
        public static bool RteSimulationLoggingDiffersToTheLastTimeTheFlatMapWasUpdated(IEcuConfiguration configuration) => FlatMapState.EcuSystemUpdates(configuration) == 0;
        public static void UpdateOrCreateEcuSystem(IEcuConfiguration configuration) => FlatMapState.CountEcuSystemUpdate(configuration);
    }
}

namespace torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.McSupport
{
    public static class McSupportForBsw
    {
        public static void UpdateFlatMapEntries(IEcuConfiguration configuration) => FlatMapState.CountFlatMapUpdate(configuration);
    }
}

namespace torneTec.SystemDesk.DomainModel.EcuConfigurationHelper
{
    internal static class NamespaceMarker { }
}

namespace torneTec.SystemDesk.DomainModel.SoftwareSystemHelper
{
    internal static class NamespaceMarker { }
}

namespace torneTec.SystemDesk.DomainModel.SystemHelper.InstanceStructure
{
    internal static class NamespaceMarker { }
}

namespace VariableDescriptionServicesComponentAccess
{
    public static class VariableDescriptionServices
    {
        public static XmlDocument MarkComponent(XmlDocument typeInfo, string[] hierarchy, int start)
        {
            var marked = (XmlDocument)typeInfo.Clone();
            XmlElement current = marked.DocumentElement;
            if (current == null || hierarchy.Length <= start || current.GetAttribute("SymbolName") != hierarchy[start]) return marked;
            for (int i = start + 1; i < hierarchy.Length && current != null; i++)
                current = current.SelectNodes("Components/Typedef").Cast<XmlElement>().FirstOrDefault(e => e.GetAttribute("SymbolName") == hierarchy[i]);
            current?.SetAttribute("Marked", "true");
            return marked;
        }

        public static string GenerateAdressFormula(XmlDocument markedTypeInfo)
        {
            var marked = markedTypeInfo.SelectSingleNode("//Typedef[@Marked='true']") as XmlElement;
            if (marked == null) return null;
            var path = new List<XmlElement>();
            for (var e = marked; e != null; e = (e.ParentNode as XmlElement)?.ParentNode as XmlElement) path.Insert(0, e);
            int index = 0;
            return string.Join(".", path.Select(e => e.GetAttribute("SymbolName") +
                string.Concat(Enumerable.Range(0, e.GetAttribute("Dims").Count(c => c == '[')).Select(_ => "[{" + index++ + "}]"))));
        }
    }
}
