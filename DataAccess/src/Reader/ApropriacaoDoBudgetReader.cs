/*
 * Finds the budget allocation recorded for one source document, by its origin text and id, and
 * fills in its items through ListaItens. ListaItens joins each item to its budget account for the
 * name, and it takes a list of allocation ids, so one query can serve several allocations.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ApropriacaoDoBudgetReader : BasicReader
    {
        /// <summary>
        /// The allocation of the document with its items and account names; a document without
        /// allocation gives an empty one of that origin.
        /// </summary>
        public ApropriacaoDoBudgetDTO ConsultaApropriacao(string origem, int idOrigem)
        {
            // Takes one matching allocation with no ordering, so if several rows share the origin
            // and id, which one comes back is not fixed.
            var apropriacao = Db.GetTable<ApropriacaoDoBudgetEntity>().FirstOrDefault(a => a.Origem == origem && a.IdOrigem == idOrigem);
            // The empty result keeps the requested origin and id, leaves Descricao and Valor at
            // their defaults and has an empty, non-null item list.
            if (apropriacao == null)
                return new ApropriacaoDoBudgetDTO { Origem = origem, IdOrigem = idOrigem, Itens = new List<ApropriacaoDoBudgetDTO.Item>() };

            return new ApropriacaoDoBudgetDTO
            {
                Origem = apropriacao.Origem,
                IdOrigem = apropriacao.IdOrigem,
                Descricao = apropriacao.Descricao,
                Valor = apropriacao.Valor,
                Itens = ListaItens(new List<int> { apropriacao.Id })
            };
        }

        /// <summary>
        /// The items of the allocations, with the names of their budget accounts.
        /// </summary>
        internal List<ApropriacaoDoBudgetDTO.Item> ListaItens(List<int> idsApropriacoes)
        {
            // The left join keeps an item whose account is missing, with a null NomeDaConta. Items
            // of several allocations come back together, ordered only by item Id.
            return (from item in Db.GetTable<ItemDeApropriacaoDoBudgetEntity>()
                    join conta in Db.GetTable<ContaDoBudgetEntity>() on item.IdConta equals conta.Id into contas
                    from conta in contas.DefaultIfEmpty()
                    where idsApropriacoes.Contains(item.IdApropriacao)
                    orderby item.Id
                    select new ApropriacaoDoBudgetDTO.Item
                    {
                        IdApropriacao = item.IdApropriacao,
                        IdConta = item.IdConta,
                        NomeDaConta = conta.Nome,
                        Percentagem = item.Percentagem,
                        Valor = item.Valor
                    }).ToList();
        }
    }
}
