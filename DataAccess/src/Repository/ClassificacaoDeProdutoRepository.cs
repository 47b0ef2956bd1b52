/*
 * Reads and writes product gradings through the Db context inherited from RepositoryBase. Reads
 * project table rows into ClassificacaoDeProdutoBO objects. Writes only queue inserts, updates and
 * deletes on the context, and nothing reaches the database until the caller submits its changes.
 * When a grading is saved, the BO's EntityChanged handler is attached to the row so the BO hears
 * of changes the row raises later.
 */
using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Product gradings and the weighing each one is linked to. Saving queues the write for the
    /// caller's SubmitChanges.
    /// </summary>
    public class ClassificacaoDeProdutoRepository : RepositoryBase, IClassificacaoDeProdutoRepository
    {
        /// <summary>
        /// Both reads share this projection. It stays an IQueryable, so the filters added by
        /// Consulta and ListaClassificacoesDaPesagem become part of the database query instead of
        /// running in memory.
        /// </summary>
        private IQueryable<ClassificacaoDeProdutoBO> QueryClassificacoes
        {
            get
            {
                return from c in Db.GetTable<ClassificacaoDeProdutoEntity>()
                       select new ClassificacaoDeProdutoBO { Id = c.Id, TimeStamp = c.TimeStamp, IdPesagem = c.IdPesagem, IdTabela = c.IdTabela, Data = c.Data, Tipo = c.Tipo, IdFazenda = c.IdFazenda };
            }
        }

        /// <summary> Null when there is no such grading. </summary>
        public ClassificacaoDeProdutoBO Consulta(int idClassificacao)
        {
            return QueryClassificacoes.FirstOrDefault(c => c.Id == idClassificacao);
        }

        public void Exclui(IEnumerable<int> idsClassificacoes)
        {
            // Duplicates are dropped before the ids become the query's filter. Ids with no row are
            // skipped without error, and an empty list deletes nothing.
            var ids = idsClassificacoes.Distinct().ToList();
            var classificacoes = Db.GetTable<ClassificacaoDeProdutoEntity>();
            classificacoes.DeleteAllOnSubmit(classificacoes.Where(c => ids.Contains(c.Id)).ToList());
        }

        public List<ClassificacaoDeProdutoBO> ListaClassificacoesDaPesagem(int idPesagem)
        {
            return QueryClassificacoes.Where(c => c.IdPesagem == idPesagem).ToList();
        }

        public void Salva(ClassificacaoDeProdutoBO classificacao)
        {
            var classificacoes = Db.GetTable<ClassificacaoDeProdutoEntity>();
            ClassificacaoDeProdutoEntity entity;
            // Id 0 marks a grading that is not yet stored and gets a new row. Any other Id must
            // already exist; otherwise an Exception is thrown before anything is queued or
            // changed.
            if (classificacao.Id == 0)
            {
                entity = new ClassificacaoDeProdutoEntity();
                classificacoes.InsertOnSubmit(entity);
            }
            else
            {
                entity = classificacoes.FirstOrDefault(c => c.Id == classificacao.Id);
                if (entity == null) throw new Exception("Classificação do produto não encontrada!");
            }
            entity.IdPesagem = classificacao.IdPesagem;
            entity.IdTabela = classificacao.IdTabela;
            entity.Data = classificacao.Data;
            entity.Tipo = classificacao.Tipo;
            entity.IdFazenda = classificacao.IdFazenda;
            Copia(classificacao.TimeStamp, entity.TimeStamp);
            // The handler is attached after the fields are copied, so it only hears changes the
            // row raises afterwards.
            entity.PropertyChanged += classificacao.EntityChanged;
        }
    }
}
