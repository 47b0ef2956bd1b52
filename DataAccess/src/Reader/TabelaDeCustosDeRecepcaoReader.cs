/*
 * Reads grain reception cost tables through Db, the query source from BasicReader, and copies the
 * rows into transfer objects. ListaTabelas returns every table as a light proxy with no bands and
 * no TimeStamp, for picking a table. ConsultaTabela loads one table and then its bands in a second
 * query, so a caller that needs the bands must use ConsultaTabela. Neither method caches anything,
 * and each call queries again.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the grain reception cost tables (cost and retention by moisture band).
    /// </summary>
    public class TabelaDeCustosDeRecepcaoReader : BasicReader
    {
        /// <summary>
        /// All tables, ordered by name.
        /// </summary>
        public List<TabelaDeCustosDeRecepcaoProxy> ListaTabelas()
        {
            // Tables with equal names keep the order the database returns, since there is no
            // second sort key.
            return Db.GetTable<TabelaDeCustosDeRecepcaoEntity>()
                .OrderBy(tabela => tabela.Nome)
                .Select(tabela => new TabelaDeCustosDeRecepcaoProxy
                {
                    Id = tabela.Id,
                    IdItemDeEstoque = tabela.IdItemDeEstoque,
                    Nome = tabela.Nome,
                    Ativa = tabela.Ativa
                })
                .ToList();
        }

        /// <summary>
        /// The table with the given Id and its bands in ascending moisture, or null.
        /// </summary>
        public TabelaDeCustosDeRecepcaoDTO ConsultaTabela(int idTabela)
        {
            // FirstOrDefault on Id gives one table or null. The bands are only queried after this
            // lookup succeeds, so a missing Id costs a single query.
            var tabela = Db.GetTable<TabelaDeCustosDeRecepcaoEntity>().FirstOrDefault(t => t.Id == idTabela);
            if (tabela == null)
                return null;

            // The bands are filtered by the idTabela argument, which equals the loaded table's Id
            // here. A table with no bands gets an empty Faixas list, not null.
            return new TabelaDeCustosDeRecepcaoDTO
            {
                Id = tabela.Id,
                TimeStamp = tabela.TimeStamp,
                IdItemDeEstoque = tabela.IdItemDeEstoque,
                Nome = tabela.Nome,
                Ativa = tabela.Ativa,
                Faixas = Db.GetTable<FaixaDeCustosDeRecepcaoEntity>()
                    .Where(faixa => faixa.IdTabela == idTabela)
                    .OrderBy(faixa => faixa.Umidade)
                    .Select(faixa => new TabelaDeCustosDeRecepcaoDTO.Faixa
                    {
                        Id = faixa.Id,
                        IdTabela = faixa.IdTabela,
                        Umidade = faixa.Umidade,
                        CustoPorTonelada = faixa.CustoPorTonelada,
                        PercDeRetencao = faixa.PercDeRetencao
                    })
                    .ToList()
            };
        }
    }
}
