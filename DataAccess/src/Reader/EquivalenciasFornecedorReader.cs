/*
 * Reads every code equivalence of one supplier, across all classes, sorted by class and then by
 * value, and wraps them in one DTO.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads all the code equivalences of one supplier.
    /// </summary>
    public class EquivalenciasFornecedorReader : BasicReader
    {
        public EquivalenciasFornecedorDTO ListaEquivalencias(int idFornecedor)
        {
            // The query is deferred and runs at the ToList below. Each item carries the class, the
            // value and its equivalent, but not the row's own Id.
            var itens = from e in Db.GetTable<EquivalenciaFornecedorEntity>()
                        where e.IdFornecedor == idFornecedor
                        orderby e.Classe, e.Valor
                        select new EquivalenciasFornecedorDTO.Item
                        {
                            Classe = e.Classe,
                            IdEquivalente = e.IdEquivalente,
                            IdFornecedor = e.IdFornecedor,
                            Valor = e.Valor
                        };
            // A supplier without equivalences gets an empty Itens list, not null.
            return new EquivalenciasFornecedorDTO { Itens = itens.ToList() };
        }
    }
}
