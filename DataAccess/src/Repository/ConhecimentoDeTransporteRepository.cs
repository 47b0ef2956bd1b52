/*
 * Loads and saves freight bills. Every read goes through one IQueryable projection of the table
 * into the BO, and each method adds its own filter and order before running it. Deleting and
 * saving only queue changes on the shared Db context, and nothing here calls SubmitChanges. When a
 * new bill is saved, no Id is set, either on the row or on the BO. SalvaConhecimentos saves
 * several bills by repeating the single-bill save.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Freight bills. Saving queues the writes; the caller submits.
    /// </summary>
    public class ConhecimentoDeTransporteRepository : RepositoryBase, IConhecimentoDeTransporteRepository
    {
        /// <summary>
        /// The query is deferred: filters added by the callers run in the database together with
        /// this projection.
        /// </summary>
        private IQueryable<ConhecimentoDeTransporteBO> Query
        {
            get
            {
                return from c in Db.GetTable<ConhecimentoDeTransporteEntity>()
                       select new ConhecimentoDeTransporteBO
                       {
                           Id = c.Id,
                           TimeStamp = c.TimeStamp,
                           IdEmpresa = c.IdEmpresa,
                           IdAnoAgricola = c.IdAnoAgricola,
                           DataDeEmissao = c.DataDeEmissao,
                           DataDeEntrada = c.DataDeEntrada,
                           Numero = c.Numero,
                           Serie = c.Serie,
                           IdTransportadora = c.IdTransportadora,
                           NomeDoMotorista = c.NomeDoMotorista,
                           PlacaDoVeiculo1 = c.PlacaDoVeiculo1,
                           PlacaDoVeiculo2 = c.PlacaDoVeiculo2,
                           PesoBruto = c.PesoBruto,
                           Tara = c.Tara,
                           PesoLiquido = c.PesoLiquido,
                           ValorPorTonelada = c.ValorPorTonelada,
                           ValorTotalBruto = c.ValorTotalBruto,
                           PesoBaseDesconto = c.PesoBaseDesconto,
                           PrecoDesconto = c.PrecoDesconto,
                           ValorDesconto = c.ValorDesconto,
                           ValorTotalLiquido = c.ValorTotalLiquido,
                           Observacoes = c.Observacoes,
                           DataDeFechamento = c.DataDeFechamento,
                           IdAutorizacaoDePagamento = c.IdAutorizacaoDePagamento,
                           Origem = c.Origem,
                           IdOrigem = c.IdOrigem,
                           TipoDeSincronizacaoDePesos = c.TipoDeSincronizacaoDePesos,
                           IdItemDeOrdemDeCompra = c.IdItemDeOrdemDeCompra
                       };
            }
        }

        public ConhecimentoDeTransporteBO ConsultaConhecimento(int idConhecimento)
        {
            // Null when no bill has this Id.
            return Query.FirstOrDefault(c => c.Id == idConhecimento);
        }

        public void ExcluiConhecimento(int idConhecimento)
        {
            var table = Db.GetTable<ConhecimentoDeTransporteEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idConhecimento);
            // Deleting an id that is not stored throws before anything is queued.
            if (entity == null) throw new Exception("Conhecimento de transporte não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public List<ConhecimentoDeTransporteBO> ListaConhecimentos(IEnumerable<int> idsOrigens)
        {
            // The ids are copied into a list so Contains is sent to the database as a set of
            // values. An empty list matches no row.
            var ids = idsOrigens.ToList();
            // Despite the parameter name, the ids are matched against the bill's own Id, and the
            // result is in Id order.
            return Query.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Id).ToList();
        }

        public List<ConhecimentoDeTransporteBO> ListaConhecimentosVinculadosAAutorizacaoDePagamento(int idAutorizacao)
        {
            // All bills tied to the payment authorisation, in Id order; an empty list when there
            // are none.
            return Query.Where(c => c.IdAutorizacaoDePagamento == idAutorizacao).OrderBy(c => c.Id).ToList();
        }

        public void SalvaConhecimento(ConhecimentoDeTransporteBO conhecimento)
        {
            var table = Db.GetTable<ConhecimentoDeTransporteEntity>();
            ConhecimentoDeTransporteEntity entity;
            // An Id of 0 means a new bill. The row is queued with no Id set here, and the BO keeps
            // its 0.
            if (conhecimento.Id == 0)
            {
                entity = new ConhecimentoDeTransporteEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == conhecimento.Id);
                if (entity == null) throw new Exception("Conhecimento de transporte não encontrado!");
            }
            entity.IdEmpresa = conhecimento.IdEmpresa;
            entity.IdAnoAgricola = conhecimento.IdAnoAgricola;
            entity.DataDeEmissao = conhecimento.DataDeEmissao;
            entity.DataDeEntrada = conhecimento.DataDeEntrada;
            entity.Numero = conhecimento.Numero;
            entity.Serie = conhecimento.Serie;
            entity.IdTransportadora = conhecimento.IdTransportadora;
            entity.NomeDoMotorista = conhecimento.NomeDoMotorista;
            entity.PlacaDoVeiculo1 = conhecimento.PlacaDoVeiculo1;
            entity.PlacaDoVeiculo2 = conhecimento.PlacaDoVeiculo2;
            entity.PesoBruto = conhecimento.PesoBruto;
            entity.Tara = conhecimento.Tara;
            entity.PesoLiquido = conhecimento.PesoLiquido;
            entity.ValorPorTonelada = conhecimento.ValorPorTonelada;
            entity.ValorTotalBruto = conhecimento.ValorTotalBruto;
            entity.PesoBaseDesconto = conhecimento.PesoBaseDesconto;
            entity.PrecoDesconto = conhecimento.PrecoDesconto;
            entity.ValorDesconto = conhecimento.ValorDesconto;
            entity.ValorTotalLiquido = conhecimento.ValorTotalLiquido;
            entity.Observacoes = conhecimento.Observacoes;
            entity.DataDeFechamento = conhecimento.DataDeFechamento;
            entity.IdAutorizacaoDePagamento = conhecimento.IdAutorizacaoDePagamento;
            entity.Origem = conhecimento.Origem;
            entity.IdOrigem = conhecimento.IdOrigem;
            entity.TipoDeSincronizacaoDePesos = conhecimento.TipoDeSincronizacaoDePesos;
            entity.IdItemDeOrdemDeCompra = conhecimento.IdItemDeOrdemDeCompra;
            // Copia gets the BO's TimeStamp and the row's for both new and existing bills, after
            // every field has been copied.
            Copia(conhecimento.TimeStamp, entity.TimeStamp);
            // The BO's EntityChanged handler is subscribed to the row's PropertyChanged.
            entity.PropertyChanged += conhecimento.EntityChanged;
        }

        public void SalvaConhecimentos(IEnumerable<ConhecimentoDeTransporteBO> conhecimentosDeCompra)
        {
            // The bills are saved one at a time. If one has an unknown Id, the method throws
            // partway, and the bills before it stay queued in the context.
            foreach (var conhecimento in conhecimentosDeCompra) SalvaConhecimento(conhecimento);
        }
    }
}
