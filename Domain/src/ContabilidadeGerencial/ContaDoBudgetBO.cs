using System;
using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    /// <summary> Account of the budget chart; accounts form a tree through IdContaMae. </summary>
    public class ContaDoBudgetBO : BasicBO
    {
        public string Nome { get; set; }
        public int? IdContaMae { get; set; }
        public int Grau { get; set; }
        public int Ordem { get; set; }
        public string Natureza { get; set; }

        public void Atualiza(ContaDoBudgetDTO dto)
        {
            Nome = dto.Nome;
            IdContaMae = dto.IdContaMae;
            Grau = dto.Grau;
            Ordem = dto.Ordem;
            Natureza = dto.Natureza;
        }
    }
}
