/*
 * Reads and writes supplier advances and their settlements as AdiantamentoAFornecedorBO objects
 * through the inherited LINQ to SQL context Db. All reads start from the Query projection, except
 * that Consulta first checks an optional in-memory pool filled by CarregaPool. Salva and Exclui
 * only queue changes for the caller's SubmitChanges. Salva also ties the BO and its entity
 * together through PropertyChanged handlers in both directions, while AlteraData submits by
 * itself.
 */
using DataAccess.Entity;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AdiantamentoAFornecedorRepository : RepositoryBase, IAdiantamentoAFornecedorRepository
    {
        /// <summary>
        /// Advances loaded by CarregaPool, keyed by Id; null until that method is called. Entries
        /// are the BOs read at load time, so later changes to the rows, including those made by
        /// AlteraData, are not seen through the pool until CarregaPool runs again.
        /// </summary>
        private Dictionary<int, AdiantamentoAFornecedorBO> pool;

        /// <summary>
        /// Projects every advance row into a BO. As an IQueryable, the filters and orderings that
        /// callers add run in the database.
        /// </summary>
        private IQueryable<AdiantamentoAFornecedorBO> Query
        {
            get
            {
                return from a in Db.GetTable<Adiantamento>()
                       select new AdiantamentoAFornecedorBO
                       {
                           Id = a.Id,
                           TimeStamp = a.TimeStamp,
                           IdContaDeAdiantamento = a.IdContaDeAdiantamento,
                           Natureza = a.Natureza,
                           Data = a.Data,
                           Historico = a.Historico,
                           Valor = a.Valor,
                           NumeroDocumento = a.NumeroDocumento,
                           Tipo = a.Tipo,
                           IdLocalArmazenagem = a.IdLocalArmazenagem,
                           IdItemDeEstoque = a.IdItemDeEstoque,
                           Quantidade = a.Quantidade,
                           PrecoUnitario = a.PrecoUnitario,
                           IdContaCorrente = a.IdContaCorrente,
                           IdAnoAgricola = a.IdAnoAgricola,
                           IdMovimentacaoFinanceira = a.IdMovimentacaoFinanceira,
                           CustoMedio = a.CustoMedio,
                           IdUsuario = a.IdUsuario,
                           DataEHora = a.DataEHora,
                           OrigemDaBaixa = a.OrigemDaBaixa,
                           IdOrigemDaBaixa = a.IdOrigemDaBaixa,
                           IdUnidadeDeNegocio = a.IdUnidadeDeNegocio,
                           IdImovelRural = a.IdImovelRural,
                           IdOrdemDeCompra = a.IdOrdemDeCompra
                       };
            }
        }

        /// <summary>
        /// Keeps the advances from the date on in memory, so Consulta answers them without a query.
        /// </summary>
        public void CarregaPool(DateTime dataInicial)
        {
            // Drops the time of day, so a start at 14:30 keeps every advance from midnight of that
            // day on. Each call replaces the whole pool.
            var inicio = dataInicial.Date;
            pool = Query.Where(a => a.Data >= inicio).ToDictionary(a => a.Id);
        }

        public AdiantamentoAFornecedorBO Consulta(int idAdiantamento)
        {
            // A pool hit returns the same BO instance each time. Misses, including ids dated
            // before the pool's start, fall back to a database query and return null when no row
            // exists.
            if (pool != null && pool.ContainsKey(idAdiantamento)) return pool[idAdiantamento];
            return Query.FirstOrDefault(a => a.Id == idAdiantamento);
        }

        public AdiantamentoAFornecedorBO ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacao)
        {
            // If several advances point to the same financial movement, no order is given, so the
            // database decides which one is returned.
            return Query.FirstOrDefault(a => a.IdMovimentacaoFinanceira == idMovimentacao);
        }

        public AdiantamentoAFornecedorBO ConsultaBaixa(string origem, int idOrigem)
        {
            // Looks for settlements created by the given source record; when there are several,
            // the one with the highest Id wins. Null when none matches.
            return Query.Where(a => a.Tipo == "Baixa" && a.OrigemDaBaixa == origem && a.IdOrigemDaBaixa == idOrigem).OrderByDescending(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// The account's latest settlement (Tipo "Baixa") by date; null when there is none.
        /// </summary>
        public AdiantamentoAFornecedorBO ConsultaUltimaBaixa(int id)
        {
            // Two settlements on the same date are split by Id, and the higher one counts as
            // latest.
            return Query.Where(a => a.IdContaDeAdiantamento == id && a.Tipo == "Baixa").OrderByDescending(a => a.Data).ThenByDescending(a => a.Id).FirstOrDefault();
        }

        public void Exclui(int idAdiantamento)
        {
            var table = Db.GetTable<Adiantamento>();
            // A missing id throws here rather than being ignored; otherwise the delete is queued
            // for the caller's SubmitChanges.
            var entity = table.FirstOrDefault(a => a.Id == idAdiantamento);
            if (entity == null) throw new Exception("Adiantamento não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(IEnumerable<AdiantamentoAFornecedorBO> adiantamentos)
        {
            // Advances are saved one by one. A missing id throws and leaves the earlier items
            // queued.
            foreach (var adiantamento in adiantamentos) Salva(adiantamento);
        }

        public void Salva(AdiantamentoAFornecedorBO adiantamentoBO)
        {
            var table = Db.GetTable<Adiantamento>();
            Adiantamento entity;
            // Id 0 queues a new row; any other Id must match a stored advance or the call throws.
            if (adiantamentoBO.Id == 0)
            {
                entity = new Adiantamento();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == adiantamentoBO.Id);
                if (entity == null) throw new Exception("Adiantamento não encontrado!");
            }
            entity.IdContaDeAdiantamento = adiantamentoBO.IdContaDeAdiantamento;
            entity.Natureza = adiantamentoBO.Natureza;
            entity.Data = adiantamentoBO.Data;
            entity.Historico = adiantamentoBO.Historico;
            entity.Valor = adiantamentoBO.Valor;
            entity.NumeroDocumento = adiantamentoBO.NumeroDocumento;
            entity.Tipo = adiantamentoBO.Tipo;
            entity.IdLocalArmazenagem = adiantamentoBO.IdLocalArmazenagem;
            entity.IdItemDeEstoque = adiantamentoBO.IdItemDeEstoque;
            entity.Quantidade = adiantamentoBO.Quantidade;
            entity.PrecoUnitario = adiantamentoBO.PrecoUnitario;
            entity.IdContaCorrente = adiantamentoBO.IdContaCorrente;
            entity.IdAnoAgricola = adiantamentoBO.IdAnoAgricola;
            entity.IdMovimentacaoFinanceira = adiantamentoBO.IdMovimentacaoFinanceira;
            entity.CustoMedio = adiantamentoBO.CustoMedio;
            entity.IdUsuario = adiantamentoBO.IdUsuario;
            entity.DataEHora = adiantamentoBO.DataEHora;
            entity.OrigemDaBaixa = adiantamentoBO.OrigemDaBaixa;
            entity.IdOrigemDaBaixa = adiantamentoBO.IdOrigemDaBaixa;
            entity.IdUnidadeDeNegocio = adiantamentoBO.IdUnidadeDeNegocio;
            entity.IdImovelRural = adiantamentoBO.IdImovelRural;
            entity.IdOrdemDeCompra = adiantamentoBO.IdOrdemDeCompra;
            // Copia receives the timestamps for new and existing rows alike, after all fields are
            // set.
            Copia(adiantamentoBO.TimeStamp, entity.TimeStamp);
            // Changes the entity reports from here on are handed to the BO, such as values the
            // database assigns at submit.
            entity.PropertyChanged += adiantamentoBO.EntityChanged;
            // The fuel's average cost, set when the stock is lowered after the save, reaches the row at the next SubmitChanges.
            adiantamentoBO.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(adiantamentoBO.CustoMedio)) entity.CustoMedio = adiantamentoBO.CustoMedio; };
        }

        /// <summary>
        /// Sets the date of the advance and writes at once.
        /// </summary>
        public void AlteraData(int idAdiantamento, DateTime data)
        {
            // Loads the row directly from the table, bypassing the pool.
            var adiantamento = Db.GetTable<Adiantamento>().FirstOrDefault(a => a.Id == idAdiantamento);
            if (adiantamento == null) throw new Exception("Adiantamento não encontrado!");
            adiantamento.Data = data;
            // SubmitChanges sends every pending change in the shared context. Inserts, updates and
            // deletes queued earlier by other calls are therefore written together with the new
            // date.
            Db.SubmitChanges();
        }
    }
}
