/*
 * Reads and writes fixed-asset items, which form a tree: an item whose IdItemPrincipal holds
 * another item's id is a component of it. Consulta builds the tree under one item with one query
 * per level. Once CriaPool has loaded every item into pool, look-ups by id come only from memory
 * and Salva keeps the pool's entries current. Salva queues the item, its components and the
 * deletion of dropped components, while ExcluiItem and the bulk setters submit on the spot.
 * ConsultaUltimaLeituraDeHorimetroOdometro combines the fueling and meter-zeroing tables to give
 * an item's latest meter reading.
 */
using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Fixed-asset items, each read with its components (the items whose IdItemPrincipal is its
    /// id). After CriaPool the look-ups by id answer from memory.
    /// </summary>
    public class ItemDeImobilizadoRepository : RepositoryBase, IItemDeImobilizadoRepository
    {
        /// <summary>
        /// Null until CriaPool runs. From then on Consulta never queries the database, so an item
        /// not in the pool is reported as absent.
        /// </summary>
        private Dictionary<int, ItemDeImobilizadoBO> pool;

        /// <summary>
        /// Builds a flat BO per row with no components attached; Consulta and CriaPool add them.
        /// </summary>
        private IQueryable<ItemDeImobilizadoBO> QueryItens
        {
            get
            {
                return from item in Db.GetTable<ItemDeImobilizadoEntity>()
                       select new ItemDeImobilizadoBO
                       {
                           Id = item.Id,
                           TimeStamp = item.TimeStamp,
                           IdItemPrincipal = item.IdItemPrincipal,
                           IdEmpresa = item.IdEmpresa,
                           IdCategoria = item.IdCategoria,
                           Codigo = item.Codigo,
                           CodigoDeFrota = item.CodigoDeFrota,
                           Descricao = item.Descricao,
                           Marca = item.Marca,
                           Modelo = item.Modelo,
                           NumeroDeSerie = item.NumeroDeSerie,
                           Chassi = item.Chassi,
                           AnoDeFabricacao = item.AnoDeFabricacao,
                           DataDeAquisicao = item.DataDeAquisicao,
                           DataDaReforma = item.DataDaReforma,
                           IdContaContabil = item.IdContaContabil,
                           IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                           Quantidade = item.Quantidade,
                           Localizacao = item.Localizacao,
                           IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                           IdFazenda = item.IdFazenda,
                           ValorDeAquisicao = item.ValorDeAquisicao,
                           ValorAtual = item.ValorAtual,
                           Ativo = item.Ativo,
                           Observacoes = item.Observacoes,
                           ConsomeCombustivel = item.ConsomeCombustivel,
                           UnidadeDeTrabalho = item.UnidadeDeTrabalho,
                           TipoDeUso = item.TipoDeUso,
                           Potencia = item.Potencia,
                           Capacidade = item.Capacidade,
                           Cor = item.Cor,
                           Placa = item.Placa,
                           Renavam = item.Renavam,
                           Adquirido = item.Adquirido,
                           CpfCnpj = item.CpfCnpj,
                           ValorDeMercado = item.ValorDeMercado,
                           FrequenciaDeDepreciacao = item.FrequenciaDeDepreciacao,
                           VidaUtil = item.VidaUtil,
                           TaxaDeValorResidual = item.TaxaDeValorResidual,
                           IdContaContabilDepreciacao = item.IdContaContabilDepreciacao,
                           IdCentroDeCustoDepreciacao = item.IdCentroDeCustoDepreciacao,
                           RelacaoDePosse = item.RelacaoDePosse,
                           NumeroParcelasCiap = item.NumeroParcelasCiap,
                           IdInscricaoEstadual = item.IdInscricaoEstadual,
                           Funcao = item.Funcao,
                           IdItemDeNotaFiscalDeFornecedor = item.IdItemDeNotaFiscalDeFornecedor,
                           DescricaoDetalhada = item.DescricaoDetalhada,
                           CodigoNuntec = item.CodigoNuntec,
                           TipoDeContratacao = item.TipoDeContratacao,
                           IdProprietario = item.IdProprietario,
                           DataDeEntrada = item.DataDeEntrada,
                           NumeroNotaFiscalDeEntrada = item.NumeroNotaFiscalDeEntrada,
                           SerieNotaFiscalDeEntrada = item.SerieNotaFiscalDeEntrada,
                           DataDeSaida = item.DataDeSaida,
                           NumeroNotaFiscalDeSaida = item.NumeroNotaFiscalDeSaida,
                           SerieNotaFiscalDeSaida = item.SerieNotaFiscalDeSaida
                       };
            }
        }

        /// <summary>
        /// The item with its components; null when there is no such item.
        /// </summary>
        public ItemDeImobilizadoBO Consulta(int id)
        {
            if (pool != null)
            {
                ItemDeImobilizadoBO doPool;
                // With the pool, the shared BO is returned rather than a new one, and a missing id
                // gives null.
                return pool.TryGetValue(id, out doPool) ? doPool : null;
            }

            var item = QueryItens.FirstOrDefault(i => i.Id == id);
            if (item == null) return null;

            // Walks the tree one level at a time. Example: item 1 has components 2 and 3, and 3
            // has component 4. The first round gets 2 and 3 as children of 1; the second gets 4 as
            // a child of 3; the third finds no children of 4, and the loop ends.
            var pendentes = new List<ItemDeImobilizadoBO> { item };
            while (pendentes.Any())
            {
                var ids = pendentes.Select(i => i.Id).ToList();
                // One query per level, with components sorted by Codigo; each principal then takes
                // only those that point to it.
                var componentes = QueryItens.Where(i => i.IdItemPrincipal.HasValue && ids.Contains(i.IdItemPrincipal.Value)).OrderBy(i => i.Codigo).ToList();
                foreach (var principal in pendentes)
                    principal.AdicionaComponentes(componentes.Where(c => c.IdItemPrincipal == principal.Id));
                pendentes = componentes;
            }
            return item;
        }

        /// <summary>
        /// The hour meter or odometer of the item's latest fuel fill; 0 when it has none.
        /// </summary>
        public decimal ConsultaUltimaLeituraDeHorimetroOdometro(int idItemDeImobilizado)
        {
            // The latest fueling by DataReferencia; among fuelings on the same reference date, the
            // one with the highest reading wins. Example: two on the same date at 100 and 120 give
            // 120.
            var ultima = Db.GetTable<AbastecimentoDeCombustivelEntity>().Where(a => a.IdItemDeImobilizado == idItemDeImobilizado)
                .OrderByDescending(a => a.DataReferencia).ThenByDescending(a => a.HorimetroOdometro)
                .Select(a => new { a.DataReferencia, a.HorimetroOdometro }).FirstOrDefault();
            if (ultima == null) return 0m;
            // A zeroing dated after the last fueling brings the meter back to zero.
            var zerado = Db.GetTable<ZeramentoDeHorimetroOdometroEntity>().Any(z => z.IdItemDeImobilizado == idItemDeImobilizado && z.DataDeReferencia > ultima.DataReferencia);
            // Only a strictly later zeroing counts: one with the same DataDeReferencia as the last
            // fueling leaves the reading in place.
            return zerado ? 0m : ultima.HorimetroOdometro;
        }

        /// <summary>
        /// Reads every item once, with its components, for the look-ups that follow.
        /// </summary>
        public void CriaPool()
        {
            // All items, components included, are read in one query ordered by Codigo, so every
            // component list comes out in Codigo order.
            var itens = QueryItens.OrderBy(i => i.Codigo).ToList();
            foreach (var item in itens)
                item.AdicionaComponentes(itens.Where(c => c.IdItemPrincipal == item.Id));
            // Replaces any earlier pool. Every item is a key, whether principal or component.
            pool = itens.ToDictionary(i => i.Id);
        }

        public List<ItemDeImobilizadoBO> ListaItensAtivos()
        {
            // Active components are listed too, each as a flat BO without components; the pool is
            // not used.
            return QueryItens.Where(i => i.Ativo).OrderBy(i => i.Codigo).ToList();
        }

        /// <summary>
        /// Queues the item and its components; the components no longer in the list are deleted. A
        /// new item is written first, so its components receive its id.
        /// </summary>
        public void Salva(ItemDeImobilizadoBO item)
        {
            var table = Db.GetTable<ItemDeImobilizadoEntity>();
            ItemDeImobilizadoEntity entity;

            if (item.Id == 0)
            {
                entity = new ItemDeImobilizadoEntity(); adapta(item, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += item.EntityChanged;
                // Submits at once only when there are components, so the new row has its id before
                // they receive IdItemPrincipal below. This submit also sends every other change
                // already queued on Db. Without components, the insert waits for the caller's
                // SubmitChanges.
                if (item.Componentes.Any()) Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(i => i.Id == item.Id);
                if (entity == null) throw new Exception("Item não encontrado!");
                adapta(item, entity);
                entity.PropertyChanged += item.EntityChanged;

                // Components with Id 0 are new and cannot match a stored row, so only the stored
                // ids count.
                var idsComponentes = item.Componentes.Where(c => c.Id != 0).Select(c => c.Id).ToList();
                // Only direct components no longer listed are queued for deletion; rows under them
                // are not touched here. Example: with stored components 2, 3 and 4 and BO
                // components 2, 4 and a new one, 3 is deleted.
                var removidos = table.Where(i => i.IdItemPrincipal == item.Id && !idsComponentes.Contains(i.Id)).ToList();
                table.DeleteAllOnSubmit(removidos);
            }

            foreach (var componente in item.Componentes)
            {
                // For an existing item this is its own id; for a new one it is the id the submit
                // above produced.
                componente.IdItemPrincipal = entity.Id;
                // Each component goes through this same method, so its own components are matched,
                // inserted and deleted the same way. A new component with components of its own
                // triggers another submit.
                Salva(componente);
            }
            // A new item whose Id is still 0 here is not put in the pool.
            if (pool != null && item.Id != 0) pool[item.Id] = item;
        }

        /// <summary>
        /// Copies every stored column, IdItemPrincipal included; Id is never written here.
        /// </summary>
        private void adapta(ItemDeImobilizadoBO bo, ItemDeImobilizadoEntity entity)
        {
            entity.IdItemPrincipal = bo.IdItemPrincipal;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdCategoria = bo.IdCategoria;
            entity.Codigo = bo.Codigo;
            entity.CodigoDeFrota = bo.CodigoDeFrota;
            entity.Descricao = bo.Descricao;
            entity.Marca = bo.Marca;
            entity.Modelo = bo.Modelo;
            entity.NumeroDeSerie = bo.NumeroDeSerie;
            entity.Chassi = bo.Chassi;
            entity.AnoDeFabricacao = bo.AnoDeFabricacao;
            entity.DataDeAquisicao = bo.DataDeAquisicao;
            entity.DataDaReforma = bo.DataDaReforma;
            entity.IdContaContabil = bo.IdContaContabil;
            entity.IdUnidadeDeMedida = bo.IdUnidadeDeMedida;
            entity.Quantidade = bo.Quantidade;
            entity.Localizacao = bo.Localizacao;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdFazenda = bo.IdFazenda;
            entity.ValorDeAquisicao = bo.ValorDeAquisicao;
            entity.ValorAtual = bo.ValorAtual;
            entity.Ativo = bo.Ativo;
            entity.Observacoes = bo.Observacoes;
            entity.ConsomeCombustivel = bo.ConsomeCombustivel;
            entity.UnidadeDeTrabalho = bo.UnidadeDeTrabalho;
            entity.TipoDeUso = bo.TipoDeUso;
            entity.Potencia = bo.Potencia;
            entity.Capacidade = bo.Capacidade;
            entity.Cor = bo.Cor;
            entity.Placa = bo.Placa;
            entity.Renavam = bo.Renavam;
            entity.Adquirido = bo.Adquirido;
            entity.CpfCnpj = bo.CpfCnpj;
            entity.ValorDeMercado = bo.ValorDeMercado;
            entity.FrequenciaDeDepreciacao = bo.FrequenciaDeDepreciacao;
            entity.VidaUtil = bo.VidaUtil;
            entity.TaxaDeValorResidual = bo.TaxaDeValorResidual;
            entity.IdContaContabilDepreciacao = bo.IdContaContabilDepreciacao;
            entity.IdCentroDeCustoDepreciacao = bo.IdCentroDeCustoDepreciacao;
            entity.RelacaoDePosse = bo.RelacaoDePosse;
            entity.NumeroParcelasCiap = bo.NumeroParcelasCiap;
            entity.IdInscricaoEstadual = bo.IdInscricaoEstadual;
            entity.Funcao = bo.Funcao;
            entity.IdItemDeNotaFiscalDeFornecedor = bo.IdItemDeNotaFiscalDeFornecedor;
            entity.DescricaoDetalhada = bo.DescricaoDetalhada;
            entity.CodigoNuntec = bo.CodigoNuntec;
            entity.TipoDeContratacao = bo.TipoDeContratacao;
            entity.IdProprietario = bo.IdProprietario;
            entity.DataDeEntrada = bo.DataDeEntrada;
            entity.NumeroNotaFiscalDeEntrada = bo.NumeroNotaFiscalDeEntrada;
            entity.SerieNotaFiscalDeEntrada = bo.SerieNotaFiscalDeEntrada;
            entity.DataDeSaida = bo.DataDeSaida;
            entity.NumeroNotaFiscalDeSaida = bo.NumeroNotaFiscalDeSaida;
            entity.SerieNotaFiscalDeSaida = bo.SerieNotaFiscalDeSaida;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Deletes the item and its components.
        /// </summary>
        public void ExcluiItem(int idItem)
        {
            var table = Db.GetTable<ItemDeImobilizadoEntity>();
            var entity = table.FirstOrDefault(i => i.Id == idItem);
            if (entity == null) throw new Exception("Item não encontrado!");
            // Only direct components are deleted with the item. The submit then writes these
            // deletes together with anything queued earlier on Db.
            table.DeleteAllOnSubmit(table.Where(i => i.IdItemPrincipal == idItem).ToList());
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }

        /// <summary>
        /// Each setter changes one column on many items and submits at once, unlike Salva.
        /// </summary>
        public void SalvaFrequenciaDeDepreciacao(IEnumerable<int> idsItens, string frequencia) { atualiza(idsItens, i => i.FrequenciaDeDepreciacao = frequencia); }
        public void SalvaVidaUtil(IEnumerable<int> idsItens, int? vidaUtil) { atualiza(idsItens, i => i.VidaUtil = vidaUtil); }
        public void SalvaTaxaDeValorResidual(IEnumerable<int> idsItens, decimal? taxaDeValorResidual) { atualiza(idsItens, i => i.TaxaDeValorResidual = taxaDeValorResidual); }
        public void SalvaContaContabilDepreciacao(IEnumerable<int> idsItens, int? idContaContabilDepreciacao) { atualiza(idsItens, i => i.IdContaContabilDepreciacao = idContaContabilDepreciacao); }
        public void SalvaCentroDeCustoDepreciacao(IEnumerable<int> idsItens, int? idCentroDeCustoDepreciacao) { atualiza(idsItens, i => i.IdCentroDeCustoDepreciacao = idCentroDeCustoDepreciacao); }

        private void atualiza(IEnumerable<int> idsItens, Action<ItemDeImobilizadoEntity> altera)
        {
            // Ids are materialized once for the Contains; ids with no row are skipped without
            // error.
            var ids = idsItens.ToList();
            foreach (var entity in Db.GetTable<ItemDeImobilizadoEntity>().Where(i => ids.Contains(i.Id)).ToList()) altera(entity);
            // Submits at once, so these updates and anything else queued on Db are written before
            // the call returns.
            Db.SubmitChanges();
        }
    }
}
