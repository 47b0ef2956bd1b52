using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads receivables: those raised by one origin with their unpaid principal, and the list
    /// asked for by the receivables' screen.
    /// </summary>
    public class ContasAReceberReader : BasicReader
    {
        /// <summary>
        /// The receivables of the origin, by due date; the unpaid principal is the principal less
        /// the principal of its receipts.
        /// </summary>
        public ContasAReceberDeOrigemIdentificadaDTO ConsultaContasAReceberDeOrigemIdentificada(string origem, int idOrigem)
        {
            var itens = from conta in Db.GetTable<ContaAReceber>()
                        where conta.Origem == origem && conta.IdOrigem == idOrigem
                        let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)r.ValorPrincipal) ?? 0m
                        orderby conta.DataVencimento, conta.Id
                        select new ContasAReceberDeOrigemIdentificadaDTO.Item
                        {
                            IdContaAReceber = conta.Id,
                            DataDeVencimento = conta.DataVencimento,
                            Tipo = conta.Tipo,
                            ValorPrincipal = conta.ValorPrincipal,
                            SaldoPrincipalAReceber = conta.ValorPrincipal - recebido
                        };
            return new ContasAReceberDeOrigemIdentificadaDTO { Itens = itens.ToList() };
        }

        public List<ContaAReceber> ListaContasAReceber(FiltroContasAReceberDTO filtro)
        {
            return Db.GetTable<ContaAReceber>().OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }
    }
}
