/*
 * Checks a remote update endpoint for a newer installer, downloads it into AppPath and launches
 * it. CheckVersionOnRemote must run first, since it fills MSIURL, which DownloadLatestVersion
 * uses. The download goes to setup.tmp and is renamed to AppName only when it completes without
 * error, so HasAPandingVersion and RunDownloadedMSI see only a finished file. DeleteDownloadedMSI
 * clears both names.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace BrileDex
{
    public class EldarexUpdate
    {
        public delegate bool DownloadProgressHandle(int Percent);
        public event DownloadProgressHandle OnDownloadProgress;
        public string AppName { get; set; }
        public string UpdateControlerName { get; set; }
        public string Version { get; set; }
        public string AppPath { get; set; }
        public string UpdateURL = "";
        public string MSIURL = "";
        public EldarexUpdate(string InApplicationName, string InVersion, string InPath, string InUpdateControlerName)
        {
            AppName = InApplicationName;
            Version = InVersion;
            AppPath = InPath;
            UpdateControlerName = InUpdateControlerName;
            // The controller name and current version go into the URL unescaped.
            UpdateURL = "https://updates.example/home/" + UpdateControlerName + "?MyVersion=" + Version;

        }

        /// <summary>
        /// There are three outcomes. True means the server returned a link, which is stored in
        /// MSIURL with quotes removed. False means an empty reply. Null means the request failed.
        /// </summary>
        public bool? CheckVersionOnRemote()
        {
            WebClient client = null;

            try
            {
                client = new WebClient();
                string result = client.DownloadString(UpdateURL);
                if (result == null || result == "") return false;
                MSIURL = result.Replace("\"", "").Trim();
                return true;
            }
            catch
            {
                return null;
            }
            finally
            {
                client?.Dispose();
            }
        }

        public bool HasAPandingVersion()
        {
            try
            {
                if (!Directory.Exists(AppPath)) return false;
                if (File.Exists(AppPath + @"\" + AppName)) return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes both the finished installer and any partial download; failures are ignored.
        /// </summary>
        public void DeleteDownloadedMSI()
        {
            try
            {
                File.Delete(AppPath + @"\" + AppName);
                File.Delete(AppPath + @"\" + "setup.tmp");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns false if the installer can't be started, for example when it is missing.
        /// </summary>
        public bool RunDownloadedMSI()
        {
            try
            {
                Process.Start(AppPath + @"\" + AppName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Any earlier partial setup.tmp is removed before the asynchronous download starts. The
        /// method returns before the file arrives, and the completion handler does the rename. With
        /// MSIURL still empty, building the Uri throws.
        /// </summary>
        public void DownloadLatestVersion()
        {
            using (WebClient wc = new WebClient())
            {
                if (!Directory.Exists(AppPath)) Directory.CreateDirectory(AppPath);

                if (File.Exists(AppPath + @"\" + "setup.tmp")) File.Delete(AppPath + @"\" + "setup.tmp");
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(Wc_DownloadFileCompleted);
                wc.DownloadFileAsync(new Uri(MSIURL), AppPath + @"\" + "setup.tmp");
            }

        }

        /// <summary>
        /// On error the partial file is deleted; otherwise it is renamed to AppName. An exception
        /// here, for example because the target already exists, is swallowed and setup.tmp stays in
        /// place.
        /// </summary>
        private void Wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null) File.Delete(AppPath + @"\" + "setup.tmp");
                else File.Move(AppPath + @"\" + "setup.tmp", AppPath + @"\" + AppName);
            }
            catch (Exception)
            {

            }
        }

        private void Wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null) File.Delete(AppPath + @"\" + "setup.tmp");
                else File.Move(AppPath + @"\" + "setup.tmp", AppPath + @"\" + AppName);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
