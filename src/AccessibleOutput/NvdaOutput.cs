using System;
using System.Runtime.InteropServices;

namespace AccessibleOutput
{
    public class NvdaOutput : IAccessibleOutput
    {
        [DllImport("nvdaControllerClient.dll")]
        private static extern int nvdaController_testIfRunning();

        [DllImport("nvdaControllerClient.dll", CharSet = CharSet.Unicode)]
        private static extern int nvdaController_speakText(string text);

        [DllImport("nvdaControllerClient.dll")]
        private static extern int nvdaController_cancelSpeech();

        /// <summary>
        /// The controller client answers 0 while NVDA runs; a missing or unloadable DLL counts as
        /// unavailable, so AutoOutput falls through to the next output.
        /// </summary>
        public bool IsAvailable()
        {
            try
            {
                return nvdaController_testIfRunning() == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Speak(string text)
        {
            Speak(text, false);
        }

        public void Speak(string text, bool interrupt)
        {
            if (interrupt)
            {
                StopSpeaking();
            }
            nvdaController_speakText(text);
        }

        public void StopSpeaking()
        {
            nvdaController_cancelSpeech();
        }
    }
}
