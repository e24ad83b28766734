// Stand-in for the host tool's domain model (not part of the plug-in): AUTOSAR root, packages, identifiables, AsamHdo and data dictionary.
using System.Collections.Generic;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.AdminData;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.SpecialData;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AutosarTopLevelStructure
{
    public interface ITargetResolveMonitor : System.IDisposable { }
    public interface IAutosar : IBaseElement { ListDescriptor<IARPackage> ArPackages { get; } }
    public class Autosar : BaseElement, IAutosar { public ListDescriptor<IARPackage> ArPackages => L<IARPackage>(() => new ARPackage()); }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    public interface IReferrable : IBaseElement { ValueDescriptor<string> ShortName { get; } string AUTOSARPathName { get; } }
    public interface IIdentifiable : IReferrable
    {
        ValueDescriptor<string> Category { get; }
        ValueDescriptor<string> SdDescription { get; }
        AggregationDescriptor<IAdminData> AdminData { get; }
    }
    public interface IPackageableElement : IIdentifiable { }
    public interface IARPackage : IIdentifiable { PackageableElements Elements { get; } ListDescriptor<IARPackage> ArPackages { get; } }

    public class Identifiable : BaseElement, IIdentifiable
    {
        public Identifiable(string name = null) => ShortName.Value = name;
        public ValueDescriptor<string> ShortName => V<string>();
        public ValueDescriptor<string> Category => V<string>();
        public ValueDescriptor<string> SdDescription => V<string>();
        public AggregationDescriptor<IAdminData> AdminData => A<IAdminData>(() => new AsamHdo.AdminData.AdminData());
        public string AUTOSARPathName
        {
            get
            {
                var owner = Owner;
                while (owner != null && !(owner is IReferrable)) owner = owner.Owner;
                return (owner as IReferrable)?.AUTOSARPathName + "/" + ShortName.Value;
            }
        }
        public override string ToString() => AUTOSARPathName;
    }

    public class PackageableElements : ListDescriptor<IPackageableElement>
    {
        public PackageableElements(BaseElement owner) : base(owner) { }
        public ISwcImplementation AddNewSwcImplementation() { var implementation = new SwcImplementation(); Add(implementation); return implementation; }
    }

    public class ARPackage : Identifiable, IARPackage
    {
        PackageableElements elements;
        public ARPackage(string name = null) : base(name) { }
        public PackageableElements Elements => elements ??= new PackageableElements(this);
        public ListDescriptor<IARPackage> ArPackages => L<IARPackage>(() => new ARPackage());
    }

    public interface IAutosarEngineeringObject : IBaseElement
    {
        ValueDescriptor<string> Category { get; }
        ValueDescriptor<string> ShortLabel { get; }
        ValueDescriptor<string> Domain { get; }
        List<string> EngineeringObjectFileUris { get; }
    }
    public class AutosarEngineeringObject : BaseElement, IAutosarEngineeringObject
    {
        public ValueDescriptor<string> Category => V<string>();
        public ValueDescriptor<string> ShortLabel => V<string>();
        public ValueDescriptor<string> Domain => V<string>();
        public List<string> EngineeringObjectFileUris { get; } = new List<string>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.AdminData
{
    public interface IAdminData : IBaseElement { ListDescriptor<ISdg> Sdgs { get; } }
    public class AdminData : BaseElement, IAdminData { public ListDescriptor<ISdg> Sdgs => L<ISdg>(() => new Sdg()); }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.SpecialData
{
    public interface ISdg : IBaseElement { ValueDescriptor<string> Gid { get; } AggregationDescriptor<ISdgContents> SdgContents { get; } }
    public interface ISdgContents : IBaseElement { ListDescriptor<ISd> Sd { get; } }
    public interface ISd : IBaseElement { ValueDescriptor<string> Gid { get; } ValueDescriptor<string> Value { get; } }
    public class Sdg : BaseElement, ISdg
    {
        public ValueDescriptor<string> Gid => V<string>();
        public AggregationDescriptor<ISdgContents> SdgContents => A<ISdgContents>(() => new SdgContents());
    }
    public class SdgContents : BaseElement, ISdgContents { public ListDescriptor<ISd> Sd => L<ISd>(() => new Sd()); }
    public class Sd : BaseElement, ISd { public ValueDescriptor<string> Gid => V<string>(); public ValueDescriptor<string> Value => V<string>(); }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes
{
    public interface ISwBaseType : IPackageableElement { ValueDescriptor<string> BaseTypeEncoding { get; } ValueDescriptor<uint?> BaseTypeSize { get; } }
    public class SwBaseType : Identifiable, ISwBaseType
    {
        public SwBaseType(string name = null) : base(name) { }
        public ValueDescriptor<string> BaseTypeEncoding => V<string>();
        public ValueDescriptor<uint?> BaseTypeSize => V<uint?>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    public enum MemorySectionTypeEnum { CALIBRATION_VARIABLES, CODE, CONST, VAR }
    public enum SwCalibrationAccessEnum { notAccessible, readOnly, readWrite }
    public enum SwImplPolicyEnum { standard, @const, @fixed, measurementPoint, queued }
    public interface ISwAddrMethod : IPackageableElement
    {
        ValueDescriptor<MemorySectionTypeEnum> SectionType { get; }
        ValueDescriptor<string> SectionInitializationPolicy { get; }
    }
    public class SwAddrMethod : Identifiable, ISwAddrMethod
    {
        public SwAddrMethod(string name = null) : base(name) { }
        public ValueDescriptor<MemorySectionTypeEnum> SectionType => V<MemorySectionTypeEnum>();
        public ValueDescriptor<string> SectionInitializationPolicy => V<string>();
    }
    public interface ISwAxisGrouped : IBaseElement
    {
        AggregationDescriptor<SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes.IAutosarParameterRef> ArParameter { get; }
        ValueDescriptor<IMcDataInstance> McDataInstanceRef { get; }
    }
    public interface ISwDataDefProps : IBaseElement { ISwDataDefPropsConditional GetConditional(); }
    public interface ISwDataDefPropsConditional : IBaseElement { AggregationDescriptor<ISwCalprmAxisSet> SwCalprmAxisSet { get; } }
    public interface ISwCalprmAxisSet : IBaseElement { ListDescriptor<ISwCalprmAxis> SwCalprmAxis { get; } }
    public interface ISwCalprmAxis : IBaseElement { AggregationDescriptor<ISwAxisGrouped> SwAxisGrouped { get; } }
}
