/*
 * Loads and saves debit notes together with their item rows through the shared Db context.
 * ListaNotas is the single loader: it fetches the notes and all their items in two queries and
 * attaches the items to each note, and both single-note lookups go through it. SalvaNotas writes
 * each note row, then reconciles the stored items against the BO's item list, deleting, updating
 * or inserting rows until they match. Only a new note is submitted here, to obtain its Id; every
 * other change stays queued on Db until SubmitChanges is called.
 */
using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Debit notes with their items. The note's stored total is the sum of its items.
    /// </summary>
    public class NotaDeDebitoRepository : RepositoryBase, INotaDeDebitoRepository
    {
        private IQueryable<NotaDeDebitoBO> QueryNotas
        {
            get
            {
                return from nota in Db.GetTable<NotaDeDebitoEntity>()
                       select new NotaDeDebitoBO
                       {
                           Id = nota.Id,
                           TimeStamp = nota.TimeStamp,
                           DataDeEmissao = nota.DataDeEmissao,
                           DataDeReferenciaInicial = nota.DataDeReferenciaInicial,
                           DataDeReferenciaFinal = nota.DataDeReferenciaFinal,
                           IdEmpresa = nota.IdEmpresa,
                           IdCliente = nota.IdCliente,
                           IdContaCredito = nota.IdContaCredito,
                           IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio,
                           IdCentroDeCusto = nota.IdCentroDeCusto,
                           ValorDoDesconto = nota.ValorDoDesconto,
                           Observacoes = nota.Observacoes,
                           NomeDoContato = nota.NomeDoContato
                       };
            }
        }

        /// <summary>
        /// Null when there is no such note.
        /// </summary>
        public NotaDeDebitoBO ConsultaNota(int idNotaDeDebito)
        {
            // Goes through ListaNotas so the note comes back with its items; an unknown id yields
            // an empty list and therefore null.
            return ListaNotas(new[] { idNotaDeDebito }).FirstOrDefault();
        }

        /// <summary>
        /// The note holding the reimbursable expense of the financial movement; null when none.
        /// </summary>
        public NotaDeDebitoBO ConsultaNotaVinculadaAMovimentacaoFinanceira(int idMovimentacao)
        {
            // The cast to int? makes "no matching item" come back as null instead of 0. Only items
            // whose Origem is exactly this text are considered; if several match, the first row
            // the database returns picks the note.
            var idNota = Db.GetTable<ItemDeNotaDeDebitoEntity>().Where(i => i.Origem == "Movimentação Financeira" && i.IdOrigem == idMovimentacao)
                .Select(i => (int?)i.IdNota).FirstOrDefault();
            return idNota.HasValue ? ConsultaNota(idNota.Value) : null;
        }

        public void ExcluiNota(int idNota)
        {
            var table = Db.GetTable<NotaDeDebitoEntity>();
            var entity = table.FirstOrDefault(n => n.Id == idNota);
            // The existence check comes first, so an unknown id throws without queuing any item
            // deletions.
            if (entity == null) throw new Exception("Nota de débito não encontrada!");
            var itens = Db.GetTable<ItemDeNotaDeDebitoEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdNota == idNota).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// The notes of the given ids, each with its items.
        /// </summary>
        public List<NotaDeDebitoBO> ListaNotas(IEnumerable<int> idsNotasOrigem)
        {
            // Duplicates are dropped and the ids are materialised for the Contains below; for
            // example {5, 3, 5} becomes [5, 3], and the notes come back as 3 then 5 because of the
            // OrderBy.
            var ids = idsNotasOrigem.Distinct().ToList();
            var notas = QueryNotas.Where(n => ids.Contains(n.Id)).OrderBy(n => n.Id).ToList();
            // The items of all requested notes come in one query; ToList runs it, and ToLookup
            // then groups the rows by IdNota in memory.
            var itens = Db.GetTable<ItemDeNotaDeDebitoEntity>().Where(i => ids.Contains(i.IdNota)).OrderBy(i => i.Id)
                .Select(i => new NotaDeDebitoBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdNota = i.IdNota,
                    DataDoDocumento = i.DataDoDocumento,
                    NumeroDoDocumento = i.NumeroDoDocumento,
                    IdFornecedor = i.IdFornecedor,
                    NomeDoFornecedor = i.NomeDoFornecedor,
                    Descricao = i.Descricao,
                    Valor = i.Valor,
                    Origem = i.Origem,
                    IdOrigem = i.IdOrigem
                }).ToList().ToLookup(i => i.IdNota);
            // A note without items gets an empty group from the lookup rather than an error;
            // requested ids with no stored note are simply absent from the result.
            foreach (var nota in notas)
                nota.AdicionaItens(itens[nota.Id]);
            return notas;
        }

        public void SalvaNota(NotaDeDebitoBO notaDeDebito)
        {
            SalvaNotas(new[] { notaDeDebito });
        }

        /// <summary>
        /// Queues each note and makes its items exactly those of the note; a new note is written
        /// first, so its items receive its id.
        /// </summary>
        public void SalvaNotas(IEnumerable<NotaDeDebitoBO> notasOrigem)
        {
            var table = Db.GetTable<NotaDeDebitoEntity>();
            var tableItens = Db.GetTable<ItemDeNotaDeDebitoEntity>();

            foreach (var nota in notasOrigem)
            {
                NotaDeDebitoEntity entity;
                if (nota.Id == 0)
                {
                    entity = new NotaDeDebitoEntity(); adapta(nota, entity);
                    table.InsertOnSubmit(entity); entity.PropertyChanged += nota.EntityChanged;
                    // The BO is subscribed just before this submit. Submitting writes the new
                    // note, and anything else pending on Db, so entity.Id holds the generated key
                    // before the items below copy it.
                    Db.SubmitChanges();
                }
                else
                {
                    entity = table.FirstOrDefault(n => n.Id == nota.Id);
                    if (entity == null) throw new Exception("Nota de débito não encontrada!");
                    adapta(nota, entity);
                    entity.PropertyChanged += nota.EntityChanged;
                }

                // For a note that was just inserted this finds nothing, so all of its items are
                // inserted.
                var gravados = tableItens.Where(i => i.IdNota == entity.Id).ToList();
                var idsItens = nota.Itens.Select(i => i.Id).ToList();
                // Stored items whose Id is missing from the BO are deleted. For example, stored
                // items 10, 11 and 12 against BO items 10, 12 and a new one with Id 0 deletes 11,
                // updates 10 and 12, and inserts the new one.
                tableItens.DeleteAllOnSubmit(gravados.Where(i => !idsItens.Contains(i.Id)));
                foreach (var item in nota.Itens)
                {
                    // This must be set before adapta, which copies IdNota onto the row, so that
                    // every item points at this note.
                    item.IdNota = entity.Id;
                    // The item.Id != 0 test keeps new items from matching; a non-zero Id that
                    // isn't among this note's stored items also finds nothing and gets a new row.
                    var entityItem = gravados.FirstOrDefault(i => i.Id == item.Id && item.Id != 0);
                    if (entityItem == null)
                    {
                        entityItem = new ItemDeNotaDeDebitoEntity();
                        tableItens.InsertOnSubmit(entityItem);
                    }
                    adapta(item, entityItem);
                    entityItem.PropertyChanged += item.EntityChanged;
                }
            }
        }

        private void adapta(NotaDeDebitoBO bo, NotaDeDebitoEntity entity)
        {
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.DataDeReferenciaInicial = bo.DataDeReferenciaInicial;
            entity.DataDeReferenciaFinal = bo.DataDeReferenciaFinal;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdCliente = bo.IdCliente;
            entity.IdContaCredito = bo.IdContaCredito;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdCentroDeCusto = bo.IdCentroDeCusto;
            entity.ValorTotal = bo.ValorTotal;
            entity.ValorDoDesconto = bo.ValorDoDesconto;
            entity.Observacoes = bo.Observacoes;
            entity.NomeDoContato = bo.NomeDoContato;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        private void adapta(NotaDeDebitoBO.Item bo, ItemDeNotaDeDebitoEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.DataDoDocumento = bo.DataDoDocumento;
            entity.NumeroDoDocumento = bo.NumeroDoDocumento;
            entity.IdFornecedor = bo.IdFornecedor;
            entity.NomeDoFornecedor = bo.NomeDoFornecedor;
            entity.Descricao = bo.Descricao;
            entity.Valor = bo.Valor;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
