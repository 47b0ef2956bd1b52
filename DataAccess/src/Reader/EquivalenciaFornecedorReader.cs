using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads how a supplier's own codes of one class (units, items, ...) map to ours.
    /// </summary>
    public class EquivalenciaFornecedorReader : BasicReader
    {
        /// <summary>
        /// The supplier's equivalences of the class whose value is one of the given values; a null
        /// list gives every value of the class.
        /// </summary>
        public List<EquivalenciaFornecedorDTO> ListaEquivalencias(int idFornecedor, string classe, List<string> valores)
        {
            var equivalencias = Db.GetTable<EquivalenciaFornecedorEntity>().Where(e => e.IdFornecedor == idFornecedor && e.Classe == classe);
            if (valores != null)
                equivalencias = equivalencias.Where(e => valores.Contains(e.Valor));
            return equivalencias.OrderBy(e => e.Valor).Select(e => new EquivalenciaFornecedorDTO
            {
                Id = e.Id,
                IdFornecedor = e.IdFornecedor,
                Classe = e.Classe,
                Valor = e.Valor,
                IdEquivalente = e.IdEquivalente
            }).ToList();
        }
    }
}
