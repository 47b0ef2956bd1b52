/*
 * Creates payment receipts from a document template and stores them. GeraRecibos makes one receipt
 * per financial movement of a batch, using the origins that GeraNotificacoes loaded into
 * lote.Origens, and saves them all with one SubmitChanges. GeraRecibo makes and saves a single
 * receipt for a stored notice. Both throw when the batch or notice names no receipt template, or
 * when that template is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.Financeiro;
using Domain.interfaces;
using Infra.Service;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    public class ReciboService
    {
        private readonly IRepositorio repositorio = new DataAccess.Context.Repositorio();
        /// <summary>
        /// lote.Origens must already be filled, as GeraNotificacoes does, because a null Origens
        /// makes ToLookup throw. An empty movement list still reaches IncluiRecibos and
        /// SubmitChanges with no receipts.
        /// </summary>
        public List<ReciboBO> GeraRecibos(PagamentoDeTitulosDTO lote, IEnumerable<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            if (!lote.IdModeloDoRecibo.HasValue)
                throw new Exception("Modelo de recibo não informado!");

            var modelo = repositorio.ModelosDeDocumentos.Consulta(lote.IdModeloDoRecibo.Value);

            if (modelo == null)
                throw new Exception("Modelo de recibo não encontrado");

            // A template that already has a repository keeps it.
            modelo.Repositorio = modelo.Repositorio ?? repositorio;

            var origens = lote.Origens.ToLookup(o => o.IdContaAPagar);

            var recibos = new List<ReciboBO>();

            var fabrica = new ReciboFactory();

            foreach (var movimentacao in movimentacoesFinanceiras)
            {
                var recibo = fabrica.CriaRecibo(movimentacao, modelo, origens);
                recibos.Add(recibo);
            }

            repositorio.Recibos.IncluiRecibos(recibos);
            repositorio.SubmitChanges();
            return recibos;
        }

        public ReciboBO GeraRecibo(NotificacaoDePagamentoDTO notificacao, MovimentacaoFinanceiraBO movimentacao, List<OrigemDeContaAPagarDTO> origens)
        {
            if (!notificacao.IdModeloDoRecibo.HasValue)
                throw new Exception("Modelo de recibo não informado!");

            var modelo = repositorio.ModelosDeDocumentos.Consulta(notificacao.IdModeloDoRecibo.Value);

            if (modelo == null)
                throw new Exception("Modelo de recibo não encontrado");

            modelo.Repositorio = modelo.Repositorio ?? repositorio;

            var fabrica = new ReciboFactory();

            var recibo = fabrica.CriaRecibo(movimentacao, modelo, origens);

            // The receipt is given the service repository before Salva, which the batch path does
            // not do.
            recibo.Repositorio = repositorio;

            repositorio.Recibos.Salva(recibo);
            repositorio.SubmitChanges();
            return recibo;
        }
    }
}
