using DataTransfer.DTO;

namespace Domain.ControleAgricola
{
    /// <summary> Machine operator and the job (função) they do. </summary>
    public class OperadorBO : BasicBO
    {
        public string Nome { get; set; }
        public string Funcao { get; set; }
        public bool IsAtivo { get; set; }
        public int? IdFazenda { get; set; }
        public int? IdFuncionario { get; set; }
        /// <summary> The operator's code in the fuel-management (Nuntec) system. </summary>
        public int? CodigoNuntec { get; set; }

        public void Atualiza(OperadorDTO dto)
        {
            Nome = dto.Nome;
            Funcao = dto.Funcao;
            IsAtivo = dto.IsAtivo;
            IdFazenda = dto.IdFazenda;
            IdFuncionario = dto.IdFuncionario;
            CodigoNuntec = dto.CodigoNuntec;
        }
    }
}
