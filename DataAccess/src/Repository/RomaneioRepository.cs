/*
 * Reads, links and deletes grain load tickets through the LINQ to SQL context Db. The private
 * Lista turns any filtered query on the Romaneio table into RomaneioBO objects ordered by Id, and
 * the public Lista and ListaRomaneiosCoincidentes only build the filter they pass to it. The
 * freight authorization methods edit the loaded rows and submit at once, while ExcluiRomaneio only
 * queues its deletes for a later SubmitChanges.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Graos;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RomaneioRepository : RepositoryBase, IRomaneioRepository
    {
        /// <summary> Deletes the grain reception ticket (the one GraosAPI's ExcluiRomaneio reads) with its discounts. </summary>
        public void ExcluiRomaneio(int idRomaneio)
        {
            // Nothing is submitted here; the discounts are queued ahead of the ticket so both go
            // in the caller's next SubmitChanges.
            var descontos = Db.GetTable<DescontoDeRomaneioDeEntradaEntity>();
            descontos.DeleteAllOnSubmit(descontos.Where(d => d.IdRomaneio == idRomaneio).ToList());
            var romaneios = Db.GetTable<RomaneioDeEntradaEntity>();
            romaneios.DeleteAllOnSubmit(romaneios.Where(r => r.Id == idRomaneio).ToList());
        }

        /// <summary>
        /// The query stays unexecuted until ToList, so the caller's Where, the ordering and this
        /// projection reach the database as one statement; the four net weights are cast to int in
        /// the projection.
        /// </summary>
        private List<RomaneioBO> Lista(IQueryable<Romaneio> query)
        {
            return (from r in query
                    orderby r.Id
                    select new RomaneioBO
                    {
                        Id = r.Id,
                        TimeStamp = r.TimeStamp,
                        IdAnoAgricola = r.IdAnoAgricola,
                        IdItemDeEstoque = r.IdItemDeEstoque,
                        IdLote = r.IdLote,
                        IdUsuario = r.IdUsuario,
                        DataEHora = r.DataEHora,
                        TipoDeOrigem = r.TipoDeOrigem,
                        Finalidade = r.Finalidade,
                        IdLocalOrigem = r.IdLocalOrigem,
                        IdLocalDestino = r.IdLocalDestino,
                        IdProdutor = r.IdProdutor,
                        IdTransportadora = r.IdTransportadora,
                        DataDaSaida = r.DataDaSaida,
                        DataDaEntrada = r.DataDaEntrada,
                        NumeroNotaFiscalOrigem = r.NumeroNotaFiscalOrigem,
                        NumeroNotaFiscalDestino = r.NumeroNotaFiscalDestino,
                        NumeroDoConhecimento = r.NumeroDoConhecimento,
                        PrecoDePauta = r.PrecoDePauta,
                        ValorLiquidoFrete = r.ValorLiquidoFrete,
                        IdAutorizacaoDePagamentoDoFrete = r.IdAutorizacaoDePagamentoDoFrete,
                        IdDeterminacaoDeUmidade = r.IdDeterminacaoDeUmidade,
                        PesoLiquidoOrigem = (int)r.PesoLiquidoOrigem,
                        PesoLiquidoDestino = (int)r.PesoLiquidoDestino,
                        PesoLiquidoFinalOrigem = (int)r.PesoLiquidoFinalOrigem,
                        PesoLiquidoFinalDestino = (int)r.PesoLiquidoFinalDestino
                    }).ToList();
        }

        public List<RomaneioBO> Lista(IEnumerable<int> idsRomaneios)
        {
            // Duplicates are dropped before the list is sent as the Contains filter; an empty list
            // yields an empty result.
            var ids = idsRomaneios.Distinct().ToList();
            return Lista(Db.GetTable<Romaneio>().Where(r => ids.Contains(r.Id)));
        }

        /// <summary>
        /// The other loads that carry the same origin invoice, or the same destination invoice at
        /// the same destination. The Romaneio mapping holds no ticket numbers, client or state
        /// registration, so only the invoices can coincide.
        /// </summary>
        public List<RomaneioBO> ListaRomaneiosCoincidentes(DocumentosDeRomaneioDTO romaneio)
        {
            // Empty invoice numbers become null so the null checks below stop an empty number from
            // matching other tickets' empty numbers. For example, origin "123" with an empty
            // destination returns only the other tickets whose origin invoice is "123".
            var origem = string.IsNullOrEmpty(romaneio.NumeroNotaFiscalOrigem) ? null : romaneio.NumeroNotaFiscalOrigem;
            var destino = string.IsNullOrEmpty(romaneio.NumeroNotaFiscalDestino) ? null : romaneio.NumeroNotaFiscalDestino;
            return Lista(Db.GetTable<Romaneio>().Where(r => r.Id != romaneio.Id
                                                           && ((origem != null && r.NumeroNotaFiscalOrigem == origem)
                                                               || (destino != null && r.NumeroNotaFiscalDestino == destino && r.IdLocalDestino == romaneio.IdLocalDestino))));
        }

        /// <summary>
        /// Marks the freight of the authorization's source romaneios as authorized for payment and
        /// writes at once.
        /// </summary>
        public void VinculaAutorizacaoDePagamentoDeServicos(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            // A null list of origins is treated as empty: no row changes, yet SubmitChanges still
            // runs and writes whatever else the context has pending.
            var ids = (autorizacao.IdsOrigens ?? new List<int>()).ToList();
            foreach (var romaneio in Db.GetTable<Romaneio>().Where(r => ids.Contains(r.Id)).ToList())
                romaneio.IdAutorizacaoDePagamentoDoFrete = autorizacao.Id;
            Db.SubmitChanges();
        }

        public void DesvinculaAutorizacaoDePagamentoDeServicos(int idAutorizacao)
        {
            // Every ticket pointing at the authorization is released, whichever origins it was
            // linked with.
            foreach (var romaneio in Db.GetTable<Romaneio>().Where(r => r.IdAutorizacaoDePagamentoDoFrete == idAutorizacao).ToList())
                romaneio.IdAutorizacaoDePagamentoDoFrete = null;
            Db.SubmitChanges();
        }
    }
}
