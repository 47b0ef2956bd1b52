/*
 * Reads and writes stock items, one row per item with names, codes, tax data, units and weighing
 * flags. The row also holds fuel columns, which the BO keeps apart in InfoCombustivel. Consulta
 * answers from a per-repository cache filled on first read, while ConsultaSemUsarCache and Lista
 * always query the table and return fresh objects. Salva and Exclui drop the item from the cache
 * and only queue their changes, so the row changes only when the caller submits. adapta is the one
 * place where BO fields are copied onto the row.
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
    /// Stock items, with the fuel data (ANP code and name, ICMS ad rem rate, Nuntec code) kept on
    /// the item's row. Saving queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class ItemDeEstoqueRepository : RepositoryBase, IItemDeEstoqueRepository
    {
        /// <summary>
        /// Each read builds a new BO with InfoCombustivel always set, even when the fuel columns
        /// are empty, so read items never have a null InfoCombustivel.
        /// </summary>
        private IQueryable<ItemDeEstoqueBO> Query
        {
            get
            {
                return from e in Db.GetTable<ItemDeEstoqueEntity>()
                       select new ItemDeEstoqueBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Ativo = e.Ativo,
                           IdTipo = e.IdTipo,
                           IdGrupo = e.IdGrupo,
                           Codigo = e.Codigo,
                           IdUnidade = e.IdUnidade,
                           PrecoReferenciaDescontoFrete = e.PrecoReferenciaDescontoFrete,
                           IdCultura = e.IdCultura,
                           ExigeRequisicao = e.ExigeRequisicao,
                           EstoqueMinimo = e.EstoqueMinimo,
                           DeduzirDescontos = e.DeduzirDescontos,
                           ReferenciaAlternativa = e.ReferenciaAlternativa,
                           Aplicacao = e.Aplicacao,
                           GTIN = e.GTIN,
                           ControlarEstoquePorLote = e.ControlarEstoquePorLote,
                           PesagemHabilitada = e.PesagemHabilitada,
                           PesagemObrigatoria = e.PesagemObrigatoria,
                           CodigoNcm = e.CodigoNcm,
                           OrigemMercadoria = e.OrigemMercadoria,
                           IdUnidadeDeMedidaTributavel = e.IdUnidadeDeMedidaTributavel,
                           CodigoSped = e.CodigoSped,
                           CodigoExcecaoIpi = e.CodigoExcecaoIpi,
                           IdServicoISS = e.IdServicoISS,
                           AliquotaIcms = e.AliquotaIcms,
                           Cest = e.Cest,
                           IdClasseDeIngrediente = e.IdClasseDeIngrediente,
                           CustoUnitarioEstimado = e.CustoUnitarioEstimado,
                           IdCategoriaDeRacao = e.IdCategoriaDeRacao,
                           InfoCombustivel = new ItemDeEstoqueBO.InfoCombustivelBO
                           {
                               CodigoAnp = e.CodigoAnp,
                               NomeAnp = e.NomeAnp,
                               AliquotaIcmsAdRem = e.AliquotaIcmsAdRem,
                               CodigoNuntec = e.CodigoNuntec
                           }
                       };
            }
        }

        /// <summary>
        /// Keyed by item id. Only found items are stored, so a missing id is queried again on every
        /// call.
        /// </summary>
        private readonly Dictionary<int, ItemDeEstoqueBO> cache = new Dictionary<int, ItemDeEstoqueBO>();

        /// <summary>
        /// Null when there is no such item. The item read is kept for the life of this repository
        /// (the same object on every call, so the repository a caller hands it stays with it);
        /// saving or deleting it drops it.
        /// </summary>
        public ItemDeEstoqueBO Consulta(int idItemDeEstoque)
        {
            // A hit returns the very object handed out before, with any changes callers have made
            // to it.
            if (cache.ContainsKey(idItemDeEstoque)) return cache[idItemDeEstoque];

            var item = ConsultaSemUsarCache(idItemDeEstoque);
            // A null result is not kept, so an item inserted later can still be found.
            if (item != null) cache[idItemDeEstoque] = item;
            return item;
        }

        public ItemDeEstoqueBO ConsultaSemUsarCache(int id)
        {
            // Always queries the table and leaves the cache as it is, so the result is a separate
            // object from any cached one.
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Exclui(int id)
        {
            var table = Db.GetTable<ItemDeEstoqueEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Item de estoque não encontrado!");
            table.DeleteOnSubmit(entity);
            // The cache entry is dropped only after the row was found; a missing id throws and
            // leaves the cache as it is.
            cache.Remove(id);
        }

        public List<ItemDeEstoqueBO> Lista()
        {
            // All items, active or not, ordered by Nome; these are new objects, not the cached
            // ones.
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void Salva(ItemDeEstoqueBO itemDeEstoque)
        {
            var table = Db.GetTable<ItemDeEstoqueEntity>();
            // Dropped first, so the next Consulta reads the item again instead of returning the BO
            // it handed out before. This happens even when the save then throws because the row is
            // missing.
            cache.Remove(itemDeEstoque.Id);
            // Id 0 is a new item queued for insert; any other id must already have a row.
            if (itemDeEstoque.Id == 0)
            {
                var entity = new ItemDeEstoqueEntity(); adapta(itemDeEstoque, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += itemDeEstoque.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == itemDeEstoque.Id);
                if (entity == null) throw new Exception("Item de estoque não encontrado!");
                adapta(itemDeEstoque, entity);
                // The BO hears the row's later changes through EntityChanged, as for a new item.
                entity.PropertyChanged += itemDeEstoque.EntityChanged;
            }
        }

        private void adapta(ItemDeEstoqueBO bo, ItemDeEstoqueEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Ativo = bo.Ativo;
            entity.IdTipo = bo.IdTipo;
            entity.IdGrupo = bo.IdGrupo;
            entity.Codigo = bo.Codigo;
            entity.IdUnidade = bo.IdUnidade;
            entity.PrecoReferenciaDescontoFrete = bo.PrecoReferenciaDescontoFrete;
            entity.IdCultura = bo.IdCultura;
            entity.ExigeRequisicao = bo.ExigeRequisicao;
            entity.EstoqueMinimo = bo.EstoqueMinimo;
            entity.DeduzirDescontos = bo.DeduzirDescontos;
            entity.ReferenciaAlternativa = bo.ReferenciaAlternativa;
            entity.Aplicacao = bo.Aplicacao;
            entity.GTIN = bo.GTIN;
            entity.ControlarEstoquePorLote = bo.ControlarEstoquePorLote;
            entity.PesagemHabilitada = bo.PesagemHabilitada;
            entity.PesagemObrigatoria = bo.PesagemObrigatoria;
            entity.CodigoNcm = bo.CodigoNcm;
            entity.OrigemMercadoria = bo.OrigemMercadoria;
            entity.IdUnidadeDeMedidaTributavel = bo.IdUnidadeDeMedidaTributavel;
            entity.CodigoSped = bo.CodigoSped;
            entity.CodigoExcecaoIpi = bo.CodigoExcecaoIpi;
            entity.IdServicoISS = bo.IdServicoISS;
            entity.AliquotaIcms = bo.AliquotaIcms;
            entity.Cest = bo.Cest;
            entity.IdClasseDeIngrediente = bo.IdClasseDeIngrediente;
            entity.CustoUnitarioEstimado = bo.CustoUnitarioEstimado;
            entity.IdCategoriaDeRacao = bo.IdCategoriaDeRacao;
            // A null InfoCombustivel leaves the four fuel columns as they were: the stored values
            // for an update, the new row's defaults for an insert.
            if (bo.InfoCombustivel != null)
            {
                entity.CodigoAnp = bo.InfoCombustivel.CodigoAnp;
                entity.NomeAnp = bo.InfoCombustivel.NomeAnp;
                entity.AliquotaIcmsAdRem = bo.InfoCombustivel.AliquotaIcmsAdRem;
                entity.CodigoNuntec = bo.InfoCombustivel.CodigoNuntec;
            }
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
