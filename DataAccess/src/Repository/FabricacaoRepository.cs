/*
 * Reads, deletes and saves production runs together with their raw-material rows.
 * ConsultaFabricacao reads the run first and then its raw materials. ExcluiFabricacao queues the
 * child rows before the run. SalvaFabricacao updates the run and reconciles the child rows against
 * the BO by Id. Nothing reaches the database until the caller calls SubmitChanges, so new rows get
 * their Ids only then.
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
    /// Production runs with their raw materials. Saving queues the writes for the caller's
    /// SubmitChanges: a new run's Id reaches its raw materials through FabricacaoChanged, and from
    /// them the rows still waiting to be inserted.
    /// </summary>
    public class FabricacaoRepository : RepositoryBase, IFabricacaoRepository
    {
        /// <summary>
        /// The run with its raw materials; null when there is none.
        /// </summary>
        public FabricacaoBO ConsultaFabricacao(int id)
        {
            var fabricacao = (from f in Db.GetTable<FabricacaoEntity>()
                              where f.Id == id
                              select new FabricacaoBO
                              {
                                  Id = f.Id,
                                  TimeStamp = f.TimeStamp,
                                  Data = f.Data,
                                  NumeroProducao = f.NumeroProducao,
                                  IdProduto = f.IdProduto,
                                  IdLocalDeArmazenagemDoProduto = f.IdLocalDeArmazenagemDoProduto,
                                  IdLoteDeProduto = f.IdLoteDeProduto,
                                  QuantidadeDeProduto = f.QuantidadeDeProduto
                              }).FirstOrDefault();
            // With no run, the raw-material query is not run at all.
            if (fabricacao == null) return null;

            // Raw materials are read in ascending Id order and materialized before
            // AdicionaMateriasPrimas receives them. A run with none gets an empty list.
            fabricacao.AdicionaMateriasPrimas((from m in Db.GetTable<MateriaPrimaDeFabricacaoEntity>()
                                               where m.IdFabricacao == id
                                               orderby m.Id
                                               select new FabricacaoBO.MateriaPrimaBO
                                               {
                                                   Id = m.Id,
                                                   TimeStamp = m.TimeStamp,
                                                   IdFabricacao = m.IdFabricacao,
                                                   IdLocalDeArmazenagem = m.IdLocalDeArmazenagem,
                                                   IdItemDeEstoque = m.IdItemDeEstoque,
                                                   IdLote = m.IdLote,
                                                   Quantidade = m.Quantidade,
                                                   Rendimento = m.Rendimento
                                               }).ToList());
            return fabricacao;
        }

        /// <summary>
        /// Queues the deletion of the run and its raw materials.
        /// </summary>
        public void ExcluiFabricacao(int id)
        {
            var materiasPrimas = Db.GetTable<MateriaPrimaDeFabricacaoEntity>();
            // Raw materials are queued for deletion before the run. An id with no run queues
            // nothing for either table.
            materiasPrimas.DeleteAllOnSubmit(materiasPrimas.Where(m => m.IdFabricacao == id).ToList());
            var fabricacoes = Db.GetTable<FabricacaoEntity>();
            fabricacoes.DeleteAllOnSubmit(fabricacoes.Where(f => f.Id == id).ToList());
        }

        /// <summary>
        /// Writes the run and makes its stored raw materials exactly the BO's: new ones are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaFabricacao(FabricacaoBO bo)
        {
            var table = Db.GetTable<FabricacaoEntity>();
            FabricacaoEntity entity;
            if (bo.Id == 0)
            {
                entity = new FabricacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(f => f.Id == bo.Id);
                // A non-zero Id must still exist, so a deleted run throws here before any field is
                // touched.
                if (entity == null) throw new Exception("Fabricação não encontrada!");
            }
            entity.Data = bo.Data;
            entity.NumeroProducao = bo.NumeroProducao;
            entity.IdProduto = bo.IdProduto;
            entity.IdLocalDeArmazenagemDoProduto = bo.IdLocalDeArmazenagemDoProduto;
            entity.IdLoteDeProduto = bo.IdLoteDeProduto;
            entity.QuantidadeDeProduto = bo.QuantidadeDeProduto;
            Copia(bo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += bo.EntityChanged;

            var materiasPrimas = Db.GetTable<MateriaPrimaDeFabricacaoEntity>();
            // Holds the stored raw materials of this run, keyed by Id, and a new run has none to
            // read. Each row matched in the loop is removed, so whatever is left at the end is
            // exactly what the BO no longer holds.
            var gravadas = bo.Id == 0 ? new Dictionary<int, MateriaPrimaDeFabricacaoEntity>() : materiasPrimas.Where(m => m.IdFabricacao == bo.Id).ToDictionary(m => m.Id);
            foreach (var materiaPrima in bo.MateriasPrimas)
            {
                MateriaPrimaDeFabricacaoEntity linha;
                // Example: stored rows 5, 6 and 7, and BO raw materials with Ids 5, 0 and 9. Row 5
                // is updated in place. Ids 0 and 9 become new rows, since 9 is not among this
                // run's rows. Rows 6 and 7 are deleted after the loop.
                if (materiaPrima.Id == 0 || !gravadas.TryGetValue(materiaPrima.Id, out linha))
                {
                    linha = new MateriaPrimaDeFabricacaoEntity();
                    materiasPrimas.InsertOnSubmit(linha);
                }
                else
                    gravadas.Remove(materiaPrima.Id);
                // The BO's own IdFabricacao is copied here. The handler below rewrites it whenever
                // the raw material reports a change to IdFabricacao.
                linha.IdFabricacao = materiaPrima.IdFabricacao;
                linha.IdLocalDeArmazenagem = materiaPrima.IdLocalDeArmazenagem;
                linha.IdItemDeEstoque = materiaPrima.IdItemDeEstoque;
                linha.IdLote = materiaPrima.IdLote;
                linha.Quantidade = materiaPrima.Quantidade;
                linha.Rendimento = materiaPrima.Rendimento;
                Copia(materiaPrima.TimeStamp, linha.TimeStamp);

                // Per-iteration copies give each handler its own row and raw material. The handler
                // reacts only to the IdFabricacao property name.
                var registro = linha;
                var daFabricacao = materiaPrima;
                materiaPrima.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(daFabricacao.IdFabricacao)) registro.IdFabricacao = daFabricacao.IdFabricacao; };
                linha.PropertyChanged += materiaPrima.EntityChanged;
            }
            // Leftover stored rows, those the BO dropped, are queued for deletion.
            if (gravadas.Any()) materiasPrimas.DeleteAllOnSubmit(gravadas.Values);
        }

        /// <summary>
        /// Each BO goes through SalvaFabricacao in turn, and nothing is submitted between them.
        /// </summary>
        public void SalvaFabricacoes(IEnumerable<FabricacaoBO> bos)
        {
            foreach (var bo in bos)
                SalvaFabricacao(bo);
        }
    }
}
