/*
 * Reads and saves quotation maps, each made of its suppliers, its quoted lines and, under each
 * line, the prices offered by suppliers. Reading issues one query per level and joins prices to
 * lines in memory. Saving settles the map's Id first, so suppliers and lines are tied to it
 * directly, then runs salvaFornecedores and salvaCotacoes. Each of these matches BO children to
 * stored rows by Id, queues inserts for Id 0 and queues deletes for stored rows left over.
 * Deleting queues prices, lines, suppliers and the map in that order, and nothing is written until
 * the caller's SubmitChanges.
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
    /// Quotation maps: the suppliers asked, the quoted lines and each supplier's price for each
    /// line. Saving queues the writes for the caller's SubmitChanges: a new map's Id reaches its
    /// suppliers and lines through MapaChanged, and a new line's Id reaches its prices, and from
    /// them the rows still waiting to be inserted.
    /// </summary>
    public class MapaDeCotacoesRepository : RepositoryBase, IMapaDeCotacoesRepository
    {
        /// <summary>
        /// The map with its suppliers, lines and prices; null when there is none.
        /// </summary>
        public MapaDeCotacoesBO ConsultaMapa(int idMapa)
        {
            // A missing map returns before any of the child queries run.
            var mapa = (from m in Db.GetTable<MapaDeCotacoesEntity>()
                        where m.Id == idMapa
                        select new MapaDeCotacoesBO
                        {
                            Id = m.Id,
                            TimeStamp = m.TimeStamp,
                            DataDeCriacao = m.DataDeCriacao,
                            Titulo = m.Titulo,
                            IdRequisicao = m.IdRequisicao
                        }).FirstOrDefault();
            if (mapa == null) return null;

            // Suppliers follow Sequencia, and Id breaks ties between equal sequences.
            mapa.AdicionaFornecedores((from f in Db.GetTable<FornecedorDeMapaDeCotacoesEntity>()
                                       where f.IdMapa == idMapa
                                       orderby f.Sequencia, f.Id
                                       select new MapaDeCotacoesBO.FornecedorBO
                                       {
                                           Id = f.Id,
                                           TimeStamp = f.TimeStamp,
                                           IdMapa = f.IdMapa,
                                           IdFornecedor = f.IdFornecedor,
                                           Sequencia = f.Sequencia,
                                           NomeDoContato = f.NomeDoContato
                                       }).ToList());

            var cotacoes = (from c in Db.GetTable<CotacaoEntity>()
                            where c.IdMapa == idMapa
                            orderby c.Id
                            select new MapaDeCotacoesBO.CotacaoBO
                            {
                                Id = c.Id,
                                TimeStamp = c.TimeStamp,
                                IdMapa = c.IdMapa,
                                IdItemDeRequisicao = c.IdItemDeRequisicao,
                                IdItemDeEstoque = c.IdItemDeEstoque,
                                Discriminacao = c.Discriminacao,
                                IdUnidadeDeMedida = c.IdUnidadeDeMedida,
                                Quantidade = c.Quantidade
                            }).ToList();
            var idsCotacoes = cotacoes.Select(c => c.Id).ToList();
            // All prices of the map's lines come from a single query on the list of line Ids, and
            // an empty list matches none. ToList runs the query in the database, and ToLookup then
            // groups the results in memory by line.
            var precos = (from p in Db.GetTable<PrecoDeCotacaoEntity>()
                          where idsCotacoes.Contains(p.IdCotacao)
                          orderby p.Id
                          select new MapaDeCotacoesBO.PrecoBO
                          {
                              Id = p.Id,
                              TimeStamp = p.TimeStamp,
                              IdCotacao = p.IdCotacao,
                              IdFornecedor = p.IdFornecedor,
                              ValorUnitario = p.ValorUnitario,
                              Frete = p.Frete,
                              Seguro = p.Seguro,
                              OutrasDespesas = p.OutrasDespesas,
                              Icms = p.Icms,
                              Ipi = p.Ipi,
                              Desconto = p.Desconto,
                              Preco = p.Preco,
                              Quantidade = p.Quantidade
                          }).ToList().ToLookup(p => p.IdCotacao);

            foreach (var cotacao in cotacoes)
                cotacao.AdicionaPrecos(precos[cotacao.Id]);
            mapa.AdicionaCotacoes(cotacoes);
            return mapa;
        }

        public void ExcluiMapa(int id)
        {
            var table = Db.GetTable<MapaDeCotacoesEntity>();
            var entity = table.FirstOrDefault(m => m.Id == id);
            // An unknown id throws before anything is queued.
            if (entity == null) throw new Exception("Mapa de cotações não encontrado!");

            var cotacoes = Db.GetTable<CotacaoEntity>();
            // The lines are loaded once and reused both for collecting their Ids and for their own
            // deletion.
            var listaDeCotacoes = cotacoes.Where(c => c.IdMapa == id).ToList();
            var idsCotacoes = listaDeCotacoes.Select(c => c.Id).ToList();
            var precos = Db.GetTable<PrecoDeCotacaoEntity>();
            // Children are queued before their parents: prices, then lines, then suppliers, then
            // the map.
            precos.DeleteAllOnSubmit(precos.Where(p => idsCotacoes.Contains(p.IdCotacao)).ToList());
            cotacoes.DeleteAllOnSubmit(listaDeCotacoes);
            var fornecedores = Db.GetTable<FornecedorDeMapaDeCotacoesEntity>();
            fornecedores.DeleteAllOnSubmit(fornecedores.Where(f => f.IdMapa == id).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the map and makes its stored suppliers, lines and prices exactly the BO's: new
        /// ones are added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaMapa(MapaDeCotacoesBO mapa)
        {
            var table = Db.GetTable<MapaDeCotacoesEntity>();
            MapaDeCotacoesEntity entity;

            if (mapa.Id == 0)
            {
                // A new map is given its Id from ProximoId before submission, and the BO gets it
                // too, so both helpers below can write mapa.Id into every supplier and line.
                entity = new MapaDeCotacoesEntity { Id = ProximoId<MapaDeCotacoesEntity>() };
                table.InsertOnSubmit(entity);
                mapa.Id = entity.Id;
            }
            else
            {
                entity = table.FirstOrDefault(m => m.Id == mapa.Id);
                if (entity == null) throw new Exception("Mapa de cotações não encontrado!");
            }
            entity.DataDeCriacao = mapa.DataDeCriacao;
            entity.Titulo = mapa.Titulo;
            entity.IdRequisicao = mapa.IdRequisicao;
            Copia(mapa.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += mapa.EntityChanged;

            // Both helpers read mapa.Id, so they must run after the Id has been settled above.
            salvaFornecedores(mapa);
            salvaCotacoes(mapa);
        }

        private void salvaFornecedores(MapaDeCotacoesBO mapa)
        {
            var table = Db.GetTable<FornecedorDeMapaDeCotacoesEntity>();
            // Stored supplier rows of the map are keyed by Id. Each match is removed, and the
            // remainder is deleted at the end.
            var gravados = mapa.Id == 0 ? new Dictionary<int, FornecedorDeMapaDeCotacoesEntity>() : table.Where(f => f.IdMapa == mapa.Id).ToDictionary(f => f.Id);

            foreach (var fornecedor in mapa.Fornecedores)
            {
                // Every supplier is tied to this map, whatever IdMapa the BO held before.
                fornecedor.IdMapa = mapa.Id;
                FornecedorDeMapaDeCotacoesEntity linha;
                if (fornecedor.Id == 0)
                {
                    linha = new FornecedorDeMapaDeCotacoesEntity();
                    table.InsertOnSubmit(linha);
                }
                else
                {
                    // An Id that is not among this map's stored suppliers, or one seen twice,
                    // throws.
                    if (!gravados.TryGetValue(fornecedor.Id, out linha)) throw new Exception(string.Format("Fornecedor {0} do mapa não encontrado!", fornecedor.Id));
                    gravados.Remove(fornecedor.Id);
                }
                linha.IdMapa = fornecedor.IdMapa;
                linha.IdFornecedor = fornecedor.IdFornecedor;
                linha.Sequencia = fornecedor.Sequencia;
                linha.NomeDoContato = fornecedor.NomeDoContato;
                Copia(fornecedor.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var fornecedorDoMapa = fornecedor;
                // Only later IdMapa changes flow from the supplier BO to its row; the row's own
                // changes reach the BO through EntityChanged.
                fornecedor.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(fornecedorDoMapa.IdMapa)) registro.IdMapa = fornecedorDoMapa.IdMapa; };
                linha.PropertyChanged += fornecedor.EntityChanged;
            }

            if (gravados.Any()) table.DeleteAllOnSubmit(gravados.Values);
        }

        private void salvaCotacoes(MapaDeCotacoesBO mapa)
        {
            var table = Db.GetTable<CotacaoEntity>();
            var tabelaDePrecos = Db.GetTable<PrecoDeCotacaoEntity>();
            // Stored lines of the map are keyed by Id, and every stored price of those lines is
            // keyed by price Id. With no stored lines, the price query is skipped.
            var gravadas = mapa.Id == 0 ? new Dictionary<int, CotacaoEntity>() : table.Where(c => c.IdMapa == mapa.Id).ToDictionary(c => c.Id);
            var idsGravadas = gravadas.Keys.ToList();
            var precosGravados = idsGravadas.Any() ? tabelaDePrecos.Where(p => idsGravadas.Contains(p.IdCotacao)).ToDictionary(p => p.Id) : new Dictionary<int, PrecoDeCotacaoEntity>();

            foreach (var cotacao in mapa.Cotacoes)
            {
                // Every line is tied to this map, overwriting the IdMapa the BO held.
                cotacao.IdMapa = mapa.Id;
                CotacaoEntity linha;
                if (cotacao.Id == 0)
                {
                    linha = new CotacaoEntity();
                    table.InsertOnSubmit(linha);
                }
                else
                {
                    // A line Id that is not one of this map's stored lines, or one listed twice,
                    // throws.
                    if (!gravadas.TryGetValue(cotacao.Id, out linha)) throw new Exception(string.Format("Cotação {0} não encontrada!", cotacao.Id));
                    gravadas.Remove(cotacao.Id);
                }
                linha.IdMapa = cotacao.IdMapa;
                linha.IdItemDeRequisicao = cotacao.IdItemDeRequisicao;
                linha.IdItemDeEstoque = cotacao.IdItemDeEstoque;
                linha.Discriminacao = cotacao.Discriminacao;
                linha.IdUnidadeDeMedida = cotacao.IdUnidadeDeMedida;
                linha.Quantidade = cotacao.Quantidade;
                Copia(cotacao.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var cotacaoDoMapa = cotacao;
                // Later IdMapa changes on the line BO are copied to its row.
                cotacao.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(cotacaoDoMapa.IdMapa)) registro.IdMapa = cotacaoDoMapa.IdMapa; };
                linha.PropertyChanged += cotacao.EntityChanged;

                foreach (var preco in cotacao.Precos)
                {
                    // For a new line this is still 0; the handler below replaces it once the
                    // line's Id changes.
                    preco.IdCotacao = cotacao.Id;
                    PrecoDeCotacaoEntity registroDoPreco;
                    if (preco.Id == 0)
                    {
                        registroDoPreco = new PrecoDeCotacaoEntity();
                        tabelaDePrecos.InsertOnSubmit(registroDoPreco);
                    }
                    else
                    {
                        // A price Id must be among the stored prices of this map's stored lines,
                        // and it may be matched only once.
                        if (!precosGravados.TryGetValue(preco.Id, out registroDoPreco)) throw new Exception(string.Format("Preço {0} da cotação não encontrado!", preco.Id));
                        precosGravados.Remove(preco.Id);
                    }
                    registroDoPreco.IdCotacao = preco.IdCotacao;
                    registroDoPreco.IdFornecedor = preco.IdFornecedor;
                    registroDoPreco.ValorUnitario = preco.ValorUnitario;
                    registroDoPreco.Frete = preco.Frete;
                    registroDoPreco.Seguro = preco.Seguro;
                    registroDoPreco.OutrasDespesas = preco.OutrasDespesas;
                    registroDoPreco.Icms = preco.Icms;
                    registroDoPreco.Ipi = preco.Ipi;
                    registroDoPreco.Desconto = preco.Desconto;
                    registroDoPreco.Preco = preco.Preco;
                    registroDoPreco.Quantidade = preco.Quantidade;
                    Copia(preco.TimeStamp, registroDoPreco.TimeStamp);

                    // A new line's Id goes to its prices and to the rows still waiting to be inserted.
                    var linhaDoPreco = registroDoPreco;
                    var precoDaCotacao = preco;
                    // Each price adds its own handler to its line, so a line with three prices
                    // carries three handlers, each updating one price BO and its row.
                    cotacao.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") { precoDaCotacao.IdCotacao = cotacaoDoMapa.Id; linhaDoPreco.IdCotacao = cotacaoDoMapa.Id; } };
                    registroDoPreco.PropertyChanged += preco.EntityChanged;
                }
            }

            // Unmatched prices are queued before unmatched lines, so children precede parents, as
            // in ExcluiMapa.
            if (precosGravados.Any()) tabelaDePrecos.DeleteAllOnSubmit(precosGravados.Values);
            if (gravadas.Any()) table.DeleteAllOnSubmit(gravadas.Values);
        }
    }
}
