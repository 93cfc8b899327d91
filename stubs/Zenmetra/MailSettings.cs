// Stand-in for the maker's global settings types (ZENMETRA.Common.Types.Settings.Globals): mail settings.
using System;

namespace ZENMETRA.Common.Types.Settings.Globals
{
    public enum EMailClientType { Smtp, Exchange }

    public enum ExchangeVersionType { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013 }

    [Serializable]
    public class MailSettings
    {
        public string From { get; set; }
        public string ServerAddress { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseSsl { get; set; }
        public EMailClientType EMailClientType { get; set; }
        public ExchangeVersionType ExchangeVersion { get; set; }
        public bool OpenRelay { get; set; }

        public override string ToString() => string.Format("{0} - {1}:{2}", From, ServerAddress, PortNumber);
    }
}
