/*
 * Carries one stock lot of an item and builds a display text from its number and expiry date.
 * Copia copies every settable property from one instance to another, and Clona makes a fresh
 * instance through Copia, so both follow one copy rule.
 */
using System;
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class LoteDeEstoqueDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdItemDeEstoque { get; set; }

        public string NomeDoItemDeEstoque { get; set; }

        public string Numero { get; set; }

        private DateTime? dataDeValidade;
        public DateTime? DataDeValidade
        {
            get
            {
                return this.dataDeValidade;
            }
            set
            {
                this.dataDeValidade = value.ToUtc();
            }
        }

        public string Descricao
        {
            get
            {
                // With no DataDeValidade the text is just Numero. Otherwise Numero "L7" gives "L7
                // - Validade " followed by the day, month and two-digit year.
                return DataDeValidade == null ? this.Numero : $"{this.Numero} - Validade {DataDeValidade:dd/MM/yy}";
            }
        }



        public static void Copia(LoteDeEstoqueDTO origem, LoteDeEstoqueDTO destino)
        {
            destino.DataDeValidade = origem.DataDeValidade;
            destino.Id = origem.Id;
            destino.IdItemDeEstoque = origem.IdItemDeEstoque;
            destino.NomeDoItemDeEstoque = origem.NomeDoItemDeEstoque;
            destino.Numero = origem.Numero;
            // ToArray gives destino its own array, so changing one timestamp leaves the other
            // intact. A null timestamp stays null.
            destino.TimeStamp = origem.TimeStamp?.ToArray();
        }

        public LoteDeEstoqueDTO Clona()
        {
            var copia = new LoteDeEstoqueDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
