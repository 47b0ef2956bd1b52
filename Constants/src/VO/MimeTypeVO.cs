/*
 * Maps a file extension to the content type sent for it: one fixed instance per extension is
 * gathered in a private list, and Consulta searches that list for an exact match on Extensao.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    /// <summary>
    /// The content type (Tipo) sent for a file, by its extension without the dot, in lower case.
    /// </summary>
    public class MimeTypeVO
    {
        public static MimeTypeVO pdf = new MimeTypeVO("pdf", "application/pdf");
        public static MimeTypeVO rtf = new MimeTypeVO("rtf", "application/rtf");
        public static MimeTypeVO txt = new MimeTypeVO("txt", "text/plain");
        public static MimeTypeVO xml = new MimeTypeVO("xml", "application/xml");
        public static MimeTypeVO csv = new MimeTypeVO("csv", "text/csv");
        public static MimeTypeVO jpg = new MimeTypeVO("jpg", "image/jpeg");
        public static MimeTypeVO jpeg = new MimeTypeVO("jpeg", "image/jpeg");
        public static MimeTypeVO png = new MimeTypeVO("png", "image/png");
        public static MimeTypeVO gif = new MimeTypeVO("gif", "image/gif");
        public static MimeTypeVO zip = new MimeTypeVO("zip", "application/zip");
        public static MimeTypeVO doc = new MimeTypeVO("doc", "application/msword");
        public static MimeTypeVO docx = new MimeTypeVO("docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
        public static MimeTypeVO xls = new MimeTypeVO("xls", "application/vnd.ms-excel");
        public static MimeTypeVO xlsx = new MimeTypeVO("xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");

        /// <summary>
        /// Static initializers run in the order written, so this list must stay below the fields it
        /// names, or it would hold nulls. A new type is found by Consulta only once it is added
        /// here.
        /// </summary>
        private static readonly List<MimeTypeVO> tipos = new List<MimeTypeVO> { pdf, rtf, txt, xml, csv, jpg, jpeg, png, gif, zip, doc, docx, xls, xlsx };

        public string Extensao { get; }
        public string Tipo { get; }

        public MimeTypeVO(string extensao, string tipo)
        {
            Extensao = extensao;
            Tipo = tipo;
        }

        /// <summary>
        /// The type of the extension, or null when it is not listed.
        /// </summary>
        public static MimeTypeVO Consulta(string extensao)
        {
            // The match is ordinal and case-sensitive. "pdf" gives application/pdf, but "PDF" or
            // ".pdf" give null. Both jpg and jpeg give image/jpeg.
            return tipos.FirstOrDefault(t => t.Extensao == extensao);
        }
    }
}
