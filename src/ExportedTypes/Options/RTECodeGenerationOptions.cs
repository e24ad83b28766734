namespace torneTec.SystemDesk.Components.RteGenerationController.ExportedTypes.Options
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;

    /// <summary>
    /// The code generation options of the Rte module: the generation parameters of its
    /// RteGeneration container, keyed by parameter name.
    /// </summary>
    public class RTECodeGenerationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RTECodeGenerationOptions"/> class.
        /// </summary>
        /// <param name="rteModuleConfiguration">The rte module configuration.</param>
        /// <param name="rteConfigWrapper">The rte configuration wrapper over that module configuration.</param>
        public RTECodeGenerationOptions(IEcucModuleConfigurationValues rteModuleConfiguration, IRte rteConfigWrapper)
        {
            IRteGeneration generation = rteConfigWrapper?.RteGeneration;
            if (generation == null)
            {
                return;
            }

            foreach (var property in typeof(IRteGeneration).GetProperties())
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                {
                    object value = property.GetValue(generation);
                    if (value != null)
                    {
                        RteOptionDictionary[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the options handed to the code generator.
        /// </summary>
        public Dictionary<string, string> RteOptionDictionary { get; } = new Dictionary<string, string>();
    }
}
