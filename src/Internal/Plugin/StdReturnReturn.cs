namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    /// <summary>
    /// Class representing the standard return value.
    /// </summary>
    internal class StdReturnReturn
    {
        /// <summary>
        /// This always returns the fixed name "status", whatever the instance.
        /// </summary>
        public string Name
        {
            get { return "status"; }
        }
    }
}
