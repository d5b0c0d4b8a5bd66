/*
 * Derives an eight-character machine id from the baseboard serial and processor id, and checks an
 * activation token stored in a file against a digit transform of that id. Question wraps the id
 * with a random digit at a day-based position and a day-based trailing letter. GetOriginalId
 * undoes both, and GetVisableId turns the result into the expected token. IsAuthenticated reads
 * the saved token and passes it to IsAnswerOK. That method accepts the token as it is, or asks a
 * remote service to turn it into the expected token, and rewrites the file on success.
 */
using System;

namespace BrileDex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Windows.Forms;

    public class Authentication
    {
        /// <summary>
        /// Lines are joined without separators, so a token saved across several lines is read as
        /// one string. A missing file or any exception, including one from IsAnswerOK, gives false.
        /// </summary>
        public static bool IsAuthenticated(int appId, string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    string AuthenticationToken = "";
                    using (StreamReader sr = File.OpenText(path))
                    {
                        string s = "";
                        while ((s = sr.ReadLine()) != null)
                        {
                            AuthenticationToken += s;
                        }
                    }
                    if (IsAnswerOK(AuthenticationToken, appId, path)) return true;
                    else return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The day of month picks both the insert position and the letter. On day 15 with an
        /// 8-character id, the random digit goes at index 7 and (15 % 26) + 64 = 79 appends 'O'. On
        /// day 26 the letter is '@'. The result is always two characters longer than the serial
        /// number.
        /// </summary>
        public static string Question(int appId)
        {
            //Question for activate

            string srN = GetSerialNumber(appId);

            DateTime today = DateTime.UtcNow.Date;
            string d = today.ToString("dd");
            int num = int.Parse(d);
            int index = num % srN.Length;

            Random r = new Random();

            srN = srN.Insert(index, r.Next(0, 10).ToString());
            num %= 26;
            num += 64;
            char c = Convert.ToChar(num);
            srN += c.ToString();

            return srN;
        }

        /// <summary>
        /// Question is called afresh each time, but GetVisableId strips its random digit and
        /// letter, so on the same UTC day the expected token depends only on the hardware and
        /// appId. The server is asked only when the given answer differs. Either way, success
        /// overwrites the file at path with the expected token, so the next check matches locally.
        /// </summary>
        public static bool IsAnswerOK(string Answer, int appId, string path)
        {
            try
            {
                string VasableId = GetVisableId(Question(appId));

                //procesing chois
                string processedAnswerForServerCompute = "";
                if (Answer != VasableId)
                {
                    processedAnswerForServerCompute = ObtainAnswer(Answer, Question(appId));
                }

                if (Answer == VasableId || VasableId == processedAnswerForServerCompute)
                {
                    using (StreamWriter wr = File.CreateText(path))
                    {
                        if (Answer == VasableId) wr.WriteLine(Answer);
                        else if (processedAnswerForServerCompute == VasableId) wr.WriteLine(processedAnswerForServerCompute);
                    }
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ארעה שגיאה");
                return false;
            }
        }

        /// <summary>
        /// Any network or server error returns an empty string, which never equals a non-empty
        /// expected token.
        /// </summary>
        public static string ObtainAnswer(string Hint, string Qwestion)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string result = client.DownloadString("https://updates.example/home/AnswerCode?Qwestion=" + Uri.EscapeDataString(Qwestion ?? "") + "&Hint=" + Uri.EscapeDataString(Hint ?? ""));
                    return result;
                }
            }
            catch (Exception )
            {
                return "";
            }
        }

        /// <summary>
        /// Each digit is added to the running sum of earlier digits, reduced mod 10 and subtracted
        /// from 10, so every digit becomes 1 to 10 and the output can be longer than the input. For
        /// "37", 3 gives 10-3 = "7". Then 7 plus the running 3 is 10, which is 0 mod 10 and gives
        /// "10", so the result is "710".
        /// </summary>
        public static string GetVisableId(string question)
        {
            string OriginalId = GetOriginalId(question);
            string response = "";
            int dif = 0;

            foreach (char c in OriginalId)
            {
                int num = Convert.ToInt32(Char.GetNumericValue(c));

                response += (Math.Abs(((num + (dif)) % 10) - 10)).ToString();
                dif += num;
            }

            return response;
        }

        /// <summary>
        /// Both hardware ids become strings of decimal character codes, which are joined with their
        /// digit-wise complements into one digit string. Any exception, such as a non-ASCII
        /// character or an empty digit string, is written to the console and leaves the result
        /// empty.
        /// </summary>
        public static string GetSerialNumber(int appId)
        {
            string response = "";
            try
            {
                string ProcessorSerialNumber = "";
                string ProcessorPidNumber = "";


                string id = "";
                string id10 = "";
                string idPid = "";
                string idPid10 = "";



                ProcessorSerialNumber = GetProcessorSerialNumber();
                ProcessorPidNumber = GetProcessorPidNumber();

                id = StringToASCII(ProcessorSerialNumber);
                idPid = StringToASCII(ProcessorPidNumber);

                string result = id + idPid + Complement10(id) + Complement10(idPid);

                int index = 0;
                int move = 0;
                string newId = "";

                // Each pick jumps ahead by the current digit plus a stride that grows by appId,
                // wrapping at the end. With appId 3, the first jump adds the digit only, the
                // second adds digit+3, the third digit+6.
                while (newId.Length < 8)
                {
                    newId += result[index];
                    index += (int)Char.GetNumericValue(result[index]) + move;
                    index = index % result.Length;
                    move += appId;
                }

                response = newId;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return response;
        }

        /// <summary>
        /// Reverses Question. The question is the id plus two characters, so Length - 2 is the id
        /// length, and the day yields the same index that Question inserted at. The trailing letter
        /// is removed first, then the random digit.
        /// </summary>
        private static string GetOriginalId(string id)
        {

            DateTime today = DateTime.UtcNow.Date;
            string d = today.ToString("dd");
            int num = int.Parse(d);
            int index = num % (id.Length - 2);

            string withoutLastChar = id.Remove(id.Length - 1);
            string originalWord = withoutLastChar.Remove(index, 1);
            return originalWord;
        }
        /// <summary>
        /// With several baseboard objects the last one's serial is kept; with none the result is
        /// empty.
        /// </summary>
        private static string GetProcessorSerialNumber()
        {
            string sNum = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");

            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                sNum = wmi_HD["SerialNumber"].ToString();
            }

            return sNum;
        }
        /// <summary>
        /// With several processors the last one's id is kept; with none the result is empty.
        /// </summary>
        private static string GetProcessorPidNumber()
        {
            string pNum = "";

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_processor");
            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                pNum = wmi_HD["ProcessorID"].ToString();
            }


            return pNum;
        }
        /// <summary>
        /// Each character becomes its decimal code, so 'A' becomes "65" and the output holds only
        /// digits. Code 0 or above 128 throws, and GetSerialNumber catches it.
        /// </summary>
        private static string StringToASCII(string str)
        {
            string response = "";

            foreach (char privateChar in str)
            {
                int privChar = (privateChar);
                if (privChar < 1 || privChar > 128)
                {
                    throw new Exception("Charater is not ASCII");
                }
                response += privChar.ToString();
            }

            return response;
        }
        /// <summary>
        /// Each digit d becomes 10 - d, so '3' gives "7" and '0' gives "10". A non-digit parses as
        /// 0 and also gives "10".
        /// </summary>
        private static string Complement10(string input)
        {

            string result = "";
            for (int i = 0; i < input.Length; i++)
            {
                int num;
                int.TryParse(input[i].ToString(), out num);

                result += ((10 - num)).ToString();
            }

            return result;
        }
    }
}
