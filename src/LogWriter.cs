namespace FT
{
    public static class LogWriter
    {
        //Appends a failure (time, page, method, module, text) to the same log as ErrorLog
        public static void WriteLog(string page, string method, string text, string module)
        {
            FT.GenericBL.ErrorLog.WriteLog(page, method, module + "\t" + text);
        }
    }
}
