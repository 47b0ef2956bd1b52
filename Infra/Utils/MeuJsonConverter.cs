using Newtonsoft.Json.Converters;

namespace Infra.Utils
{
    /// <summary>
    /// Writes dates as yyyy-MM-ddTHH:mm:ss with no offset, so the clock time is read back as it
    /// was written whatever the time zone; null stays null.
    /// </summary>
    public class MeuJsonConverter : IsoDateTimeConverter
    {
        public MeuJsonConverter()
        {
            DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";
        }
    }
}
