/*
 * Reads and writes stock movements through the data context; QueryMovimentos is the projection
 * that the readers filter and sort, each into one SQL query. The projection and adapta convert
 * between the stored columns and the BO in both directions. Saves and deletes only queue changes,
 * so nothing is written before the caller's SubmitChanges. Movements are grouped by the Origem
 * text plus IdOrigem, which several methods use to find or remove all movements of one source
 * record.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stock movements (entries and exits of an item in a storage location), each raised by an
    /// origin record. A weighing Id of 0 stands for none.
    /// </summary>
    public class MovimentoDeEstoqueRepository : RepositoryBase, IMovimentoDeEstoqueRepository
    {
        public IQueryable<MovimentoDeEstoqueBO> QueryMovimentos
        {
            get
            {
                return from m in Db.GetTable<MovimentoDeEstoque>()
                       select new MovimentoDeEstoqueBO
                       {
                           Id = m.Id,
                           TimeStamp = m.TimeStamp,
                           DataReferencia = m.DataReferencia ?? DateTime.MinValue,
                           DataEHora = m.DataEHora,
                           Historico = m.Historico,
                           NumeroDocumento = m.NumeroDocumento,
                           Origem = m.Origem,
                           IdOrigem = m.IdOrigem,
                           Natureza = m.Natureza,
                           IdItem = m.IdItem,
                           IdLocal = m.IdLocal,
                           IdLote = m.IdLote,
                           IdPesagem = m.IdPesagem == 0 ? null : m.IdPesagem,
                           IdUnidadeDeMedida = m.IdUnidadeDeMedida,
                           IdUnidadeDeVolume = m.IdUnidadeDeVolume,
                           IdUsuario = m.IdUsuario,
                           Quantidade = m.Quantidade,
                           NumeroDeVolumes = m.NumeroDeVolumes,
                           Multiplo = m.Multiplo,
                           Valor = m.Valor,
                           CustoMedio = m.CustoMedio
                       };
            }
        }

        /// <summary>
        /// Null when there is no such movement.
        /// </summary>
        public MovimentoDeEstoqueBO Consulta(int idMovimento)
        {
            return QueryMovimentos.FirstOrDefault(m => m.Id == idMovimento);
        }

        /// <summary>
        /// The first movement of the origin record; null when it has none.
        /// </summary>
        public MovimentoDeEstoqueBO Consulta(string origem, int idOrigem)
        {
            // Sorted by Id, so among several movements the lowest Id is returned.
            return QueryMovimentos.Where(m => m.Origem == origem && m.IdOrigem == idOrigem).OrderBy(m => m.Id).FirstOrDefault();
        }

        public List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, int idOrigem)
        {
            return QueryMovimentos.Where(m => m.Origem == origem && m.IdOrigem == idOrigem).OrderBy(m => m.Id).ToList();
        }

        public List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, IEnumerable<int> idsOrigens)
        {
            // Materialized so Contains becomes an SQL IN list; an empty list matches nothing.
            var ids = idsOrigens.ToList();
            return QueryMovimentos.Where(m => m.Origem == origem && ids.Contains(m.IdOrigem)).OrderBy(m => m.Id).ToList();
        }

        /// <summary>
        /// The earliest reference date of the item's movements in any of the locations; null when
        /// it never moved there.
        /// </summary>
        public DateTime? ConsultaMenorDataDeReferencia(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque)
        {
            var ids = idsLocaisDeArmazenagem.ToList();
            // Reads the raw column, not the projection, so rows without a reference date are
            // ignored by the SQL MIN. When no row matches, the result is null rather than an
            // exception.
            return Db.GetTable<MovimentoDeEstoque>().Where(m => ids.Contains(m.IdLocal) && m.IdItem == idItemDeEstoque).Select(m => m.DataReferencia).Min();
        }

        /// <summary>
        /// The stock movements of a service order ("Ordem de serviço"), with the names of the item
        /// and of the user who made them.
        /// </summary>
        public List<BalancoDeOrdemDeServicoDTO.Movimento> ListaMovimentosDeOrdemDeServico(int idOrdemDeServico)
        {
            // Left joins keep a movement whose item or user row is missing, with null names. Only
            // rows whose Origem is exactly "Ordem de serviço" are read.
            return (from m in Db.GetTable<MovimentoDeEstoque>()
                    join item in Db.GetTable<ItemDeEstoqueEntity>() on m.IdItem equals item.Id into itens
                    from item in itens.DefaultIfEmpty()
                    join usuario in Db.GetTable<UsuarioEntity>() on m.IdUsuario equals usuario.Id into usuarios
                    from usuario in usuarios.DefaultIfEmpty()
                    where m.Origem == "Ordem de serviço" && m.IdOrigem == idOrdemDeServico
                    orderby m.DataReferencia, m.Id
                    select new BalancoDeOrdemDeServicoDTO.Movimento
                    {
                        IdMovimento = m.Id,
                        DataReferencia = m.DataReferencia,
                        Natureza = m.Natureza,
                        NomeDoUsuario = usuario.Nome,
                        IdItem = m.IdItem,
                        NomeDoItem = item.Nome
                    }).ToList();
        }

        public void SalvaMovimentos(IEnumerable<MovimentoDeEstoqueBO> movimentos)
        {
            // Each movement is queued in turn; a missing Id throws and leaves the earlier ones
            // queued.
            foreach (var movimento in movimentos) SalvaMovimento(movimento);
        }

        public void SalvaMovimento(MovimentoDeEstoqueBO movimento)
        {
            var table = Db.GetTable<MovimentoDeEstoque>();

            // Id 0 marks a new movement: adapta fills it, it is queued for insertion and gets its
            // Id only at SubmitChanges. EntityChanged is attached after adapta, so only later
            // changes reach the BO.
            if (movimento.Id == 0)
            {
                var entity = new MovimentoDeEstoque(); adapta(movimento, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += movimento.EntityChanged;
            }
            else
            {
                // A stored movement must still be in the table, or the save throws before anything
                // of it is queued.
                var entity = table.FirstOrDefault(m => m.Id == movimento.Id);
                if (entity == null) throw new Exception("Movimento de estoque não encontrado!");
                adapta(movimento, entity);
                entity.PropertyChanged += movimento.EntityChanged;
            }
        }

        public void ExcluiMovimento(int idMovimento)
        {
            var table = Db.GetTable<MovimentoDeEstoque>();
            var entity = table.FirstOrDefault(m => m.Id == idMovimento);
            // One missing movement throws here, while the ExcluiMovimentos overloads just queue
            // nothing for ids without rows.
            if (entity == null) throw new Exception("Movimento de estoque não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void ExcluiMovimentos(IEnumerable<int> idsMovimentos)
        {
            // Materialized so the ids go to SQL as an IN list.
            var ids = idsMovimentos.ToList();
            var table = Db.GetTable<MovimentoDeEstoque>();
            table.DeleteAllOnSubmit(table.Where(m => ids.Contains(m.Id)).ToList());
        }

        public void ExcluiMovimentos(string origem, int idOrigem)
        {
            var table = Db.GetTable<MovimentoDeEstoque>();
            table.DeleteAllOnSubmit(table.Where(m => m.Origem == origem && m.IdOrigem == idOrigem).ToList());
        }

        public void ExcluiMovimentos(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            var table = Db.GetTable<MovimentoDeEstoque>();
            table.DeleteAllOnSubmit(table.Where(m => m.Origem == origem && ids.Contains(m.IdOrigem)).ToList());
        }

        /// <summary>
        /// Copies every BO field onto the row, turning a null weighing into 0. Both TimeStamps go
        /// to Copia, for new and stored rows alike.
        /// </summary>
        private void adapta(MovimentoDeEstoqueBO bo, MovimentoDeEstoque entity)
        {
            entity.DataReferencia = bo.DataReferencia;
            entity.DataEHora = bo.DataEHora;
            entity.Historico = bo.Historico;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.Natureza = bo.Natureza;
            entity.IdItem = bo.IdItem;
            entity.IdLocal = bo.IdLocal;
            entity.IdLote = bo.IdLote;
            entity.IdPesagem = bo.IdPesagem ?? 0;
            entity.IdUnidadeDeMedida = bo.IdUnidadeDeMedida;
            entity.IdUnidadeDeVolume = bo.IdUnidadeDeVolume;
            entity.IdUsuario = bo.IdUsuario;
            entity.Quantidade = bo.Quantidade;
            entity.NumeroDeVolumes = bo.NumeroDeVolumes;
            entity.Multiplo = (int)bo.Multiplo;
            entity.Valor = bo.Valor;
            entity.CustoMedio = bo.CustoMedio;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Reverses the stock movements the supplier invoice made (its entries and the exits of its
        /// transfers); the caller's SubmitChanges writes it.
        /// </summary>
        public void EstornaEntradasEmEstoque(NotaFiscalDeCompraDTO nota)
        {
            // Only nota.Id is read. The reversal is a deletion: every movement under the origin
            // "NotaFiscalDeFornecedor" with that Id is queued, and no reversing movement is
            // written.
            ExcluiMovimentos("NotaFiscalDeFornecedor", nota.Id);
        }
    }
}
