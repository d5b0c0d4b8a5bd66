/*
 * Gates entry to the calculator behind a product code. The constructor makes sure the
 * application-data folder and the key file exist, then asks Authentication whether the stored key
 * is valid; if it is, the constructor opens MainWindow and closes this window, and otherwise it
 * shows the code the user must report. The button checks the typed code against the same file with
 * the same argument 1 and opens MainWindow on success.
 */
using BrileDex;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace ScientificCalculator
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Every call joins dir and fileName as dir + "\\" + fileName, which places the key file
        /// under the roaming application-data folder.
        /// </summary>
        private string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Eldarex Mobile" + "\\" + "Calculator";
        private string fileName = "key.txt";

        public LoginWindow()
        {
            InitializeComponent();

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            if (!File.Exists(dir + "\\" + fileName))
            {
                // File.Create returns an open stream, and disposing it at once leaves an empty
                // file that is not held open when it is read later.
                File.Create(dir + "\\" + fileName).Dispose();
            }

            try
            {
                if (Authentication.IsAuthenticated(1, dir + "\\" + fileName))
                {
                    // MainWindow is shown before this window closes, so under WPF's default
                    // shutdown mode the application still has an open window and keeps running.
                    MainWindow w = new MainWindow();
                    w.Show();
                    this.Close();
                }

                else
                {
                    textBlock.Text = "יש ליצור קשר עם חברת מגדלור ולמסור את הקוד " + Authentication.Question(1) + ". לאחר מכן, יש להזין את קוד המוצר שיתקבל מהחברה ולבחור באפשרות התחברות  ";

                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string code = textBox.Text;

            if (Authentication.IsAnswerOK(code, 1, dir + "\\" + fileName))
            {
                MainWindow w = new MainWindow();
                w.Show();
                this.Close();
            }

            else
            {
                MessageBox.Show("קוד המוצר אינו תקין. אנא פנה לחברת מגדלור לקבלת קוד מוצר, או נסה שנית", "שגיאה");
            }
        }

        /// <summary>
        /// Only Left, Right and Tab get through. Every other key is marked handled, so the text
        /// cannot be changed from the keyboard while the caret and focus can still move.
        /// </summary>
        private void textBlock_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left ||
           e.Key == Key.Right ||
           e.Key == Key.Tab)
                return;

            e.Handled = true;
        }
    }
}
