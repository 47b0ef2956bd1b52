/*
 * Stores the reads of clients' fleet data, with the exceptions each read produced, and lists,
 * updates and deletes those exceptions. QueryExcecoes joins each exception to its read and, when
 * one exists, to the client, and feeds both exception listings. ListaLeiturasProxy builds a
 * summary per read that includes a count of its exceptions. Inclui queues a read with its
 * exceptions, which receive the read's generated Id through its change event.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.Frotas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Reads of the clients' fleet-management data and the exceptions they left. Through the
    /// interface the writes are queued for the caller's SubmitChanges.
    /// </summary>
    public class LeituraFrotasRepository : RepositoryBase, ILeituraFrotasRepository
    {
        private IQueryable<ExcecaoFrotasProxy> QueryExcecoes
        {
            get
            {
                // The read join is an inner join, so an exception whose read is missing is left
                // out; the client join is a left join, so NomeDoCliente is null when no client
                // matches.
                return from excecao in Db.GetTable<ExcecaoFrotasEntity>()
                       join leitura in Db.GetTable<LeituraFrotasEntity>() on excecao.IdLeitura equals leitura.Id
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on leitura.IdCliente equals cliente.Id into clientes
                       from cliente in clientes.DefaultIfEmpty()
                       select new ExcecaoFrotasProxy
                       {
                           Id = excecao.Id,
                           IdLeitura = excecao.IdLeitura,
                           DataEHora = leitura.DataEHora,
                           Numero = excecao.Numero,
                           IdCliente = leitura.IdCliente,
                           Objeto = excecao.Objeto,
                           IdObjeto = excecao.IdObjeto,
                           NumeroDaOS = excecao.NumeroDaOS,
                           NumeroDoOrcamento = excecao.NumeroDoOrcamento,
                           Descricao = excecao.Descricao,
                           NomeDoCliente = cliente.Nome
                       };
            }
        }

        /// <summary>
        /// Stores the new description of the exceptions that are still a problem.
        /// </summary>
        public void AtualizaExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProblematicasProcessadas)
        {
            // ToDictionary throws on a duplicate Id in the input, so each exception may appear
            // only once.
            var porId = excecoesProblematicasProcessadas.ToDictionary(e => e.Id);
            var ids = porId.Keys.ToList();
            // Only Descricao changes. The rows are tracked, so the update is written at the
            // caller's SubmitChanges, and Ids with no row are ignored.
            foreach (var entity in Db.GetTable<ExcecaoFrotasEntity>().Where(e => ids.Contains(e.Id)).ToList())
                entity.Descricao = porId[entity.Id].Descricao;
        }

        public void ExcluiExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProcessadasComSucesso)
        {
            // Ids that match no row are ignored; nothing is deleted until the caller submits.
            var ids = excecoesProcessadasComSucesso.Select(e => e.Id).ToList();
            var table = Db.GetTable<ExcecaoFrotasEntity>();
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Queues the read with its exceptions; they get the read's Id when it is inserted.
        /// </summary>
        public void Inclui(LeituraFrotasBO leitura)
        {
            var entity = new LeituraFrotasEntity
            {
                DataEHora = leitura.DataEHora,
                IdCliente = leitura.IdCliente,
                NumeroDeOrdensDeServico = leitura.NumeroDeOrdensDeServico,
                NumeroDeOrcamentos = leitura.NumeroDeOrcamentos,
                NumeroDeTaxasDeManutencao = leitura.NumeroDeTaxasDeManutencao
            };
            Db.GetTable<LeituraFrotasEntity>().InsertOnSubmit(entity);
            // The BO listens to the row's changes so it can learn the Id generated on insert.
            entity.PropertyChanged += leitura.EntityChanged;

            foreach (var excecao in leitura.Excecoes)
            {
                var excecaoEntity = new ExcecaoFrotasEntity
                {
                    Objeto = excecao.Objeto,
                    IdObjeto = excecao.IdObjeto,
                    Numero = excecao.Numero,
                    Descricao = excecao.Descricao,
                    NumeroDaOS = excecao.NumeroDaOS,
                    NumeroDoOrcamento = excecao.NumeroDoOrcamento,
                    NumeroDoObjeto = excecao.NumeroDoObjeto
                };
                Db.GetTable<ExcecaoFrotasEntity>().InsertOnSubmit(excecaoEntity);
                excecaoEntity.PropertyChanged += excecao.EntityChanged;
                // Each exception row waits for the read row to raise a change of its "Id"; until
                // then IdLeitura stays unset, since the read has no Id before insertion.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") excecaoEntity.IdLeitura = entity.Id; };
            }
        }

        /// <summary>
        /// Every exception still open, newest read first.
        /// </summary>
        public List<ExcecaoFrotasProxy> ListaExcecoesProxy()
        {
            // Newest read first; exceptions of the same read follow in Id order.
            return QueryExcecoes.OrderByDescending(e => e.DataEHora).ThenBy(e => e.Id).ToList();
        }

        public List<ExcecaoFrotasProxy> ListaExcecoesProxy(IEnumerable<int> idsExcecoes)
        {
            var ids = idsExcecoes.ToList();
            // Ids with no matching exception, or whose read is missing, are left out of the
            // result.
            return QueryExcecoes.Where(e => ids.Contains(e.Id)).OrderBy(e => e.Id).ToList();
        }

        /// <summary>
        /// The reads made within the period, with the client's name and how many exceptions each
        /// still has.
        /// </summary>
        public List<LeituraFrotasProxy> ListaLeiturasProxy(DateTime dataInicial, DateTime dataFinal)
        {
            // limite is midnight after dataFinal's day and the comparison is strict, so the whole
            // last day counts: with a dataFinal of 15:30, a read at 23:59 that day is still
            // included. dataInicial keeps its time of day.
            var limite = dataFinal.Date.AddDays(1);
            return (from leitura in Db.GetTable<LeituraFrotasEntity>()
                    where leitura.DataEHora >= dataInicial && leitura.DataEHora < limite
                    join cliente in Db.GetTable<ClienteFornecedorEntity>() on leitura.IdCliente equals cliente.Id into clientes
                    from cliente in clientes.DefaultIfEmpty()
                    orderby leitura.DataEHora descending
                    select new LeituraFrotasProxy
                    {
                        // Each read's exception count comes from a subquery on the exceptions
                        // table, so a read whose exceptions were all deleted reports 0;
                        // NomeDoCliente is null when no client matches.
                        Id = leitura.Id,
                        DataEHora = leitura.DataEHora,
                        IdCliente = leitura.IdCliente,
                        NumeroDeOrdensDeServico = leitura.NumeroDeOrdensDeServico,
                        NumeroDeOrcamentos = leitura.NumeroDeOrcamentos,
                        NumeroDeTaxasDeManutencao = leitura.NumeroDeTaxasDeManutencao,
                        NumeroDeExcecoes = Db.GetTable<ExcecaoFrotasEntity>().Count(e => e.IdLeitura == leitura.Id),
                        NomeDoCliente = cliente.Nome
                    }).ToList();
        }
    }
}
