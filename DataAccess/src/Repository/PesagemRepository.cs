/*
 * Reads and saves scale weighing tickets, one row per ticket with no child rows. Both reads filter
 * a single shared projection that maps every column into PesagemBO, so a new column must be added
 * there and in SalvaPesagem. Saving inserts or updates the row, copies every field, and queues the
 * write for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Weighings (tickets) of the scales.
    /// </summary>
    public class PesagemRepository : RepositoryBase, IPesagemRepository
    {
        private IQueryable<PesagemBO> QueryPesagens
        {
            get
            {
                // Rebuilt at each get and still a query, so the filters callers add run in the
                // database and only matching rows are projected.
                return from p in Db.GetTable<PesagemEntity>()
                       select new PesagemBO
                       {
                           Id = p.Id,
                           TimeStamp = p.TimeStamp,
                           IdBalanca = p.IdBalanca,
                           NumeroDoTicket = p.NumeroDoTicket,
                           TipoDeMovimentacao = p.TipoDeMovimentacao,
                           NomeDoMotorista = p.NomeDoMotorista,
                           PrimeiraPlaca = p.PrimeiraPlaca,
                           SegundaPlaca = p.SegundaPlaca,
                           DataEHoraDaEntrada = p.DataEHoraDaEntrada,
                           DataEHoraDaSaida = p.DataEHoraDaSaida,
                           PesoNaEntrada = p.PesoNaEntrada,
                           PesoNaSaida = p.PesoNaSaida,
                           PesoLiquido = p.PesoLiquido,
                           DataEHoraDaEmissaoDoTicket = p.DataEHoraDaEmissaoDoTicket,
                           DataEHoraDoCancelamento = p.DataEHoraDoCancelamento,
                           IdItemDeEstoque = p.IdItemDeEstoque,
                           IdLavoura = p.IdLavoura,
                           Observacoes = p.Observacoes
                       };
            }
        }

        /// <summary>
        /// Null when there is no such weighing.
        /// </summary>
        public PesagemBO ConsultaPesagem(int idPesagem)
        {
            // No match gives null.
            return QueryPesagens.FirstOrDefault(p => p.Id == idPesagem);
        }

        /// <summary>
        /// The scale's ticket of this number; null when there is none.
        /// </summary>
        public PesagemBO ConsultaPesagem(int idBalanca, int numeroDoTicket)
        {
            // If several rows share the scale and the ticket number, the ordering makes the row
            // with the lowest Id the result.
            return QueryPesagens.Where(p => p.IdBalanca == idBalanca && p.NumeroDoTicket == numeroDoTicket).OrderBy(p => p.Id).FirstOrDefault();
        }

        public void SalvaPesagem(PesagemBO pesagemBO)
        {
            var table = Db.GetTable<PesagemEntity>();
            PesagemEntity entity;

            // Id 0 means a new ticket, whose row is queued for insertion. Any other Id must match
            // a stored row, or the save raises, so an unknown Id never becomes an insert.
            if (pesagemBO.Id == 0)
            {
                entity = new PesagemEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == pesagemBO.Id);
                if (entity == null) throw new Exception("Pesagem não encontrada!");
            }
            // Every field is overwritten from the BO, so the BO must carry the full current state.
            // A value cleared in the BO is cleared in the row too.
            entity.IdBalanca = pesagemBO.IdBalanca;
            entity.NumeroDoTicket = pesagemBO.NumeroDoTicket;
            entity.TipoDeMovimentacao = pesagemBO.TipoDeMovimentacao;
            entity.NomeDoMotorista = pesagemBO.NomeDoMotorista;
            entity.PrimeiraPlaca = pesagemBO.PrimeiraPlaca;
            entity.SegundaPlaca = pesagemBO.SegundaPlaca;
            entity.DataEHoraDaEntrada = pesagemBO.DataEHoraDaEntrada;
            entity.DataEHoraDaSaida = pesagemBO.DataEHoraDaSaida;
            entity.PesoNaEntrada = pesagemBO.PesoNaEntrada;
            entity.PesoNaSaida = pesagemBO.PesoNaSaida;
            entity.PesoLiquido = pesagemBO.PesoLiquido;
            entity.DataEHoraDaEmissaoDoTicket = pesagemBO.DataEHoraDaEmissaoDoTicket;
            entity.DataEHoraDoCancelamento = pesagemBO.DataEHoraDoCancelamento;
            entity.IdItemDeEstoque = pesagemBO.IdItemDeEstoque;
            entity.IdLavoura = pesagemBO.IdLavoura;
            entity.Observacoes = pesagemBO.Observacoes;
            Copia(pesagemBO.TimeStamp, entity.TimeStamp);
            // The row's later property-change notifications are passed to the BO through
            // EntityChanged.
            entity.PropertyChanged += pesagemBO.EntityChanged;
        }
    }
}
