/*
 * Reads a processing run and its products in two queries, and saves a run by adapting its rows in
 * the shared Db context without submitting. Saving also ties each BO to its rows in both
 * directions: the rows' PropertyChanged feeds the BOs' EntityChanged, and handlers on the BOs copy
 * later values back into the rows. Deletion queues the products and then the run.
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
    /// Processing runs with their products. Saving queues the writes for the caller's
    /// SubmitChanges: a new run's Id reaches its products through BeneficiamentoChanged, and from
    /// them the rows still waiting to be inserted; the values the stock update computes afterwards
    /// (ValorDaMateriaPrima, each product's Valor) follow into the rows for the next submit.
    /// </summary>
    public class BeneficiamentoRepository : RepositoryBase, IBeneficiamentoRepository
    {
        /// <summary>
        /// The run with its products; null when there is none.
        /// </summary>
        public BeneficiamentoBO ConsultaBeneficiamento(int id)
        {
            // The run header is read alone; the products follow in a second query only when the
            // run exists.
            var beneficiamento = (from b in Db.GetTable<BeneficiamentoEntity>()
                                  where b.Id == id
                                  select new BeneficiamentoBO
                                  {
                                      Id = b.Id,
                                      TimeStamp = b.TimeStamp,
                                      Data = b.Data,
                                      IdLocalDeArmazenagemDaMateriaPrima = b.IdLocalDeArmazenagemDaMateriaPrima,
                                      IdMateriaPrima = b.IdMateriaPrima,
                                      IdLoteDeMateriaPrima = b.IdLoteDeMateriaPrima,
                                      QuantidadeDeMateriaPrima = b.QuantidadeDeMateriaPrima,
                                      ValorDaMateriaPrima = b.ValorDaMateriaPrima
                                  }).FirstOrDefault();
            if (beneficiamento == null) return null;

            // Products come ordered by id.
            beneficiamento.AdicionaProdutos((from p in Db.GetTable<ProdutoDeBeneficiamentoEntity>()
                                             where p.IdBeneficiamento == id
                                             orderby p.Id
                                             select new BeneficiamentoBO.ProdutoBO
                                             {
                                                 Id = p.Id,
                                                 TimeStamp = p.TimeStamp,
                                                 IdBeneficiamento = p.IdBeneficiamento,
                                                 IdLocalDeArmazenagem = p.IdLocalDeArmazenagem,
                                                 IdItemDeEstoque = p.IdItemDeEstoque,
                                                 IdLote = p.IdLote,
                                                 Quantidade = p.Quantidade,
                                                 QuantidadeEmUnidadesBasicas = p.QuantidadeEmUnidadesBasicas,
                                                 Rendimento = p.Rendimento,
                                                 Valor = p.Valor
                                             }).ToList());
            return beneficiamento;
        }

        /// <summary>
        /// Queues the deletion of the run and its products.
        /// </summary>
        public void ExcluiBeneficiamento(int id)
        {
            // An id with no rows queues nothing. Products are queued ahead of their run.
            var produtos = Db.GetTable<ProdutoDeBeneficiamentoEntity>();
            produtos.DeleteAllOnSubmit(produtos.Where(p => p.IdBeneficiamento == id).ToList());
            var beneficiamentos = Db.GetTable<BeneficiamentoEntity>();
            beneficiamentos.DeleteAllOnSubmit(beneficiamentos.Where(b => b.Id == id).ToList());
        }

        /// <summary>
        /// Writes the run and makes its stored products exactly the BO's: new ones are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaBeneficiamento(BeneficiamentoBO bo)
        {
            var table = Db.GetTable<BeneficiamentoEntity>();
            BeneficiamentoEntity entity;
            if (bo.Id == 0)
            {
                // A new run is queued but not submitted here, so its Id stays 0 until the caller
                // submits.
                entity = new BeneficiamentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(b => b.Id == bo.Id);
                if (entity == null) throw new Exception("Beneficiamento não encontrado!");
            }
            adapta(bo, entity);
            Copia(bo.TimeStamp, entity.TimeStamp);
            var registroDoBeneficiamento = entity;
            // The handler stays on the BO after this call. Any later change to ValorDaMateriaPrima
            // is copied into this row, so the next SubmitChanges on the same context writes it.
            bo.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(bo.ValorDaMateriaPrima)) registroDoBeneficiamento.ValorDaMateriaPrima = bo.ValorDaMateriaPrima; };
            entity.PropertyChanged += bo.EntityChanged;

            var produtos = Db.GetTable<ProdutoDeBeneficiamentoEntity>();
            // A new run has no stored products, so the query is skipped. Otherwise the stored
            // products are keyed by id.
            var gravados = bo.Id == 0 ? new Dictionary<int, ProdutoDeBeneficiamentoEntity>() : produtos.Where(p => p.IdBeneficiamento == bo.Id).ToDictionary(p => p.Id);
            foreach (var produto in bo.Produtos)
            {
                ProdutoDeBeneficiamentoEntity linha;
                // An id of 0, or one not stored for this run, gives a new row. A matched id is
                // removed from gravados, so whatever is left after the loop is stored but no
                // longer in the BO. For example, with stored products 10, 11 and 12 against BO
                // products 10, 12 and a new one, 11 is deleted and one row is inserted. A product
                // id repeated in the BO finds its entry already removed the second time and
                // becomes a new row.
                if (produto.Id == 0 || !gravados.TryGetValue(produto.Id, out linha))
                {
                    linha = new ProdutoDeBeneficiamentoEntity();
                    produtos.InsertOnSubmit(linha);
                }
                else
                    gravados.Remove(produto.Id);
                adapta(produto, linha);
                Copia(produto.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var doBeneficiamento = produto;
                // Only IdBeneficiamento and Valor are copied back into the row after this call;
                // other properties changed later do not reach it.
                produto.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(doBeneficiamento.IdBeneficiamento)) registro.IdBeneficiamento = doBeneficiamento.IdBeneficiamento;
                    if (e.PropertyName == nameof(doBeneficiamento.Valor)) registro.Valor = doBeneficiamento.Valor;
                };
                linha.PropertyChanged += produto.EntityChanged;
            }
            // Stored products left unmatched are queued for deletion.
            if (gravados.Any()) produtos.DeleteAllOnSubmit(gravados.Values);
        }

        /// <summary>
        /// Id and TimeStamp are not copied here; SalvaBeneficiamento passes the timestamp through
        /// Copia.
        /// </summary>
        private static void adapta(BeneficiamentoBO bo, BeneficiamentoEntity entity)
        {
            entity.Data = bo.Data;
            entity.IdLocalDeArmazenagemDaMateriaPrima = bo.IdLocalDeArmazenagemDaMateriaPrima;
            entity.IdMateriaPrima = bo.IdMateriaPrima;
            entity.IdLoteDeMateriaPrima = bo.IdLoteDeMateriaPrima;
            entity.QuantidadeDeMateriaPrima = bo.QuantidadeDeMateriaPrima;
            entity.ValorDaMateriaPrima = bo.ValorDaMateriaPrima;
        }

        private static void adapta(BeneficiamentoBO.ProdutoBO produto, ProdutoDeBeneficiamentoEntity linha)
        {
            // For a new run, this copies whatever IdBeneficiamento the product holds before the
            // run has an id. The handler in SalvaBeneficiamento updates the row once that property
            // changes.
            linha.IdBeneficiamento = produto.IdBeneficiamento;
            linha.IdLocalDeArmazenagem = produto.IdLocalDeArmazenagem;
            linha.IdItemDeEstoque = produto.IdItemDeEstoque;
            linha.IdLote = produto.IdLote;
            linha.Quantidade = produto.Quantidade;
            linha.QuantidadeEmUnidadesBasicas = produto.QuantidadeEmUnidadesBasicas;
            linha.Rendimento = produto.Rendimento;
            linha.Valor = produto.Valor;
        }
    }
}
