using System;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    public static class ErrorLog
    {
        //Guards the log file against two requests writing at once
        private static readonly object logLock = new object();
        //Appends a line (time, page, step, text) to the day's log file under Logs
        public static void WriteLog(string page, string step, string text)
        {
            string logDir = Path.Combine(HttpRuntime.AppDomainAppPath, "Logs");
            DateTime now = DateTime.Now;
            string line = now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + page + "\t" + step + "\t" + text + Environment.NewLine;
            lock (logLock)
            {
                Directory.CreateDirectory(logDir);
                File.AppendAllText(Path.Combine(logDir, "Log_" + now.ToString("yyyyMMdd") + ".txt"), line);
            }
        }
    }
}
