namespace torneTec.SystemDesk.Components.RteGenerationController
{
    using torneTec.SystemDesk.Components.RteGenerationController.Internal;

    /// <summary>
    /// The component the host creates. It owns the part, which offers its services via the
    /// <see cref="IRteGenerationController"/> facet.
    /// </summary>
    public class RteGenerationControllerComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RteGenerationControllerComponent"/> class and creates its part.
        /// </summary>
        public RteGenerationControllerComponent()
        {
            ControllerPart = new RteGenerationControllerPart();
        }

        /// <summary>
        /// Gets the part of the component created last.
        /// </summary>
        public static RteGenerationControllerPart ControllerPart { get; private set; }

        /// <summary>
        /// Gets the facet of the component's part.
        /// </summary>
        public IRteGenerationController RteGenerationController => ControllerPart;
    }
}
