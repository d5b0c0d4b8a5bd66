/*
 * Speaks through a COM object created from a fixed class ID and forwards the interrupt flag as the
 * API's flush argument.
 */
using System;
using System.Runtime.InteropServices;

namespace AccessibleOutput
{
    public class JawsOutput : IAccessibleOutput
    {
        private FSAPILib.IJawsApi api;
        public JawsOutput()
        {
            // Construction depends on that COM class being registered and creatable, because
            // Activator.CreateInstance throws otherwise.
            api = (FSAPILib.IJawsApi)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CCE5B1E5-B2ED-45D5-B09F-8EC54B75ABF4")));
        }

        public bool IsAvailable()
        {
            // Availability is probed by speaking an empty string without flushing, and using the
            // returned flag.
            return api.SayString(string.Empty, false);
        }

        public void Speak(string text)
        {
            Speak(text, false);
        }

        public void Speak(string text, bool interrupt)
        {
            // The bool that SayString returns is ignored here; only IsAvailable uses it.
            api.SayString(text, interrupt);
        }

        public void StopSpeaking()
        {
            api.StopSpeech();
        }
    }
}
