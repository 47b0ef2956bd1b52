using System;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.selectable
{
    /// <summary>
    /// Makes one SelectableItem per record. A record gives its Id and its caption (the first of
    /// AnoFormatado, Nome, Descricao, Caption, Codigo it has), and is kept as Objeto. Plain strings
    /// are numbered 1, 2, ... in the order this factory sees them, so every list should use a new
    /// factory.
    /// </summary>
    public class SelectableItemFactory
    {
        private static readonly string[] camposDeCaption = { "AnoFormatado", "Nome", "Descricao", "Caption", "Codigo" };
        private int ultimoId;

        public SelectableItem Cria(string nome)
        {
            return new SelectableItem { Id = ++ultimoId, Caption = nome, Objeto = nome };
        }

        /// <summary>
        /// A weighing reads as its ticket, date, plate and net weight, marked as an exit or an
        /// entry of the scale.
        /// </summary>
        public SelectableItem Cria(SumariosDePesagensDTO.Pesagem pesagem, bool isSaida)
        {
            return new SelectableItem
            {
                Id = pesagem.IdPesagem,
                Caption = string.Format("{0} {1}{2} - {3:dd/MM/yyyy HH:mm} - {4} - {5:N0} kg", isSaida ? "SAÍDA" : "ENTRADA", pesagem.PrefixoDaBalanca, pesagem.NumeroDoTicket, pesagem.DataEHoraDaEmissaoDoTicket, pesagem.PrimeiraPlaca, pesagem.PesoBruto - pesagem.Tara),
                Objeto = pesagem
            };
        }

        public SelectableItem Cria(object registro)
        {
            var tipo = registro.GetType();
            var id = tipo.GetProperty("Id")?.GetValue(registro, null);
            var caption = camposDeCaption.Select(c => tipo.GetProperty(c)).FirstOrDefault(p => p != null)?.GetValue(registro, null);
            return new SelectableItem
            {
                Id = id == null ? 0 : Convert.ToInt32(id),
                Caption = caption == null ? registro.ToString() : caption.ToString(),
                Objeto = registro
            };
        }
    }
}
