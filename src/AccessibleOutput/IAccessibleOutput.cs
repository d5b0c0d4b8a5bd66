/*
 * Contract for speech outputs: probe availability, speak with optional interruption, stop.
 */
namespace AccessibleOutput
{
    public interface IAccessibleOutput
    {
        
        bool IsAvailable();
        void Speak(string text);
        void Speak(string text, bool interrupt);
        void StopSpeaking();
    }
}
