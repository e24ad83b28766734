// Stand-in for the host's RTE code generator (not part of the plug-in): the RTE view, the generator's model of the ECU's
// software built from the configuration. Plain data; "SystemDeskEntity" members point back to the AUTOSAR model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Data;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Runnables;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Swc;
using IReferrable = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView
{
    public enum RteBaseTypeEnum { Boolean, Char, Short, Int, Long, Uchar, Ushort, Uint, Ulong, Float, Double, Structure, Union }

    public class RteViewRoot
    {
        public string EcuConfigurationName { get; set; }
        public RteEcu Ecu { get; set; } = new();
        public List<RteBaseType> BaseTypeInfo { get; set; } = new();
        public List<string> VfbTraceFunctions { get; set; } = new();
    }

    public class RteBaseType { }

    // A software component type of the ECU (SystemDeskEntity: the component type) ...
    [XmlInclude(typeof(RteBasicSwc))]
    public class RteSwc
    {
        public string SwcTypeName { get; set; }
        [XmlIgnore] public object SystemDeskEntity { get; set; }
        [XmlIgnore] public object BswSystemDeskEntity { get; set; }
    }

    // ... or a basic software module (BswSystemDeskEntity: the module description).
    public class RteBasicSwc : RteSwc
    {
        public string BswModuleDescriptionShortName { get; set; }
        public string BswResolvedScheduleManagerSubPartName { get; set; }
        [XmlIgnore] public object BswImplementationEntity { get; set; }
        public string VendorId { get; set; }
        public string VendorApiInfix { get; set; }
    }

    public class RteViewEvent
    {
        public RteSwc Swc { get; set; }
        public bool IsBasicSoftwareDescriptionElement { get; set; }
        public object SystemDeskEntity { get; set; }
    }

    public class RteDataReceivedEvent : RteViewEvent { public RteWaitPoint WaitPoint { get; set; } }
    public class RteAsynchronousServerCallReturnsEvent : RteViewEvent { public RteWaitPoint WaitPoint { get; set; } }
    public class RteDataSendCompletedEvent : RteViewEvent { public RteWaitPoint WaitPoint { get; set; } }

    public class RteExclusiveArea { public IReferrable SystemDeskEntity { get; set; } }
    public class RteIrvPort { public IReferrable SystemDeskEntity { get; set; } }

    public class RteSwAddrMethod
    {
        public object SystemDeskEntity { get; set; }
        public string Description { get; set; }
    }

    public class RteDataElementBase
    {
        public string Name { get; set; }
        public RteDataElementBase DataElementParent { get; set; }
        public RteDataType DataType { get; set; }
        public object FlatInstanceDescriptor { get; set; }
        public object ResultingSwDataDefProps { get; set; }
    }

    public class RteCalParameter : RteDataElementBase { }

    // Writes a view as XML (model references are left out).
    public class RteViewSerializer<T>
    {
        public void Serialize(T view, string path)
        {
            using var stream = File.Create(path);
            new XmlSerializer(typeof(T)).Serialize(stream, view);
        }
    }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Swc
{
    public class RteEcu { public List<RteSwc> SoftwareComponents { get; set; } = new(); }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Runnables
{
    public class RteWaitPoint { }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Data
{
    public class RteDataType
    {
        public string Name { get; set; }
        public string ApplicationCompositeElementName { get; set; }
        // Array dimensions, null or empty for a non-array type.
        public uint[] Width { get; set; }
        public RteDataType RefinedDataType { get; set; }
        public object SystemDeskEntity { get; set; }
    }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions
{
    public class RteViewException : Exception { }
    public class RteFeatureNotSupportedException : RteViewException { }
    public class RteViewInternalException : Exception { public RteViewInternalException(string message) : base(message) { } }
}
