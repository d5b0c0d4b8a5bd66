/*
 * Routes speech to the first listed output that reports itself available, probing again on every
 * call, so the chosen output can change between calls. SapiOutput reports available
 * unconditionally, so it serves as the fallback.
 */
using System.Linq;

namespace AccessibleOutput
{
    public class AutoOutput : IAccessibleOutput
    {
        // the order defines which screen reader is checked first
        private static readonly IAccessibleOutput[] outputs = { new NvdaOutput(), new SapiOutput() };
        public AutoOutput() { }

        public bool IsAvailable()
        {
            return outputs.Any(x => x.IsAvailable());
        }

        public void Speak(string text)
        {
            Speak(text, false);
        }

        public void Speak(string text, bool interrupt)
        {
            IAccessibleOutput output = GetFirstAvailableOutput();
            if (interrupt)
            {
                output.StopSpeaking();
            }
            output.Speak(text);
        }

        public void StopSpeaking()
        {
            IAccessibleOutput output = GetFirstAvailableOutput();
            output.StopSpeaking();
        }

        private IAccessibleOutput GetFirstAvailableOutput()
        {
            return outputs.FirstOrDefault(x => x.IsAvailable());
        }
    }
}
