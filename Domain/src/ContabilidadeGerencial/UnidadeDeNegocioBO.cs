using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    /// <summary> Business unit; units form a tree through IdUnidadeMae. </summary>
    public class UnidadeDeNegocioBO : BasicBO
    {
        public string Nome { get; set; }
        public int? IdUnidadeMae { get; set; }

        public void Atualiza(UnidadeDeNegocioDTO dto)
        {
            Nome = dto.Nome;
            IdUnidadeMae = dto.IdUnidadeMae;
        }
    }
}
