/*
 * Country record with an id, a timestamp, a name and two codes, plus helpers that copy it field by
 * field.
 */
using System;
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PaisDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public string Nome { get; set; }

        public string CodigoISO { get; set; }

        public string CodigoRFB { get; set; }

        /// <summary>
        /// Copies all five properties from origem onto destino; TimeStamp is an array, so both
        /// objects end up holding the same byte[] instance.
        /// </summary>
        public static void Copia(PaisDTO origem, PaisDTO destino)
        {
            destino.CodigoISO = origem.CodigoISO;
            destino.CodigoRFB = origem.CodigoRFB;
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
            destino.TimeStamp = origem.TimeStamp;
        }

        /// <summary>
        /// Clone built on Copia, so it carries exactly the members Copia assigns.
        /// </summary>
        public PaisDTO Clona()
        {
            var copia = new PaisDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
