/*
 * Maps a supplier's value within a class to an equivalent id. Atualiza copies these four fields
 * from an EquivalenciasFornecedorDTO.Item and leaves inherited members such as Id unchanged.
 */
using DataTransfer.DTO;

namespace Domain.Estoques
{
    public class EquivalenciaFornecedorBO : BasicBO
    {
        public int IdFornecedor { get; set; }
        public string Classe { get; set; }
        public string Valor { get; set; }
        public int IdEquivalente { get; set; }

        public void Atualiza(EquivalenciasFornecedorDTO.Item equivalenciaDTO)
        {
            Classe = equivalenciaDTO.Classe;
            IdEquivalente = equivalenciaDTO.IdEquivalente;
            IdFornecedor = equivalenciaDTO.IdFornecedor;
            Valor = equivalenciaDTO.Valor;
        }
    }
}
