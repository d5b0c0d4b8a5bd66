using AccessibleOutput;

namespace ScientificCalculator
{
    /// <summary>
    /// Speaks the calculator's text through AccessibleOutput's AutoOutput: NVDA when it runs,
    /// else the SAPI voice.
    /// </summary>
    public static class Tolk
    {
        private static IAccessibleOutput output;

        public static void Load()
        {
            output = new AutoOutput();
        }

        public static void Output(string text)
        {
            output.Speak(text);
        }
    }
}
