// Stand-in support: the outbox folder (setting OutboxPath) where the push-service and SMS-gateway stand-ins
// leave what they would have sent, one line per message.
using System;
using System.Configuration;
using System.IO;

namespace PrivoRo.Stubs
{
    internal static class Outbox
    {
        private static readonly object _Lock = new object();

        public static void Append(string FileName, string Line)
        {
            string _Folder = Directory.CreateDirectory(ConfigurationManager.AppSettings["OutboxPath"]).FullName;
            lock (_Lock)
            {
                File.AppendAllText(Path.Combine(_Folder, FileName), Line.ReplaceLineEndings(" ") + Environment.NewLine);
            }
        }
    }
}
