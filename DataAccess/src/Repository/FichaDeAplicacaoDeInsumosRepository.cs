/*
 * Reads and writes input application sheets and their applications. Reads project the sheet row,
 * then a second query fills in its applications; the other look-ups only narrow the rows and hand
 * them to the same private reader. SalvaFicha writes a new sheet at once to learn its id, then
 * queues inserts, updates and deletes of applications for a later SubmitChanges; Contabiliza and
 * Exclui end with their own SubmitChanges. Each application BO stays tied to its row through
 * change events, so values set after the save, such as the total cost, still reach the pending
 * row.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Input application sheets (one a day per harvest year, farm and storage place) with their
    /// applications. Saving queues the writes; the caller submits.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosRepository : RepositoryBase, IFichaDeAplicacaoDeInsumosRepository
    {
        /// <summary>
        /// Projection of the application rows into BOs, shared by the single look-up and by the
        /// sheet reader.
        /// </summary>
        private IQueryable<FichaDeAplicacaoDeInsumosBO.Aplicacao> QueryAplicacoes
        {
            get
            {
                return from a in Db.GetTable<AplicacaoDeInsumoEntity>()
                       select new FichaDeAplicacaoDeInsumosBO.Aplicacao
                       {
                           Id = a.Id,
                           TimeStamp = a.TimeStamp,
                           Uid = a.Uid,
                           IdFicha = a.IdFicha,
                           IdItemDeEstoque = a.IdItemDeEstoque,
                           IdLavoura = a.IdLavoura,
                           Dose = a.Dose,
                           Area = a.Area,
                           QuantidadeTotal = a.QuantidadeTotal,
                           ValorTotal = a.ValorTotal
                       };
            }
        }

        public FichaDeAplicacaoDeInsumosBO.Aplicacao ConsultaAplicacao(Guid uidAplicacao)
        {
            // Null when no application has this Uid.
            return QueryAplicacoes.FirstOrDefault(a => a.Uid == uidAplicacao);
        }

        public FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idFicha)
        {
            // Null when no sheet has this id.
            return consulta(Db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => f.Id == idFicha));
        }

        /// <summary>
        /// The sheet of the day; null when there is none.
        /// </summary>
        public FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idAnoAgricola, int idFazenda, int idLocalDeArmazenagem, DateTime data)
        {
            // The window covers the whole calendar day of data. A time of 15:30 becomes midnight
            // of that day, and fim is midnight of the next day, which is excluded, so every hour
            // of the day matches and none of the next.
            var inicio = data.Date;
            var fim = inicio.AddDays(1);
            return consulta(Db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => f.IdAnoAgricola == idAnoAgricola && f.IdFazenda == idFazenda
                && f.IdLocalDeArmazenagem == idLocalDeArmazenagem && f.DataDaAplicacao >= inicio && f.DataDaAplicacao < fim));
        }

        /// <summary>
        /// The sheet of the application of this id (the origin of its stock exit).
        /// </summary>
        public FichaDeAplicacaoDeInsumosBO ConsultaFichaQueContemAAplicacao(int idOrigem)
        {
            // The cast to int? makes FirstOrDefault give null, not 0, when no application has this
            // id, so a missing application returns null instead of a look-up of sheet 0.
            var idFicha = Db.GetTable<AplicacaoDeInsumoEntity>().Where(a => a.Id == idOrigem).Select(a => (int?)a.IdFicha).FirstOrDefault();
            return idFicha.HasValue ? ConsultaFicha(idFicha.Value) : null;
        }

        /// <summary>
        /// Books the entries of each sheet (its stock exits by crop) and writes them at once.
        /// </summary>
        public void Contabiliza(IEnumerable<FichaDeAplicacaoDeInsumosBO> fichas)
        {
            // One shared context for the sheets that carry none of their own; a sheet that already
            // has one keeps it.
            var repositorio = new DataAccess.Context.Repositorio();
            var lancamentos = new LancamentoContabilRepository();
            foreach (var ficha in fichas)
            {
                ficha.Repositorio = ficha.Repositorio ?? repositorio;
                lancamentos.Salva(ficha.Contabiliza());
            }
            // A single submit after the loop, so the changes queued for every sheet are written
            // together.
            Db.SubmitChanges();
        }

        /// <summary>
        /// Queues the sheet and makes its applications exactly those of the BO; a new sheet is
        /// written first, so its applications receive its id.
        /// </summary>
        public void SalvaFicha(FichaDeAplicacaoDeInsumosBO ficha)
        {
            var table = Db.GetTable<FichaDeAplicacaoDeInsumosEntity>();
            FichaDeAplicacaoDeInsumosEntity entity;
            // Id 0 marks a sheet not yet stored.
            if (ficha.Id == 0)
            {
                entity = new FichaDeAplicacaoDeInsumosEntity(); adapta(ficha, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += ficha.EntityChanged;
                // Submitting here gives the new row its database id, which the applications below
                // need as their IdFicha.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(f => f.Id == ficha.Id);
                // An existing id whose row is gone stops the save before any application is
                // touched.
                if (entity == null) throw new Exception("Ficha de aplicação não encontrada!");
                adapta(ficha, entity);
                entity.PropertyChanged += ficha.EntityChanged;
            }
            var idFicha = entity.Id;

            var aplicacoes = Db.GetTable<AplicacaoDeInsumoEntity>();
            // The sheet's stored applications, read once and reused to find each application's
            // row.
            var gravadas = aplicacoes.Where(a => a.IdFicha == idFicha).ToList();
            var ids = ficha.Aplicacoes.Select(a => a.Id).ToList();
            // Stored applications whose id is no longer in the BO are deleted; ids of 0 in the
            // list match no stored row.
            aplicacoes.DeleteAllOnSubmit(gravadas.Where(a => !ids.Contains(a.Id)));
            foreach (var aplicacao in ficha.Aplicacoes)
            {
                aplicacao.IdFicha = idFicha;
                // A new application, or one whose id is not among this sheet's stored rows, gets a
                // fresh row.
                var entityAplicacao = aplicacao.Id == 0 ? null : gravadas.FirstOrDefault(a => a.Id == aplicacao.Id);
                if (entityAplicacao == null) { entityAplicacao = new AplicacaoDeInsumoEntity(); aplicacoes.InsertOnSubmit(entityAplicacao); }
                entityAplicacao.IdFicha = idFicha;
                entityAplicacao.Uid = aplicacao.Uid;
                entityAplicacao.IdItemDeEstoque = aplicacao.IdItemDeEstoque;
                entityAplicacao.IdLavoura = aplicacao.IdLavoura;
                entityAplicacao.Dose = aplicacao.Dose;
                entityAplicacao.Area = aplicacao.Area;
                entityAplicacao.QuantidadeTotal = aplicacao.QuantidadeTotal;
                entityAplicacao.ValorTotal = aplicacao.ValorTotal;
                Copia(aplicacao.TimeStamp, entityAplicacao.TimeStamp);
                entityAplicacao.PropertyChanged += aplicacao.EntityChanged;
                // The cost, set when the stock is posted after the save, reaches the row at the next SubmitChanges.
                aplicacao.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(aplicacao.ValorTotal)) entityAplicacao.ValorTotal = aplicacao.ValorTotal; };
            }
        }

        public void SalvaFichas(IEnumerable<FichaDeAplicacaoDeInsumosBO> fichasDeAplicacao)
        {
            // Sheets are handled in turn; a new sheet is submitted inside SalvaFicha, and the rest
            // wait for the caller.
            foreach (var ficha in fichasDeAplicacao) SalvaFicha(ficha);
        }

        /// <summary>
        /// Deletes the sheets with their applications, the stock exits of the applications and
        /// the sheets' accounting entries, and writes it all at once.
        /// </summary>
        public void Exclui(List<FichaDeAplicacaoDeInsumosDTO> fichas)
        {
            var idsFichas = fichas.Select(f => f.Id).ToList();
            var aplicacoes = Db.GetTable<AplicacaoDeInsumoEntity>();
            // Read before any delete, so their ids can still select the stock movements that came
            // from them.
            var aplicacoesDasFichas = aplicacoes.Where(a => idsFichas.Contains(a.IdFicha)).ToList();

            new MovimentoDeEstoqueRepository().ExcluiMovimentos("AplicacaoDeInsumos", aplicacoesDasFichas.Select(a => a.Id));
            new LancamentoContabilRepository().Exclui("FichaDeAplicacaoDeInsumos", idsFichas);

            // Applications are queued for delete before the sheets they point to, and one submit
            // at the end writes everything.
            aplicacoes.DeleteAllOnSubmit(aplicacoesDasFichas);
            var tabela = Db.GetTable<FichaDeAplicacaoDeInsumosEntity>();
            tabela.DeleteAllOnSubmit(tabela.Where(f => idsFichas.Contains(f.Id)).ToList());
            Db.SubmitChanges();
        }

        private FichaDeAplicacaoDeInsumosBO consulta(IQueryable<FichaDeAplicacaoDeInsumosEntity> query)
        {
            // When several sheets match, ordering by Id makes the one with the lowest id the
            // result.
            var ficha = (from f in query
                         orderby f.Id
                         select new FichaDeAplicacaoDeInsumosBO
                         {
                             Id = f.Id,
                             TimeStamp = f.TimeStamp,
                             IdAnoAgricola = f.IdAnoAgricola,
                             IdFazenda = f.IdFazenda,
                             IdLocalDeArmazenagem = f.IdLocalDeArmazenagem,
                             DataDaAplicacao = f.DataDaAplicacao,
                             NomeDoAutor = f.NomeDoAutor,
                             DataAtualizacao = f.DataAtualizacao
                         }).FirstOrDefault();
            if (ficha == null) return null;
            // The applications come in a second query, in id order.
            ficha.AdicionaAplicacoes(QueryAplicacoes.Where(a => a.IdFicha == ficha.Id).OrderBy(a => a.Id).ToList());
            return ficha;
        }

        /// <summary>
        /// Copies the sheet's own fields onto the row and leaves its id and applications untouched.
        /// </summary>
        private void adapta(FichaDeAplicacaoDeInsumosBO bo, FichaDeAplicacaoDeInsumosEntity entity)
        {
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdFazenda = bo.IdFazenda;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.DataDaAplicacao = bo.DataDaAplicacao;
            entity.NomeDoAutor = bo.NomeDoAutor;
            entity.DataAtualizacao = bo.DataAtualizacao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
