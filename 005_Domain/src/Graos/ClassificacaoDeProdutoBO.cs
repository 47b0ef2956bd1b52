using DataTransfer.DTO;

namespace Domain.Graos
{
    /// <summary> Classification of the product of a weighing (grain grading). </summary>
    public class ClassificacaoDeProdutoBO : BasicBO
    {
        public int? IdPesagem { get; set; }

        public void Atualiza(ClassificacaoDeProdutoDTO dto)
        {
            IdPesagem = dto.IdPesagem;
        }
    }
}
