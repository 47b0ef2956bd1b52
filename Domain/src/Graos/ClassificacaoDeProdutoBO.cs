/*
 * Holds a product classification's table, date, type and optional weighing and farm ids, refreshed
 * from a DTO through Atualiza.
 */
using DataTransfer.DTO;

namespace Domain.Graos
{
    /// <summary> Classification of the product of a weighing (grain grading). </summary>
    public class ClassificacaoDeProdutoBO : BasicBO
    {
        public int? IdPesagem { get; set; }
        public int IdTabela { get; set; }
        public System.DateTime Data { get; set; }
        public string Tipo { get; set; }
        public int? IdFazenda { get; set; }

        /// <summary>
        /// Copies every field, so null ids in the DTO clear the stored ones.
        /// </summary>
        public void Atualiza(ClassificacaoDeProdutoDTO dto)
        {
            IdPesagem = dto.IdPesagem;
            IdTabela = dto.IdTabela;
            Data = dto.Data;
            Tipo = dto.Tipo;
            IdFazenda = dto.IdFazenda;
        }
    }
}
