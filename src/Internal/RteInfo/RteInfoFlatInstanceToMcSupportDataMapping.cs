/*
 * Pairs a flat instance descriptor with its measurement and calibration data instance. Both are
 * given once to the constructor and exposed only through get-only properties, so a pairing cannot
 * be changed after it is created.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;

    internal class RteInfoFlatInstanceToMcSupportDataMapping
    {
        internal RteInfoFlatInstanceToMcSupportDataMapping(IFlatInstanceDescriptor flatInstanceDecriptor, IMcDataInstance mcSupportData)
        {
            this.flatInstanceDecriptor = flatInstanceDecriptor;
            this.mcSupportData = mcSupportData;
        }

        internal IFlatInstanceDescriptor flatInstanceDecriptor { get; }

        internal IMcDataInstance mcSupportData { get; }
    }
}
