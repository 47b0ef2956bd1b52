/*
 * Builds the accounting log. Each transaction recorded on the accounting-entries screen within the
 * period is joined to the entry whose id is its IdOrigem and to that entry's current postings,
 * giving one row per posting. All rows load in one query, newest transaction first, then by entry
 * and posting id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    public class LogContabilReader : BasicReader
    {
        /// <summary>
        /// The operations recorded on accounting entries (transactions of the screen "LANÇAMENTOS
        /// CONTÁBEIS") made in the period, each with the postings of the entry it touched as they are
        /// now; entries deleted since then have no postings to show. Latest first.
        /// </summary>
        public LogContabilDTO GeraRelatorio(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The end bound is exclusive and ignores the time of day. For example, dataFinal 10/05
            // 18:00 gives fim 11/05 00:00, which covers the whole last day.
            var fim = dataFinal.Date.AddDays(1);
            // The inner joins drop a transaction whose entry or postings no longer exist. An entry
            // touched by several transactions repeats its postings once for each transaction.
            // Company, cost centre and unit are left joins, so their names may be null.
            var itens = (from transacao in Db.GetTable<TransacaoRealizada>()
                         join lancamento in Db.GetTable<LancamentoContabilEntity>() on transacao.IdOrigem equals lancamento.Id
                         join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                         join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                         join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join centro in Db.GetTable<CentroDeCustoEntity>() on partida.IdCentroDeCusto equals centro.Id into centros
                         from centro in centros.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on partida.IdUnidadeDeNegocio equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         where transacao.Tela == "LANÇAMENTOS CONTÁBEIS" && transacao.DataEHora >= inicio && transacao.DataEHora < fim
                         orderby transacao.DataEHora descending, lancamento.Id, partida.Id
                         select new LogContabilDTO.Item
                         {
                             // Valor stays a single amount with its Natureza beside it rather than
                             // being split into columns. Historico falls back to the entry's text
                             // when the posting has none.
                             DataCriacao = transacao.DataEHora,
                             DataReferencia = lancamento.DataReferencia,
                             IdLancamento = lancamento.Id,
                             IdContaContabil = conta.Id,
                             CodigoReduzido = conta.CodigoReduzido,
                             IdEmpresa = lancamento.IdEmpresa,
                             IdCentroDeCusto = partida.IdCentroDeCusto,
                             IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                             Natureza = partida.Natureza,
                             Operacao = transacao.Transacao,
                             Historico = partida.Historico ?? lancamento.Historico,
                             Valor = partida.Valor,
                             IdOrigem = lancamento.IdOrigem,
                             Classificacao = conta.Classificacao,
                             NomeDaConta = conta.Nome,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoCentroDeCusto = centro.Nome,
                             NomeDaUnidadeDeNegocio = unidade.Nome,
                             Origem = lancamento.Origem
                         }).ToList();
            return new LogContabilDTO { Itens = itens };
        }
    }
}
