using System;
using DataTransfer.DTO;

namespace Domain.Estoques
{
    /// <summary> Lot of a stock item, identified by its number. </summary>
    public class LoteDeEstoqueBO : BasicBO
    {
        public int IdItemDeEstoque { get; set; }
        public string Numero { get; set; }
        public string Descricao => "LOTE " + Numero;
        public DateTime? DataDeValidade { get; set; }

        public void Atualiza(LoteDeEstoqueDTO dto)
        {
            IdItemDeEstoque = dto.IdItemDeEstoque;
            Numero = dto.Numero;
            DataDeValidade = dto.DataDeValidade;
        }
    }
}
