/*
 * Tracks the stages of a code generation run, posting an info message for each stage and, while a
 * plugin input is held, pushing a percentage to it. The constructor opens a 0 to 100 progress bar
 * and reports 5. The fixed percentages 10, 30, 45 to 90 and 90 assume the Start methods run in
 * that order. Each Start method marks the stage before it as successful once the next one begins.
 * Finish reports 100, drops the plugin input so later calls only post messages, and returns
 * whether the last stage was reached.
 */
using System;
using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
using torneTec.SystemDesk.Components.RteGenerationController.Messages;
using torneTec.SystemDesk.Components.RteGenerationController.Properties;
using torneTec.SystemDesk.Core.Progress;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    internal class RteGenerationProgress
    {
        /// <summary>
        /// Set true by StartCodeView, that is, only once the stage after the RTE view has begun.
        /// </summary>
        private bool rteViewSuccess = false;

        public bool RteViewSuccess
        {
            get { return rteViewSuccess; }
            set { rteViewSuccess = value; }
        }

        /// <summary>
        /// Set true when either StartTLForModule or StartTL runs.
        /// </summary>
        private bool tlViewSuccess = false;

        public bool TLViewSuccess
        {
            get { return tlViewSuccess; }
            set { tlViewSuccess = value; }
        }

        /// <summary>
        /// Set true by StartDDExtractor; Finish returns this value.
        /// </summary>
        private bool codeGenerationSuccess = false;

        public bool CodeGenerationSuccess
        {
            get { return codeGenerationSuccess; }
            set { codeGenerationSuccess = value; }
        }

        /// <summary>
        /// Finish clears this field, and the null checks in the Start methods keep them posting
        /// messages after that.
        /// </summary>
        private IBswPluginInput pluginSupport;

        public RteGenerationProgress(IBswPluginInput pluginSupport)
        {
            RteGenerationControllerMessages.OutputDirectoryInfoMessage(System.IO.Directory.GetCurrentDirectory()).Submit();

            this.pluginSupport = pluginSupport;

            // The bar spans 0 to 100 in steps of 1, and every number passed to ReportProgress
            // below is on this scale.
            ProgressBarSettings.Create(
                "SystemDesk RTE Code Generator",0,100,1,false,false,null);

            // Unlike in the Start methods, there is no null check here, so the constructor needs a
            // non-null plugin input.
            pluginSupport.ReportProgress(Resources.ProgressBarInvokeRteGenerator, 5);
        }

        public void StartRteView()
        {
            RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.ProgressBarRteView).Submit();
            if (pluginSupport != null)
            {
                pluginSupport.ReportProgress(Resources.ProgressBarRteView, 10);
            }
        }

        public void StartCodeView()
        {
            rteViewSuccess = true;
            RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.ProgressBarCodeView).Submit();
            if (pluginSupport != null)
            {
                pluginSupport.ReportProgress(Resources.ProgressBarCodeView, 30);
            }
        }

        public void StartTLForModule(String module, ushort percent)
        {
            tlViewSuccess = true;
            String message = Resources.ProgressBarCCodeForModule + module + " ...";
            RteGenerationControllerMessages.RteGenerationInfoMessage(message).Submit();
            if (pluginSupport != null)
            {
                // Maps percent 0 to 100 onto 45 to 90 with integer arithmetic; for example, 50
                // gives 45 + 2250/100 = 45 + 22 = 67.
                pluginSupport.ReportProgress(message, 45+(percent*45/100));
            }
        }

        public void StartTL(ushort percent)
        {
            tlViewSuccess = true;
            RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.ProgressBarCCode).Submit();
            if (pluginSupport != null)
            {
                // Unlike in StartTLForModule, percent goes to the bar unscaled.
                pluginSupport.ReportProgress(Resources.ProgressBarCCode, percent);
            }
        }

        public void StartDDExtractor()
        {
            codeGenerationSuccess = true;
            RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.ProgressBarReadBack).Submit();
            if (pluginSupport != null)
            {
                pluginSupport.ReportProgress(Resources.ProgressBarReadBack, 90);
            }
        }

        public bool Finish()
        {
            if (pluginSupport != null)
            {
                pluginSupport.ReportProgress(Resources.ProgressBarReadBack, 100);
                // Clearing it makes a second Finish, or any later Start call, skip progress
                // reporting.
                pluginSupport = null;
            }

            // This is true only if StartDDExtractor ran or the setter was used; the other two
            // flags play no part in the result.
            return codeGenerationSuccess;
        }

    }
}
