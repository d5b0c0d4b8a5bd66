/*
 * Displays a reference list of the calculator's keyboard shortcuts and closes when the cancel
 * button or Escape is pressed. The constructor builds a fixed list of MyHotKey pairs and binds it
 * to the list view, where each row pairs the key text shown to the user with the label of the
 * function it stands for.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace ScientificCalculator
{
    /// <summary>
    /// Interaction logic for HotKeysWindow.xaml
    /// </summary>
    public partial class HotKeysWindow : Window
    {
        public HotKeysWindow()
        {
            InitializeComponent();

            // These strings are display text only, so editing an entry changes only what the list
            // shows. Each shifted variant directly follows its unshifted key, and the last entry
            // carries a Hebrew label.
            List<MyHotKey> myList = new List<MyHotKey>
            {
                new MyHotKey { ShortcutKey = "S", Description = "sin" },
                new MyHotKey { ShortcutKey = "Shift + S", Description = "sin⁻¹" },
                new MyHotKey { ShortcutKey = "C", Description = "cos" },
                new MyHotKey { ShortcutKey = "Shift + C", Description = "cos⁻¹" },
                new MyHotKey { ShortcutKey = "T", Description = "tan" },
                new MyHotKey { ShortcutKey = "Shift + T", Description = "tan⁻¹" },
                new MyHotKey { ShortcutKey = "E", Description = "e" },
                new MyHotKey { ShortcutKey = "Shift + E", Description = "eˣ" },
                new MyHotKey { ShortcutKey = "N", Description = "ln" },
                new MyHotKey { ShortcutKey = "Shift + N", Description = "nCr" },
                new MyHotKey { ShortcutKey = "Q", Description = "√" },
                new MyHotKey { ShortcutKey = "Shift + Q", Description = "ʸ√x" },
                new MyHotKey { ShortcutKey = "L", Description = "log₁₀" },
                new MyHotKey { ShortcutKey = "Shift + L", Description = "(logₓ(y" },
                new MyHotKey { ShortcutKey = "P", Description = "π" },
                new MyHotKey { ShortcutKey = "X", Description = "x²" },
                new MyHotKey { ShortcutKey = "A", Description = "x³√" },
                new MyHotKey { ShortcutKey = "G", Description = "10ˣ" },
                new MyHotKey { ShortcutKey = "OemComma", Description = "MC" },
                new MyHotKey { ShortcutKey = "Shift + OemComma", Description = "-M" },
                new MyHotKey { ShortcutKey = "OemPeriod", Description = "MR" },
                new MyHotKey { ShortcutKey = "Shift + OemPeriod", Description = "+M" },
                new MyHotKey { ShortcutKey = "F8", Description = "הצג ביטוי" }
            };

            // This assignment comes after InitializeComponent so that lvHotKeys already exists.
            // Without item templates, the list view renders each row through MyHotKey.ToString.
            lvHotKeys.ItemsSource = myList;
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so Escape is caught here before any focused
        /// control inside can handle it. Other keys pass through untouched.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        Close();
                        break;
                }
            }
            catch (Exception)
            {

            }
        }
    }
    /// <summary>
    /// Holds the data for one row of the shortcut list. For example, ToString gives "sin = S" for
    /// the first entry.
    /// </summary>
    public class MyHotKey
    {
        public string ShortcutKey { get; set; }
        public string Description { get; set; }
        public override string ToString()
        {
            return Description + " = " + ShortcutKey;
        }
    }
}
