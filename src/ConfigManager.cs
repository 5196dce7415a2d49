using System.Web.Configuration;

namespace FT.TradingBL
{
    public static class ConfigManager
    {
        //Key of the TripleDES-encrypted requests, from appSettings in Web.config
        public static string WAVE_API_KEY
        {
            get { return WebConfigurationManager.AppSettings["WAVE_API_KEY"]; }
        }
    }
}
