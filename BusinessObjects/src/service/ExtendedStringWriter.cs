/*
 * Makes a StringWriter report a caller-chosen encoding instead of its default UTF-16, so writers
 * that read the Encoding property use the chosen one.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace BusinessObjects.service
{
    public sealed class ExtendedStringWriter : StringWriter
    {
        private readonly Encoding stringWriterEncoding;

        public ExtendedStringWriter(Encoding desiredEncoding)
        {
            this.stringWriterEncoding = desiredEncoding;
        }

        public override Encoding Encoding
        {
            get { return this.stringWriterEncoding; }
        }
    }
}
