// Stand-in for the host tool's domain model (not part of the plug-in): ECUC values (value collection, module configurations, containers, parameters, references) and module definitions.
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.FormulaLanguage;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.FormulaLanguage
{
    public class FormulaExpression
    {
        public FormulaExpression(string content = null) => Content = content;
        public string Content { get; set; }
        public string ReadableContent() => Content;
        public override string ToString() => Content;
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling
{
    public class NumericalValueVariationPoint : FormulaExpression
    {
        public NumericalValueVariationPoint(string content = null) : base(content) { }
        public NumericalValueVariationPoint(double value) : base(value.ToString(System.Globalization.CultureInfo.InvariantCulture)) { }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;

    public static class EcucDefinitions
    {
        public static string ShortName(string definitionRef) => definitionRef?.Substring(definitionRef.LastIndexOf('/') + 1);
        public static bool Matches(string definitionRef, string def) => ShortName(definitionRef) == def;
        public static IEnumerable<T> ByDef<T>(IEnumerable<T> items, string def) where T : IEcucDefinedElement => items.Where(i => i != null && Matches(i.DefinitionRef.Value, def)).ToList();
    }

    public interface IEcucDefinedElement : IBaseElement { ValueDescriptor<string> DefinitionRef { get; } }
    public interface IEcucValueCollection : IPackageableElement
    {
        ListDescriptor<IEcucModuleConfigurationValuesRefConditional> EcucValues { get; }
        ValueDescriptor<ISystem> EcuExtractRef { get; }
        IEnumerable<IEcucModuleConfigurationValues> GetModulesByDefinitionRef(string def);
    }
    public interface IEcucModuleConfigurationValuesRefConditional : IBaseElement { ValueDescriptor<IEcucModuleConfigurationValues> EcucModuleConfigurationValuesRef { get; } }
    public interface IEcucModuleConfigurationValues : IPackageableElement, IEcucDefinedElement
    {
        ValueDescriptor<string> EcucDefEdition { get; }
        ValueDescriptor<IBswImplementation> ModuleDescriptionRef { get; }
        ListDescriptor<IEcucContainerValue> Containers { get; }
        IEnumerable<IEcucContainerValue> GetContainerByDefinitionRef(string def);
    }
    public interface IEcucContainerValue : IIdentifiable, IEcucDefinedElement
    {
        ListDescriptor<IEcucContainerValue> SubContainers { get; }
        ListDescriptor<IEcucParameterValue> ParameterValues { get; }
        ListDescriptor<IEcucAbstractReferenceValue> ReferenceValues { get; }
        IEnumerable<IEcucContainerValue> GetSubContainerByDefinitionRef(string def);
        IEnumerable<IEcucParameterValue> GetParametersByDefinitionRef(string def);
        IEnumerable<IEcucAbstractReferenceValue> GetReferencesByDefinitionRef(string def);
    }
    public interface IEcucParameterValue : IEcucDefinedElement { }
    public interface IEcucNumericalParamValue : IEcucParameterValue { ValueDescriptor<NumericalValueVariationPoint> Value { get; } }
    public interface IEcucTextualParamValue : IEcucParameterValue { ValueDescriptor<string> Value { get; } }
    public interface IEcucAbstractReferenceValue : IEcucDefinedElement { }
    public interface IEcucReferenceValue : IEcucAbstractReferenceValue { ValueDescriptor<IReferrable> ValueRef { get; } }
    public interface IEcucInstanceReferenceValue : IEcucAbstractReferenceValue
    {
        List<IReferrable> ContextElementRefs { get; }
        ValueDescriptor<IReferrable> TargetRef { get; }
    }

    public class EcucValueCollection : Identifiable, IEcucValueCollection
    {
        public EcucValueCollection(string name = null) : base(name) { }
        public ListDescriptor<IEcucModuleConfigurationValuesRefConditional> EcucValues => L<IEcucModuleConfigurationValuesRefConditional>(() => new EcucModuleConfigurationValuesRefConditional());
        public ValueDescriptor<ISystem> EcuExtractRef => V<ISystem>();
        public IEnumerable<IEcucModuleConfigurationValues> GetModulesByDefinitionRef(string def) =>
            EcucDefinitions.ByDef(EcucValues.Select(v => v.EcucModuleConfigurationValuesRef.Value), def);
        public IEcucModuleConfigurationValuesRefConditional AddModule(IEcucModuleConfigurationValues module)
        {
            var reference = new EcucModuleConfigurationValuesRefConditional();
            reference.EcucModuleConfigurationValuesRef.Value = module;
            EcucValues.Add(reference);
            return reference;
        }
    }
    public class EcucModuleConfigurationValuesRefConditional : BaseElement, IEcucModuleConfigurationValuesRefConditional
    {
        public ValueDescriptor<IEcucModuleConfigurationValues> EcucModuleConfigurationValuesRef => V<IEcucModuleConfigurationValues>();
    }
    public class EcucModuleConfigurationValues : Identifiable, IEcucModuleConfigurationValues
    {
        public EcucModuleConfigurationValues(string name = null, string definitionRef = null) : base(name) => DefinitionRef.Value = definitionRef;
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public ValueDescriptor<string> EcucDefEdition => V<string>();
        public ValueDescriptor<IBswImplementation> ModuleDescriptionRef => V<IBswImplementation>();
        public ListDescriptor<IEcucContainerValue> Containers => L<IEcucContainerValue>(() => new EcucContainerValue());
        public IEnumerable<IEcucContainerValue> GetContainerByDefinitionRef(string def) => EcucDefinitions.ByDef(Containers, def);
    }
    public class EcucContainerValue : Identifiable, IEcucContainerValue
    {
        public EcucContainerValue(string name = null, string definitionRef = null) : base(name) => DefinitionRef.Value = definitionRef;
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public ListDescriptor<IEcucContainerValue> SubContainers => L<IEcucContainerValue>(() => new EcucContainerValue());
        /// <summary>
        /// Declared with no factory, so AddNew throws on this list and on ReferenceValues; concrete
        /// parameter and reference values must be built and passed to Add.
        /// </summary>
        public ListDescriptor<IEcucParameterValue> ParameterValues => L<IEcucParameterValue>();
        public ListDescriptor<IEcucAbstractReferenceValue> ReferenceValues => L<IEcucAbstractReferenceValue>();
        public IEnumerable<IEcucContainerValue> GetSubContainerByDefinitionRef(string def) => EcucDefinitions.ByDef(SubContainers, def);
        public IEnumerable<IEcucParameterValue> GetParametersByDefinitionRef(string def) => EcucDefinitions.ByDef(ParameterValues, def);
        public IEnumerable<IEcucAbstractReferenceValue> GetReferencesByDefinitionRef(string def) => EcucDefinitions.ByDef(ReferenceValues, def);
    }
    public class EcucNumericalParamValue : BaseElement, IEcucNumericalParamValue
    {
        public EcucNumericalParamValue(string definitionRef = null, string value = null) { DefinitionRef.Value = definitionRef; Value.Value = value == null ? null : new NumericalValueVariationPoint(value); }
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public ValueDescriptor<NumericalValueVariationPoint> Value => V<NumericalValueVariationPoint>();
    }
    public class EcucTextualParamValue : BaseElement, IEcucTextualParamValue
    {
        public EcucTextualParamValue(string definitionRef = null, string value = null) { DefinitionRef.Value = definitionRef; Value.Value = value; }
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public ValueDescriptor<string> Value => V<string>();
    }
    public class EcucReferenceValue : BaseElement, IEcucReferenceValue
    {
        public EcucReferenceValue(string definitionRef = null, IReferrable target = null) { DefinitionRef.Value = definitionRef; ValueRef.Value = target; }
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public ValueDescriptor<IReferrable> ValueRef => V<IReferrable>();
    }
    public class EcucInstanceReferenceValue : BaseElement, IEcucInstanceReferenceValue
    {
        public EcucInstanceReferenceValue(string definitionRef = null) => DefinitionRef.Value = definitionRef;
        public ValueDescriptor<string> DefinitionRef => V<string>();
        public List<IReferrable> ContextElementRefs { get; } = new List<IReferrable>();
        public ValueDescriptor<IReferrable> TargetRef => V<IReferrable>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCValueExtTemplate
{
    internal static class NamespaceMarker { }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCParameterDefTemplate
{
    // A module definition: containers by short definition name, each with its sub-containers, parameters and references.
    public interface IEcucModuleDef : IPackageableElement { ListDescriptor<IEcucContainerDef> Containers { get; } }
    public interface IEcucContainerDef : IIdentifiable
    {
        ListDescriptor<IEcucContainerDef> SubContainers { get; }
        ListDescriptor<IEcucCommonAttributes> Parameters { get; }
        ListDescriptor<IEcucCommonAttributes> References { get; }
    }
    public interface IEcucCommonAttributes : IIdentifiable { }
    public class EcucModuleDef : Identifiable, IEcucModuleDef
    {
        public EcucModuleDef(string name = null) : base(name) { }
        public ListDescriptor<IEcucContainerDef> Containers => L<IEcucContainerDef>(() => new EcucContainerDef());
    }
    public class EcucContainerDef : Identifiable, IEcucContainerDef
    {
        public EcucContainerDef(string name = null) : base(name) { }
        public ListDescriptor<IEcucContainerDef> SubContainers => L<IEcucContainerDef>(() => new EcucContainerDef());
        public ListDescriptor<IEcucCommonAttributes> Parameters => L<IEcucCommonAttributes>(() => new EcucCommonAttributes());
        public ListDescriptor<IEcucCommonAttributes> References => L<IEcucCommonAttributes>(() => new EcucCommonAttributes());
    }
    public class EcucCommonAttributes : Identifiable, IEcucCommonAttributes { public EcucCommonAttributes(string name = null) : base(name) { } }
}
