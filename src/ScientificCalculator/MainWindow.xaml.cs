/*
 * Implements a WPF calculator window: key presses and button clicks build an infix expression as
 * text in textDisplay, and EqualHandle tokenizes, converts and evaluates that text. NumberHandle
 * and OperationHandle append text, mapping button captions to internal tokens, and each change of
 * the display is passed to Tolk.Output. EqualHandle splits the text by greedy match against
 * _operations into _textList. InfixPolandToReversePoland turns that list into postfix on the
 * shared _stack2, and the postfix is then reversed through _stack3 and reduced with MyMath and
 * Math calls. The error text written by ExceptionHandle works as a state that the evaluation and
 * memory handlers check, and _IsShowExpression makes the next input clear a shown
 * "expression=result" line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrileDex;

namespace ScientificCalculator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Tokens of the last expression that EqualHandle split up. They are cleared at the start
        /// of each evaluation and kept afterwards so ShowExpressionHandle can rebuild the left side
        /// of "expression=result".
        /// </summary>
        private List<string> _textList = new List<string>();
        /// <summary>
        /// Passed to every MyMath trigonometric call. It starts in radian mode and DegBtn_Click
        /// flips it.
        /// </summary>
        private bool _isRadian = true;
        /// <summary>
        /// Tracks which captions the sin, cos and tan buttons show. OperationBtn_Click sends a
        /// button's caption, so this choice decides whether "sin(" or "arcs(" gets typed.
        /// </summary>
        private bool _inverseMode = false;
        /// <summary>
        /// True while the display shows "expression=result". NumberHandle and OperationHandle then
        /// clear the display before appending, and ShowExpressionHandle refuses to append a second
        /// time.
        /// </summary>
        private bool _IsShowExpression = false;
        /// <summary>
        /// Color names matched against menu item headers. MnuBackground_Click refuses a background
        /// equal to _foregroundColor, and MnuForground_Click refuses a text color equal to
        /// _backgroundColor.
        /// </summary>
        private string _foregroundColor = "כתום";
        private string _backgroundColor = "שחור";
        /// <summary>
        /// Memory register for M+, M−, MR and MC. It starts at 0 and lives only as long as this
        /// window instance.
        /// </summary>
        private double _memoryStore = 0;
        /// <summary>
        /// The three stacks are fields shared between InfixPolandToReversePoland and EqualHandle,
        /// not locals; EqualHandle clears _stack2 and _stack3 before each evaluation, since a failed
        /// one leaves tokens behind.
        /// </summary>
        private Stack<string> _stack1 = new Stack<string>(); // for operator only
        private Stack<string> _stack2 = new Stack<string>(); // holds the reverse order for calculation
        private Stack<string> _stack3 = new Stack<string>(); // for evaluate operation.
        /// <summary>
        /// Token vocabulary filled by the constructor. EqualHandle grows a string one character at
        /// a time and cuts a token as soon as that string equals an entry here.
        /// </summary>
        private List<string> _operations = new List<string>();
        /// <summary>
        /// Text color name that Btn_Text_Color sets and Btn_Background_Color checks. It is kept
        /// apart from _foregroundColor, which the Mnu handlers use.
        /// </summary>
        private string _textColor = "שחור";
        private string _speakString = "כתום";


        /// <summary>
        /// Fills the tokenizer vocabulary, focuses the display and loads Tolk before any handler
        /// can call Tolk.Output.
        /// </summary>
        public MainWindow()
        {

            InitializeComponent();
            // The entries are digits, operators, constants and function names exactly as
            // OperationHandle writes them, without their "(". The tokenizer stops at the first
            // match, so no entry may have a shorter entry as its prefix. For example, adding "l"
            // would split "ln" into "l" and "n", and the leftover "n" would then be rejected.
            _operations.Add("0");
            _operations.Add("1");
            _operations.Add("2");
            _operations.Add("3");
            _operations.Add("4");
            _operations.Add("5");
            _operations.Add("6");
            _operations.Add("7");
            _operations.Add("8");
            _operations.Add("9");
            _operations.Add("-");
            _operations.Add("+");
            _operations.Add("*");
            _operations.Add("/");
            _operations.Add("%");
            _operations.Add(".");
            _operations.Add("(");
            _operations.Add(")");
            _operations.Add("π");
            _operations.Add("e");
            _operations.Add("!");
            _operations.Add("√");
            _operations.Add("³√");
            _operations.Add("sqtx");
            _operations.Add("sin");
            _operations.Add("cos");
            _operations.Add("tan");
            _operations.Add("arcs");
            _operations.Add("arcc");
            _operations.Add("arct");
            // These names are matched character by character, so the subscript characters must be
            // the same ones OperationHandle emits.
            _operations.Add("log₁₀");
            _operations.Add("logₓy");
            _operations.Add("ln");
            _operations.Add("C");
            _operations.Add("^");
            textDisplay.Focus();
            Tolk.Load();

        }

        /// <summary>
        /// Maps keys to the same handlers the buttons use. Each handled key sets e.Handled, so the
        /// keystroke does not also reach the focused display, which therefore changes only through
        /// these handlers. Any exception raised here is swallowed.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While a menu's submenu is open, keys are left for menu navigation instead of
                // typing into the calculator.
                if (SettingsBtn.IsSubmenuOpen || mnuTools.IsSubmenuOpen || mnuHelp.IsSubmenuOpen)
                {
                    return;
                }

                // Shift selects the symbol printed above a digit or punctuation key, as on a US
                // layout. For example, Shift+9 gives "(", Shift+8 gives "×" and Shift+6 gives
                // "xʸ".
                var shiftKey = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift); //writing of shift key combination
                switch (e.Key)
                {
                    case Key.F8:
                        ShowExpressionHandle();
                        e.Handled = true;
                        break;
                    case Key.NumPad0:
                        NumberHandle("0");
                        e.Handled = true;
                        break;
                    case Key.NumPad1:
                        NumberHandle("1");
                        e.Handled = true;
                        break;
                    // D2, D3, D4 and D7 share the numpad cases, so Shift with these digits still
                    // types the digit.
                    case Key.D2:
                    case Key.NumPad2:
                        NumberHandle("2");
                        e.Handled = true;
                        break;
                    case Key.D3:
                    case Key.NumPad3:
                        NumberHandle("3");
                        e.Handled = true;
                        break;
                    case Key.D4:
                    case Key.NumPad4:
                        NumberHandle("4");
                        e.Handled = true;
                        break;
                    case Key.NumPad5:
                        NumberHandle("5");
                        e.Handled = true;
                        break;
                    case Key.NumPad6:
                        NumberHandle("6");
                        e.Handled = true;
                        break;
                    case Key.D7:
                    case Key.NumPad7:
                        NumberHandle("7");
                        e.Handled = true;
                        break;
                    case Key.NumPad8:
                        NumberHandle("8");
                        e.Handled = true;
                        break;
                    case Key.NumPad9:
                        NumberHandle("9");
                        e.Handled = true;
                        break;
                    // Operator keys pass the same captions the on-screen buttons carry ("＋", "×",
                    // "÷"), and OperationHandle maps these to "+", "*" and "/".
                    case Key.Add:
                        OperationHandle("＋");
                        e.Handled = true;
                        break;
                    // With Shift held nothing is typed, but the key is still marked handled.
                    case Key.OemMinus:
                        if (!shiftKey) OperationHandle("-");
                        e.Handled = true;
                        break;
                    case Key.Subtract:
                        OperationHandle("-");
                        e.Handled = true;
                        break;
                    case Key.Multiply:
                        OperationHandle("×");
                        e.Handled = true;
                        break;
                    case Key.Divide:
                        OperationHandle("÷");
                        e.Handled = true;
                        break;
                    // Oem2 is the slash key, which types division.
                    case Key.Oem2:
                        OperationHandle("÷");
                        e.Handled = true;
                        break;
                    case Key.Decimal:
                        OperationHandle(".");
                        e.Handled = true;
                        break;
                    case Key.Return:
                        EqualHandle();
                        e.Handled = true;
                        break;
                    // Unshifted, this is the "=" key and evaluates the expression. Shifted, it
                    // types "+".
                    case Key.OemPlus:
                        if (shiftKey) OperationHandle("＋"); else EqualHandle();
                        e.Handled = true;
                        break;
                    case Key.Escape:
                        ClearHandle();
                        e.Handled = true;
                        break;
                    case Key.D0:
                        if (shiftKey) OperationHandle(")"); else NumberHandle("0");
                        e.Handled = true;
                        break;
                    case Key.D1:
                        if (shiftKey) OperationHandle("!"); else NumberHandle("1");
                        e.Handled = true;
                        break;
                    case Key.D5:
                        if (shiftKey) OperationHandle("%"); else NumberHandle("5");
                        e.Handled = true;
                        break;
                    case Key.D6:
                        if (shiftKey) OperationHandle("xʸ"); else NumberHandle("6");
                        e.Handled = true;
                        break;
                    case Key.D8:
                        if (shiftKey) OperationHandle("×"); else NumberHandle("8");
                        e.Handled = true;
                        break;
                    case Key.D9:
                        if (shiftKey) OperationHandle("("); else NumberHandle("9");
                        e.Handled = true;
                        break;
                    // Letter keys type functions, and Shift picks the inverse or a second function
                    // using the captions OperationHandle expects. For example, Shift+S sends
                    // "sin⁻¹", which becomes "arcs(".
                    case Key.S:
                        OperationHandle(shiftKey ? "sin⁻¹" : "sin");
                        e.Handled = true;
                        break;
                    case Key.C:
                        OperationHandle(shiftKey ? "cos⁻¹" : "cos");
                        e.Handled = true;
                        break;
                    case Key.T:
                        OperationHandle(shiftKey ? "tan⁻¹" : "tan");
                        e.Handled = true;
                        break;
                    // Unshifted, this appends the constant "e". With Shift it sends "eˣ", which
                    // appends "e^(".
                    case Key.E:
                        OperationHandle(shiftKey ? "eˣ" : "e");
                        e.Handled = true;
                        break;
                    // Shift+N sends "nCr", which is written as the single token "C".
                    case Key.N:
                        OperationHandle(shiftKey ? "nCr" : "ln");
                        e.Handled = true;
                        break;
                    case Key.Q:
                        OperationHandle(shiftKey ? "ʸ√x" : "√");
                        e.Handled = true;
                        break;
                    case Key.P:
                        OperationHandle("π");
                        e.Handled = true;
                        break;
                    case Key.L:
                        OperationHandle(shiftKey ? "logₓ(y)" : "log₁₀");
                        e.Handled = true;
                        break;
                    // "x²" appends "^2" directly, so it squares whatever precedes it.
                    case Key.X:
                        OperationHandle("x²");
                        e.Handled = true;
                        break;
                    case Key.A:
                        OperationHandle("³√x");
                        e.Handled = true;
                        break;
                    case Key.G:
                        OperationHandle("10ˣ");
                        e.Handled = true;
                        break;
                    // Comma and period drive memory: comma clears, Shift+comma subtracts, period
                    // recalls and Shift+period adds. A decimal point can therefore only come from
                    // the numpad Decimal key.
                    case Key.OemComma:
                        if (shiftKey) MminusHandle(); else McHandle();
                        e.Handled = true;
                        break;
                    case Key.OemPeriod:
                        if (shiftKey) MplusHandle(); else MrHandle();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        #region Btn_Click

        /// <summary>
        /// The button's caption is appended as is, so it has to be text the tokenizer in
        /// EqualHandle knows.
        /// </summary>
        private void NumberBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string number = (sender as Button).Content.ToString();
                NumberHandle(number);
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// The caption is the key for OperationHandle's switch. An unknown caption reaches that
        /// switch's default branch and leaves the error text on the display.
        /// </summary>
        private void OperationBtn_Click(object sender, RoutedEventArgs e)
        {
            OperationHandle((sender as Button).Content.ToString());
        }

        private void EqualBtn_Click(object sender, object e)
        {
            try
            {
                EqualHandle();
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        private void AcBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClearHandle();
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Swaps the button captions only. The inverse functions get selected because
        /// OperationBtn_Click later sends the new caption. Nothing changes while the error text is
        /// shown.
        /// </summary>
        private void ShiftBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (textDisplay.Text == "שגיאה") return;
                if (_inverseMode)
                {
                    btnSin.Content = "sin";
                    btnCos.Content = "cos";
                    btnTan.Content = "tan";
                }
                else
                {
                    btnSin.Content = "sin⁻¹";
                    btnCos.Content = "cos⁻¹";
                    btnTan.Content = "tan⁻¹";
                }
                _inverseMode = !_inverseMode;

            }
            catch (Exception)
            {
                ExceptionHandle();
            }

        }

        /// <summary>
        /// The caption names the mode the next click switches to, so in radian mode it reads "Deg".
        /// The change affects only trig calls in later evaluations, and the new mode is passed to
        /// Tolk.Output.
        /// </summary>
        private void DegBtn_Click(object sender, RoutedEventArgs e)
        {
            if (textDisplay.Text == "שגיאה") return;
            try
            {

                if (!_isRadian)
                {
                    btnRadToDeg.Content = "Deg";
                    _isRadian = true;
                    Tolk.Output("מצב רדיאנים");

                }
                else
                {
                    btnRadToDeg.Content = "Rad";
                    _isRadian = false;
                    Tolk.Output("מצב מעלות");
                }
            }
            catch
            {
                textDisplay.Text = "שגיאה";
                Tolk.Output("שגיאה");
            }
        }

        private void MplusBtn_Click(object sender, RoutedEventArgs e)
        {
            MplusHandle();
        }

        private void MminisBtn_Click(object sender, RoutedEventArgs e)
        {
            MminusHandle();
        }

        private void MrBtn_Click(object sender, RoutedEventArgs e)
        {
            MrHandle();
        }

        private void McBtn_Click(object sender, RoutedEventArgs e)
        {
            McHandle();
        }

        /// <summary>
        /// Builds the about text with the version number of the executing assembly.
        /// </summary>
        private void BtnAbout_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("מחשבון מדעי לעיוורים ובעלי לקויות ראיה - חברת פילוסופט" +
                "\n" +
                "\nמספר גרסה: " + Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                "אודות");
        }

        private void MnuShowExpression_Click(object sender, RoutedEventArgs e)
        {
            ShowExpressionHandle();
        }

        /// <summary>
        /// Opens HotKeysWindow with Show rather than ShowDialog, so the calculator stays usable. A
        /// failure to open it is swallowed.
        /// </summary>
        private void BtnHotKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Window hotKey = new HotKeysWindow();
                hotKey.Show();
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Background choice from a menu item whose header is the color name. A header equal to the
        /// current text color is refused and its check mark removed. Otherwise the name is stored
        /// and mapped to a brush; a name outside the six cases is stored without changing the
        /// background. Every background item is then unchecked and the clicked one checked again,
        /// so the six items act as a single choice.
        /// </summary>
        private void MnuBackground_Click(object sender, RoutedEventArgs e)
        {
            MenuItem btn = (MenuItem)sender;
            string bground = btn.Header.ToString();
            if (bground == _foregroundColor)
            {
                MessageBox.Show("אנא בחר צבעי רקע וטקסט שונים", "שגיאה", MessageBoxButton.OK, MessageBoxImage.Error);
                btn.IsChecked = false;
            }
            else
            {
                _backgroundColor = bground;
                switch (bground)
                {
                    case "לבן":
                        Background = Brushes.White;
                        break;
                    case "שחור":
                        Background = Brushes.Black;
                        break;
                    case "צהוב":
                        Background = Brushes.Yellow;
                        break;
                    case "אדום":
                        Background = Brushes.Red;
                        break;
                    case "כתום":
                        Background = Brushes.Orange;
                        break;
                    case "כחול":
                        Background = Brushes.DarkBlue;
                        break;
                    default:
                        break;
                }
                redBackground.IsChecked = whiteBackground.IsChecked = blueBackground.IsChecked = orangeBackground.IsChecked = blackBackground.IsChecked = yellowBackground.IsChecked = false;
                btn.IsChecked = true;
            }
        }

        /// <summary>
        /// Same pattern as MnuBackground_Click, applied to text. It checks against _backgroundColor
        /// and passes the brush to ForegroundHandle.
        /// </summary>
        private void MnuForground_Click(object sender, RoutedEventArgs e)
        {
            MenuItem btn = (MenuItem)sender;
            string fground = btn.Header.ToString();
            if (fground == _backgroundColor)
            {
                MessageBox.Show("אנא בחר צבעי רקע וטקסט שונים", "שגיאה", MessageBoxButton.OK, MessageBoxImage.Error);
                btn.IsChecked = false;
            }
            else
            {
                _foregroundColor = fground;
                switch (_foregroundColor)
                {
                    case "לבן":
                        ForegroundHandle(Brushes.White);
                        break;
                    case "שחור":
                        ForegroundHandle(Brushes.Black);
                        break;
                    case "צהוב":
                        ForegroundHandle(Brushes.Yellow);
                        break;
                    case "אדום":
                        ForegroundHandle(Brushes.Red);
                        break;
                    case "כתום":
                        ForegroundHandle(Brushes.Orange);
                        break;
                    case "כחול":
                        ForegroundHandle(Brushes.DarkBlue);
                        break;
                    default:
                        break;
                }
                redText.IsChecked = whiteText.IsChecked = blueText.IsChecked = orangeText.IsChecked = blackText.IsChecked = yellowText.IsChecked = false;
                btn.IsChecked = true;
            }
        }


        #endregion


        #region Handle

        /// <summary>
        /// Appends a digit and sends the whole display text to Tolk.Output, not just the new digit.
        /// If the display still shows an "expression=result" line, it is cleared first, so a new
        /// number starts a new expression. The show-expression menu item stays disabled until the
        /// next evaluation.
        /// </summary>
        private void NumberHandle(string number)
        {
            try
            {
                if (_IsShowExpression)
                {
                    ClearHandle();
                    _IsShowExpression = false;
                }
                textDisplay.Text += number;
                Tolk.Output(textDisplay.Text);

                MnuShowExpression.IsEnabled = false;
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Translates a caption or key name into the text written to the display, which must be
        /// built from tokens in _operations. Function captions gain "(" so the user types the
        /// argument and closes it: "sin" writes "sin(" and "ʸ√x" writes "sqtx(". Anything unknown
        /// throws and ends in ExceptionHandle.
        /// </summary>
        private void OperationHandle(string operation)
        {
            try
            {
                switch (operation)
                {
                    // These tokens are written unchanged.
                    case "-":
                    case "%":
                    case ".":
                    case "(":
                    case ")":
                    case "π":
                    case "e":
                    case "!":
                        break;

                    case "＋":
                        operation = "+";
                        break;
                    case "×":
                        operation = "*";
                        break;
                    case "÷":
                        operation = "/";
                        break;
                    // "±" appends a minus sign rather than negating the current number.
                    // EqualHandle treats a "-" that has only one operand as 0 minus that operand.
                    case "±":
                        operation = "-";
                        break;
                    case "√":
                        operation = "√(";
                        break;
                    case "³√x":
                        operation = "³√(";
                        break;
                    case "ʸ√x":
                        operation = "sqtx(";
                        break;
                    case "sin":
                        operation = "sin(";
                        break;
                    case "cos":
                        operation = "cos(";
                        break;
                    case "tan":
                        operation = "tan(";
                        break;
                    case "sin⁻¹":
                        operation = "arcs(";
                        break;
                    case "cos⁻¹":
                        operation = "arcc(";
                        break;
                    case "tan⁻¹":
                        operation = "arct(";
                        break;
                    // Written without "(", so "x²" squares the preceding operand: "3^2" evaluates
                    // to 9.
                    case "x²":
                        operation = "^2";
                        break;
                    case "eˣ":
                        operation = "e^(";
                        break;
                    case "10ˣ":
                        operation = "10^(";
                        break;
                    case "xʸ":
                        operation = "^(";
                        break;
                    // Unlike the other functions, "log₁₀" is written without "(", so it applies to
                    // the digits typed after it, as in "log₁₀100".
                    case "log₁₀":
                        operation = "log₁₀";
                        break;
                    case "logₓ(y)":
                        operation = "logₓy(";
                        break;
                    case "ln":
                        operation = "ln(";
                        break;
                    case "x!":
                        operation = "!";
                        break;
                    // Writes "1/" ahead of the next operand, so typing 4 afterwards gives "1/4",
                    // evaluated as MyDivide("1", "4").
                    case "1/x":
                        operation = "1/";
                        break;
                    case "nCr":
                        operation = "C";
                        break;
                    default:
                        throw new Exception("No such operation!");
                }
                if (_IsShowExpression)
                {
                    ClearHandle();
                    _IsShowExpression = false;
                }

                textDisplay.Text += operation;
                Tolk.Output(textDisplay.Text);

                MnuShowExpression.IsEnabled = false;
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Evaluates the display in three stages: tokenize into _textList, convert to postfix, then
        /// reduce the postfix with an operand stack. On success the result replaces the display;
        /// any exception ends in ExceptionHandle.
        /// </summary>
        private void EqualHandle()
        {
            // An error display is not evaluated; it has to be cleared first.
            if (textDisplay.Text == "שגיאה") return;
            try
            {
                // _textList is rebuilt here, so ShowExpressionHandle shows the tokens of the most
                // recent evaluation. The stacks are emptied of anything a failed run left behind.
                _textList.Clear();
                _stack2.Clear();
                _stack3.Clear();
                string tmp = textDisplay.Text;
                string temp = string.Empty;
                // Greedy tokenizing: characters accumulate in temp until temp equals an entry of
                // _operations, then temp becomes a token. "sin(30)" yields "sin", "(", "3", "0",
                // ")", so numbers arrive as single-digit tokens that InfixPolandToReversePoland
                // joins again.
                for (int i = 0; i < tmp.Length; i++)
                {
                    temp += tmp[i].ToString();
                    if (_operations.Contains(temp))
                    {
                        InsertIntoList(temp);
                        temp = string.Empty;
                    }
                }
                // Leftover characters matched no token, such as a trailing partial name like "lo",
                // so the expression is rejected.
                if (temp != string.Empty)
                {
                    throw new Exception("Not a valid math operation");
                }

                // The returned stack is _stack2 itself, with the last postfix item on top.
                Stack<string> stackPostfix = InfixPolandToReversePoland(_textList);

                // Draining reverses the postfix into _stack3 with its first item on top. Because
                // stackPostfix is _stack2, this also empties _stack2 for use as the operand stack
                // below.
                while (stackPostfix.Count > 0)
                {
                    string result = stackPostfix.Pop();
                    _stack3.Push(result);
                }

                _stack2.Clear();

                // Postfix reduction: numbers are pushed onto _stack2, and each operator pops its
                // operands and pushes its result as a string. For binary operators a is popped
                // first and is the right operand, b the left one, which matters for "-", "/", "%",
                // "^" and the root and log cases.
                while (_stack3.Count > 0)
                {
                    string tmpString = _stack3.Pop();
                    if (IsNumber(tmpString))
                        _stack2.Push(tmpString);
                    else
                    {
                        string a = "";
                        string b = "";
                        switch (tmpString)
                        {
                            // Inverse and direct trig functions take one operand plus _isRadian,
                            // and MyMath uses that flag to decide how the angle is read or
                            // returned.
                            case "arcs":
                                _stack2.Push(MyMath.MyArcSin(_stack2.Pop(), _isRadian));

                                break;
                            case "arcc":
                                _stack2.Push(MyMath.MyArcCos(_stack2.Pop(), _isRadian));

                                break;
                            case "arct":
                                _stack2.Push(MyMath.MyArcTan(_stack2.Pop(), _isRadian));

                                break;
                            case "sin":

                                _stack2.Push(MyMath.MySin(_stack2.Pop(), _isRadian));
                                break;
                            case "cos":
                                _stack2.Push(MyMath.MyCos(_stack2.Pop(), _isRadian));

                                break;
                            case "tan":

                                _stack2.Push(MyMath.MyTan(_stack2.Pop(), _isRadian));

                                break;
                            // Postfix puts "!" after its operand: "5!" becomes 5 ! and applies
                            // MyMath.MyFactorial to "5".
                            case "!":
                                _stack2.Push(MyMath.MyFactorial(_stack2.Pop()));
                                break;
                            case "√":

                                _stack2.Push(MyMath.MySqrt(_stack2.Pop()));
                                break;
                            case "ln":

                                _stack2.Push(MyMath.MyLan(_stack2.Pop()));
                                break;
                            // Math.Log with base 10: "log₁₀100" becomes 100 log₁₀ and yields 2.
                            case "log₁₀":

                                a = _stack2.Pop();
                                _stack2.Push((Math.Log(Convert.ToDouble(a), 10)).ToString());

                                break;
                            // Math.Pow(b, a) with b as the base: "2^(10)" becomes 2 10 ^ and
                            // yields 1024.
                            case "^":

                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push((Math.Pow(Convert.ToDouble(b), Convert.ToDouble(a))).ToString());
                                break;
                            case "+":

                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push(MyMath.MyAdd(a, b));
                                break;
                            // A "-" with only one operand left is unary: "-5" becomes 5 - and is
                            // computed as 0 minus 5. If that lone operand is not a number, nothing
                            // is pushed back.
                            case "-":

                                a = _stack2.Pop();
                                if (_stack2.Count > 0)
                                {
                                    b = _stack2.Pop();
                                    _stack2.Push(MyMath.MySubtract(b, a));
                                }
                                else
                                {

                                    if (IsNumber(a))
                                    {
                                        _stack2.Push(MyMath.MySubtract("0", a));
                                    }
                                }
                                break;
                            case "*":

                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push(MyMath.MyMultiple(a, b));
                                break;
                            case "/":

                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push(MyMath.MyDivide(b, a));
                                break;
                            case "%":

                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push(MyMath.MyMod(b, a));
                                break;
                            // nCr: "5C2" becomes 5 2 C, so MyNCR receives n as "5" and r as "2".
                            case "C":
                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                _stack2.Push(MyMath.MyNCR(b, a));
                                break;
                            // Cube root computed as Math.Pow with one third, so "³√(8)" yields
                            // about 2. A negative radicand shows the error text and returns at
                            // once, so no result replaces the display and the show-expression menu
                            // item stays disabled.
                            case "³√":
                                a = _stack2.Pop();
                                var tmpa = Convert.ToDouble(a);
                                if (tmpa < 0)
                                {
                                    textDisplay.Text = "שגיאה";
                                    Tolk.Output("שגיאה");
                                    return;
                                }
                                _stack2.Push((Math.Pow(tmpa, 0.3333333333333333)).ToString());
                                break;
                            // y-th root of x. Typed as "27sqtx(3)", it becomes 27 3 sqtx, so the
                            // radicand b is 27, a is 3, and the result is 27 to the power 1/3,
                            // which is 3.
                            case "sqtx":
                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                var radicand = Convert.ToDouble(b);
                                var exponent = 1 / Convert.ToDouble(a);
                                _stack2.Push(Math.Pow(radicand, exponent).ToString());
                                break;
                            // The base comes from the left operand: "2logₓy(8)" becomes 2 8 logₓy,
                            // and ln 8 / ln 2 gives 3.
                            case "logₓy":
                                a = _stack2.Pop();
                                b = _stack2.Pop();
                                var logarithm = Math.Log(Convert.ToDouble(a)) / Math.Log(Convert.ToDouble(b));
                                _stack2.Push(logarithm.ToString());
                                break;
                            // Other tokens, such as a "(" left by an unmatched parenthesis, are
                            // skipped. Only when such a token is the last postfix item is the
                            // error text written, and it is overwritten at the end if an operand
                            // remains.
                            default:
                                if (_stack3.Count == 0)
                                {
                                    textDisplay.Text = "שגיאה";
                                    Tolk.Output(textDisplay.Text);
                                }
                                break;
                        }
                    }
                }
                // The remaining operand on top is the result. An empty _stack2 throws here, and
                // ExceptionHandle then shows the error text.
                string x = _stack2.Pop();
                textDisplay.Text = x;
                // Advances the caret by the length of the result so it sits after the result text.
                textDisplay.SelectionStart += x.Length;
                Tolk.Output(textDisplay.Text);

                // A finished result enables "show expression"; any later digit or operation
                // disables it again.
                MnuShowExpression.IsEnabled = true;
                _IsShowExpression = false;
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Adds the displayed number to memory. An empty display produces the error text. Text that
        /// Double.Parse cannot read, such as an unfinished "2+3", throws and ends in
        /// ExceptionHandle.
        /// </summary>
        private void MplusHandle()
        {
            try
            {
                if (textDisplay.Text == "שגיאה") return;

                if (textDisplay.Text.Length == 0)
                {
                    textDisplay.Text = "שגיאה";
                    Tolk.Output("שגיאה");
                    return;
                }
                _memoryStore += Double.Parse(textDisplay.Text);

            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Subtracts the displayed number from memory, with the same checks as MplusHandle.
        /// </summary>
        private void MminusHandle()
        {
            try
            {
                if (textDisplay.Text == "שגיאה") return;

                if (textDisplay.Text.Length == 0)
                {
                    textDisplay.Text = "שגיאה";
                    Tolk.Output("שגיאה");
                    return;
                }
                _memoryStore -= Double.Parse(textDisplay.Text);

            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Recall replaces the whole display with the stored value rather than appending it.
        /// </summary>
        private void MrHandle()
        {
            try
            {
                if (textDisplay.Text == "שגיאה") return;
                textDisplay.Text = _memoryStore.ToString();
                Tolk.Output(textDisplay.Text);

            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Resets memory to 0. It is ignored while the error text is shown.
        /// </summary>
        private void McHandle()
        {
            try
            {
                if (textDisplay.Text == "שגיאה") return;
                _memoryStore = 0;
            }
            catch (Exception)
            {
                ExceptionHandle();
            }
        }

        /// <summary>
        /// Emptying the display ends the error state that EqualHandle and the memory handlers check
        /// for.
        /// </summary>
        private void ClearHandle()
        {
            textDisplay.Text = string.Empty;
            Tolk.Output(textDisplay.Text);
        }

        /// <summary>
        /// Writes the error text. This exact string is what the guards in the other handlers
        /// compare against.
        /// </summary>
        private void ExceptionHandle()
        {
            textDisplay.Text = "שגיאה";
            Tolk.Output(textDisplay.Text);
        }

        /// <summary>
        /// Colors the three top menus and every Button or TextBox that is a direct child of
        /// MainGrid. The exact GetType comparison leaves out derived control types, and controls
        /// nested inside other panels are not reached.
        /// </summary>
        private void ForegroundHandle(Brush brush)
        {
            SettingsBtn.Foreground = brush;
            mnuTools.Foreground = brush;
            mnuHelp.Foreground = brush;
            foreach (UIElement item in MainGrid.Children)
            {
                if (item.GetType() == typeof(Button))
                {
                    Button button = (Button)item;
                    button.Foreground = brush;
                }
                else if (item.GetType() == typeof(TextBox))
                {
                    TextBox textBox = (TextBox)item;
                    textBox.Foreground = brush;
                }
            }
        }

        /// <summary>
        /// Builds "expression=result" from the tokens of the last evaluation and the current
        /// display. The next digit or operation clears this line before appending. Before any
        /// evaluation _textList is empty, so only "=" and the display are shown. F8 reaches this
        /// method even when the menu item is disabled.
        /// </summary>
        private void ShowExpressionHandle()
        {
            try
            {
                // Returning here keeps a second request from appending another "=".
                if (_IsShowExpression)
                    return;
                var expression = string.Join("", _textList);
                var result = textDisplay.Text;
                var text = expression + "=" + result;
                textDisplay.Text = text;
                Tolk.Output(textDisplay.Text);

                _IsShowExpression = true;
            }
            catch (Exception)
            {

                ExceptionHandle();
            }
        }

        private void InsertIntoList(string data)
        {
            _textList.Add(data);
        }

        private bool IsNumber(string str)
        {
            try
            {
                Convert.ToDouble(str);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool IsSign(string tmp)
        {
            return ((tmp == "^") | (tmp == "!") | (tmp == "sin") | (tmp == "sqtx") | (tmp == "cos")
                | (tmp == "tan") | (tmp == "ln") | (tmp == "√") | (tmp == "log₁₀") | (tmp == "+") | (tmp == "-")
                | (tmp == "×") | (tmp == "C") | (tmp == "³√") | (tmp == "%") | (tmp == "÷") | (tmp == "-")
                | (tmp == "logₓy") | (tmp == "arcs") | (tmp == "arcc") | (tmp == "arct"));
        }

        /// <summary>
        /// Shunting-yard style conversion: _stack1 holds pending operators above a "#" marker,
        /// while operands and popped operators go to _stack2, whose top ends up as the last postfix
        /// item. Functions, "^", "!", "C" and "(" are pushed without popping anything. They leave
        /// _stack1 only when a ")", a "+" or "-", a "*", "/" or "%", or the end of the list pops
        /// them. Digit tokens are joined into one number here, and π and e become numeric strings.
        /// </summary>
        private Stack<string> InfixPolandToReversePoland(List<string> list)
        {
            // Every pop loop below stops at this marker.
            _stack1.Push("#");
            string ch;
            string tmp;

            for (int i = 0; i < list.Count; i++)
            {
                ch = "";
                tmp = list[i];

                if ((tmp == "(") | (tmp == "^") | (tmp == "!") | (tmp == "sin") |(tmp == "³√")
                | (tmp == "logₓy") 
                    |
                    (tmp == "cos") | (tmp == "tan")
                    | (tmp == "ln") | (tmp == "sqtx") | (tmp == "√") | (tmp == "log₁₀")
                    | (tmp == "arcs") | (tmp == "arcc") | (tmp == "arct") | (tmp=="C"))
                    _stack1.Push(tmp);

                else if (tmp == ")")
                {
                    // Moves operators to the output down to the matching "(", which is then
                    // dropped. In "sin(30)" the ")" pops nothing, drops "(" and leaves "sin" on
                    // _stack1, so it follows 30 in the output.
                    while ((ch = _stack1.Peek()) != "(")
                    {
                        ch = _stack1.Pop();
                        _stack2.Push(ch);
                    }
                    if ((ch = _stack1.Peek()) == "(")
                    {
                        _stack1.Pop();
                    }
                }
                else if ((tmp == "+") | (tmp == "-"))
                {
                    while (((ch = _stack1.Peek()) != "(") & ((ch = _stack1.Peek()) != "#"))
                    {
                        ch = _stack1.Pop();
                        _stack2.Push(ch);
                    }
                    if (((ch = _stack1.Peek()) == "#") | ((ch = _stack1.Peek()) == "("))
                    {
                        _stack1.Push(tmp);
                    }
                }
                else if ((tmp == "*") | (tmp == "÷") | (tmp == "%") | (tmp == "/"))
                {
                    ch = _stack1.Peek();
                    while ((ch != "+") & (ch != "-") & (ch != "#") & (ch != "("))
                    {
                        ch = _stack1.Pop();
                        _stack2.Push(ch);
                        ch = _stack1.Peek();
                    }
                    if ((ch == "+") | (ch == "-") | (ch == "#") | (ch == "("))
                    {
                        _stack1.Push(tmp);
                    }
                }
                else if (tmp == "-")
                {
                    _stack1.Push(tmp);
                }
                else if (tmp == "π")
                {
                    ch = tmp;

                    if (_stack1.Peek() == "sin" | _stack1.Peek() == "cos" | _stack1.Peek() == "tan" | _stack1.Peek() == "arcs" | _stack1.Peek() == "arcc" | _stack1.Peek() == "arct")
                    {
                        if (i + 1 < list.Count)
                        {
                            i++;
                            var tmpString = "";
                            ch = list[i];
                            if (ch == "/")
                            {
                                string temp = "";
                                if (i + 1 < list.Count)
                                {
                                    i++;
                                    ch = list[i];
                                    // Records whether the digit run ended on another token, which
                                    // the i-- below hands back to the main loop.
                                    var stoppedOnToken = true;
                                    while (IsNumber(ch))
                                    {
                                        temp += ch;
                                        if (i + 1 < list.Count)
                                        {
                                            i++;
                                            ch = list[i];
                                        }
                                        else
                                        {
                                            stoppedOnToken = false;
                                            break;
                                        }
                                    }
                                    if (stoppedOnToken)
                                    {

                                        i--;
                                        tmpString = (180 / Convert.ToDouble(temp)).ToString();
                                        _stack2.Push(tmpString);
                                    }
                                    else
                                    {
                                        tmpString = (180 / Convert.ToDouble(temp)).ToString();
                                        _stack2.Push(tmpString);
                                    }
                                }
                                else
                                {
                                    // A "/" at the end of the list writes the error text, but the
                                    // conversion carries on.
                                    textDisplay.Text = "שגיאה";
                                    Tolk.Output(textDisplay.Text);
                                }
                            }
                            else
                            {
                                // Without a "/" after it, the peeked token is handed back and π
                                // alone stands for 180.
                                i--;
                                tmpString = (180).ToString();
                                _stack2.Push(tmpString);
                            }
                        }
                        else
                        {
                            // π as the last item next to a trig function also becomes 180.
                            _stack2.Push((180).ToString());
                        }
                    }
                    else
                    {
                        ch = Math.PI.ToString();
                        _stack2.Push(ch);
                    }
                }
                else if (tmp == "e")
                {
                    _stack2.Push(Math.E.ToString());
                }
                else
                {
                    ch += tmp;
                    if (i + 1 < list.Count)
                    {
                        i++;
                        tmp = list[i];
                        bool flag = true;
                        while (IsNumber(tmp))
                        {
                            ch += tmp;
                            if (i + 1 < list.Count)
                            {
                                i++;
                                tmp = list[i];

                            }
                            else
                            {
                                flag = false;
                                break;
                            }
                        }
                        // flag false means the list ended inside the integer part. flag true with
                        // a "." means a fractional part follows.
                        if (flag & (tmp == "."))
                        {
                            ch += tmp;
                            if (i + 1 < list.Count)
                            {
                                i++;
                                tmp = list[i];
                                bool flag1 = true;
                                while (IsNumber(tmp))
                                {
                                    ch += tmp;
                                    if (i + 1 < list.Count)
                                    {
                                        i++;
                                        tmp = list[i];
                                    }
                                    else
                                    {
                                        flag1 = false;
                                        break;
                                    }
                                }
                                // Same hand-back as above when the fractional digits stopped on
                                // another token.
                                if (flag1)
                                {
                                    _stack2.Push(ch);
                                    i--;
                                }
                                else
                                {
                                    _stack2.Push(ch);
                                }
                            }
                            else
                                _stack2.Push(ch);
                        }
                        else if (flag & (tmp != "."))
                        {
                            _stack2.Push(ch);
                            i--;
                        }
                        else if (!flag)
                        {
                            _stack2.Push(ch);
                        }
                    }
                    else
                        _stack2.Push(ch);
                }
            }
            // At the end, all pending operators down to the marker are output.
            ch = _stack1.Peek();
            while (ch != "#")
            {
                ch = _stack1.Pop();
                _stack2.Push(ch);
                ch = _stack1.Peek();
            }
            // Returns the field itself, not a copy, and EqualHandle relies on draining it.
            return _stack2;
        }

        #endregion
        #region DynamicSettings

        /// <summary>
        /// Works like MnuBackground_Click, but checks against _textColor, which Btn_Text_Color
        /// sets.
        /// </summary>
        private void Btn_Background_Color(object sender, RoutedEventArgs e)
        {
            MenuItem btn = (MenuItem)sender;
            string bground = btn.Header.ToString();
            if (bground == _textColor)
            {
                MessageBox.Show("אנא בחר צבעי רקע וטקסט שונים", "שגיאה", MessageBoxButton.OK, MessageBoxImage.Error);
                btn.IsChecked = false;
            }
            else
            {
                _backgroundColor = bground;
                switch (bground)
                {
                    case "לבן":
                        Background = Brushes.White;
                        break;
                    case "שחור":
                        Background = Brushes.Black;
                        break;
                    case "צהוב":
                        Background = Brushes.Yellow;
                        break;
                    case "אדום":
                        Background = Brushes.Red;
                        break;
                    case "כתום":
                        Background = Brushes.Orange;
                        break;
                    case "כחול":
                        Background = Brushes.DarkBlue;
                        break;
                    default:
                        break;
                }
                redBackground.IsChecked = whiteBackground.IsChecked = blueBackground.IsChecked = orangeBackground.IsChecked = blackBackground.IsChecked = yellowBackground.IsChecked = false;
                btn.IsChecked = true;
            }
        }

        /// <summary>
        /// Counterpart of Btn_Background_Color. It checks against _backgroundColor, stores
        /// _textColor and colors the controls through LoopChildrensTextColor, using the same
        /// check-mark handling.
        /// </summary>
        private void Btn_Text_Color(object sender, RoutedEventArgs e)
        {
            MenuItem btn = (MenuItem)sender;
            string tcolor = btn.Header.ToString();
            if (tcolor == _backgroundColor)
            {
                MessageBox.Show("אנא בחר צבעי רקע וטקסט שונים", "שגיאה", MessageBoxButton.OK, MessageBoxImage.Error);
                btn.IsChecked = false;
            }
            else
            {
                _textColor = tcolor;
                switch (_textColor)
                {
                    case "לבן":
                        LoopChildrensTextColor(Brushes.White);
                        break;
                    case "שחור":
                        LoopChildrensTextColor(Brushes.Black);
                        break;
                    case "צהוב":
                        LoopChildrensTextColor(Brushes.Yellow);
                        break;
                    case "אדום":
                        LoopChildrensTextColor(Brushes.Red);
                        break;
                    case "כתום":
                        LoopChildrensTextColor(Brushes.Orange);
                        break;
                    case "כחול":
                        LoopChildrensTextColor(Brushes.DarkBlue);
                        break;
                    default:
                        break;
                }
                redText.IsChecked = whiteText.IsChecked = blueText.IsChecked = orangeText.IsChecked = blackText.IsChecked = yellowText.IsChecked = false;
                btn.IsChecked = true;
            }
        }

        /// <summary>
        /// Works like ForegroundHandle but leaves mnuTools and mnuHelp unchanged.
        /// </summary>
        private void LoopChildrensTextColor(Brush brush)
        {
            SettingsBtn.Foreground = brush;
            foreach (UIElement item in MainGrid.Children)
            {
                if (item.GetType() == typeof(Button))
                {
                    Button button = (Button)item;
                    button.Foreground = brush;
                }
                else if (item.GetType() == typeof(TextBox))
                {
                    TextBox textBox = (TextBox)item;
                    textBox.Foreground = brush;
                }
            }
        }



        #endregion
        #region FunctionsHandal

        /// <summary>
        /// Same as ExceptionHandle, and also empties _speakString.
        /// </summary>
        private void ExceptionHandler()
        {
            textDisplay.Text = "שגיאה";
            Tolk.Output(textDisplay.Text);
            _speakString = "";
        }
        #endregion

        /// <summary>
        /// Runs an update check when the window loads, through EldarexUpdate with the installer
        /// name, the running assembly version, a download folder and a controller name. When
        /// CheckVersionOnRemote returns true, a pending downloaded installer is offered for
        /// installation; with none pending, DownloadLatestVersion is called. When it returns false,
        /// any pending installer is deleted.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string msiInstallerName = "ScientificCalculatorSetup.msi";
                string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                string updateControllerName = "LatestCalculatorVersion";

                string workingDir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // The folder passed on is a fixed "Update" path under the user's Personal folder;
                // it replaces the executable's directory taken on the line above.
                workingDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\My Calrofen Books\Update";


                EldarexUpdate update = new EldarexUpdate(msiInstallerName, currentVersion, workingDir, updateControllerName);

                if (update.CheckVersionOnRemote() == true)
                {
                    if (update.HasAPandingVersion())
                    {
                        // Answering No returns without starting the installer or downloading
                        // anything.
                        if (MessageBox.Show("גרסה חדשה הורדה ומוכנה להתקנה , האם להתחיל בהתקנה ?", "עדכון", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Shutdown comes after starting the installer so the running
                            // executable does not block the upgrade; if it fails to start, the
                            // calculator stays open.
                            if (update.RunDownloadedMSI())
                                Application.Current.Shutdown();
                        }
                        else
                            return;
                    }
                    else
                        update.DownloadLatestVersion();
                }
                else
                {
                    if (update.HasAPandingVersion())
                        update.DeleteDownloadedMSI();
                }
            }
            catch (Exception)
            {
                // Rethrows, so a failure in the update check is not swallowed the way the key
                // handler's exceptions are.
                throw;
            }
        }
    }
}
