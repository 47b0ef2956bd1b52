using DataTransfer.DTO;

namespace Domain.Vendas
{
    /// <summary> Nature of operation of an invoice: whether it is posted and whether it needs a sales contract. </summary>
    public class NaturezaDeOperacaoBO : BasicBO
    {
        public string Descricao { get; set; }
        public bool IsContabilizavel { get; set; }
        public bool IsContratoDeVendaObrigatorio { get; set; }

        public void Atualiza(NaturezaDeOperacaoDTO dto)
        {
            Descricao = dto.Descricao;
            IsContabilizavel = dto.IsContabilizavel;
            IsContratoDeVendaObrigatorio = dto.IsContratoDeVendaObrigatorio;
        }
    }
}
