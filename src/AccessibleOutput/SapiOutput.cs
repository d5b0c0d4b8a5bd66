/*
 * Speaks through a System.Speech SpeechSynthesizer that queues text asynchronously; interruption
 * cancels everything queued before the new text is added.
 */
using System.Speech.Synthesis;

namespace AccessibleOutput
{
    public class SapiOutput : IAccessibleOutput
    {
        private SpeechSynthesizer synth;
        public SapiOutput()
        {
            synth = new SpeechSynthesizer();
        }

        public bool IsAvailable()
        {
            // Reported available without any check, which makes it the fallback in AutoOutput's
            // list.
            return true;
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
            synth.SpeakAsync(text);
        }

        public void StopSpeaking()
        {
            synth.SpeakAsyncCancelAll();
        }
    }
}
