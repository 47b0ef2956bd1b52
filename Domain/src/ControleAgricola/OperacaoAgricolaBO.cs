using DataTransfer.DTO;

namespace Domain.ControleAgricola
{
    /// <summary> Agricultural operation (planting, spraying, harvest, ...). </summary>
    public class OperacaoAgricolaBO : BasicBO
    {
        public string Nome { get; set; }
        /// <summary> The operation's code in the fuel-management (Nuntec) system; null when it is not linked. </summary>
        public int? CodigoNuntec { get; set; }

        public void Atualiza(OperacaoAgricolaDTO dto)
        {
            Nome = dto.Nome;
        }
    }
}
