/*
 * Reads and saves customer invoices with their items, discounts and instalments. Every read ends
 * in lista, which loads the invoices for a list of ids, then each child kind in one query grouped
 * by invoice. The look-ups by origin first find invoice ids through the items' TipoDeOrigem and
 * IdOrigem. SalvaFaturas reconciles each child kind with the BO by Id, and the adapta overloads
 * copy fields from BO to entity. Saving a new invoice submits the data context at once, while
 * everything else waits for the caller.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Customer invoices with their items, discounts and instalments. An item names its origin by
    /// TipoDeOrigem ("NF DE SAÍDA", "NOTA DE DÉBITO", "NOTA FISCAL DE SERVIÇOS", ...) and IdOrigem.
    /// </summary>
    public class FaturaRepository : RepositoryBase, IFaturaRepository
    {
        /// <summary>
        /// Projects every invoice row into a bare FaturaBO without children. lista filters this
        /// query and then adds the children.
        /// </summary>
        private IQueryable<FaturaBO> QueryFaturas
        {
            get
            {
                return from fatura in Db.GetTable<FaturaEntity>()
                       select new FaturaBO
                       {
                           Id = fatura.Id,
                           TimeStamp = fatura.TimeStamp,
                           IdAnoAgricola = fatura.IdAnoAgricola,
                           IdEmpresa = fatura.IdEmpresa,
                           IdImovelRural = fatura.IdImovelRural,
                           IdUnidadeDeNegocio = fatura.IdUnidadeDeNegocio,
                           IdCliente = fatura.IdCliente,
                           IdFaturaPadrao = fatura.IdFaturaPadrao,
                           DataDeEmissao = fatura.DataDeEmissao,
                           ValorTotalBruto = fatura.ValorTotalBruto,
                           ValorLiquidoDosItens = fatura.ValorLiquidoDosItens,
                           ValorTotalLiquido = fatura.ValorTotalLiquido,
                           ValorDescontoComercial = fatura.ValorDescontoComercial,
                           ValorDescontoCalculado = fatura.ValorDescontoCalculado,
                           BaseDeCalculoDosDescontos = fatura.BaseDeCalculoDosDescontos,
                           Observacoes = fatura.Observacoes,
                           TipoDeFatura = fatura.TipoDeFatura,
                           ValorDoFrete = fatura.ValorDoFrete,
                           ValorDevolucoes = fatura.ValorDevolucoes
                       };
            }
        }

        /// <summary>
        /// The invoice of this id; null when there is none.
        /// </summary>
        public FaturaBO ConsultaFatura(int idOrigem)
        {
            // The id is wrapped in a one-element list so a single invoice is built like many. An
            // id with no invoice yields an empty list and so null.
            return lista(new List<int> { idOrigem }).FirstOrDefault();
        }

        public FaturaBO ConsultaFaturaDeNotaDeDebito(int id)
        {
            // Goes through items whose TipoDeOrigem is exactly "NOTA DE DÉBITO". A different
            // spelling of the stored value finds nothing.
            return consultaFaturaDaOrigem("NOTA DE DÉBITO", id);
        }

        public FaturaBO ConsultaFaturaDeNotaFiscalDeServicos(int idNota)
        {
            // Same path, using the origin "NOTA FISCAL DE SERVIÇOS".
            return consultaFaturaDaOrigem("NOTA FISCAL DE SERVIÇOS", idNota);
        }

        /// <summary>
        /// Deletes the invoice with its items, discounts and instalments.
        /// </summary>
        public void ExcluiFatura(int idFatura)
        {
            var table = Db.GetTable<FaturaEntity>();
            var entity = table.FirstOrDefault(f => f.Id == idFatura);
            // A missing invoice throws before anything is queued. Otherwise its items, discounts
            // and instalments are queued for deletion ahead of the invoice itself.
            if (entity == null) throw new Exception("Fatura não encontrada!");
            Db.GetTable<ItemDeFaturaEntity>().DeleteAllOnSubmit(Db.GetTable<ItemDeFaturaEntity>().Where(i => i.IdFatura == idFatura).ToList());
            Db.GetTable<DescontoDeFaturaEntity>().DeleteAllOnSubmit(Db.GetTable<DescontoDeFaturaEntity>().Where(d => d.IdFatura == idFatura).ToList());
            Db.GetTable<DuplicataDeFaturaEntity>().DeleteAllOnSubmit(Db.GetTable<DuplicataDeFaturaEntity>().Where(d => d.IdFatura == idFatura).ToList());
            table.DeleteOnSubmit(entity);
        }

        public List<FaturaBO> ListaFaturasDeNotaFiscalDeSaida(int idNota)
        {
            // Several items of one invoice can point at the same note, so the ids are made
            // distinct. No match gives an empty list from lista.
            var ids = Db.GetTable<ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == "NF DE SAÍDA" && i.IdOrigem == idNota).Select(i => i.IdFatura).Distinct().ToList();
            return lista(ids);
        }

        /// <summary>
        /// The discounts of the invoice whose instalment is the receivable, each in the share of
        /// the invoice's instalments that this one holds.
        /// </summary>
        public List<RetencaoDeContaAReceberDTO> ListaRetencoesDeContaAReceber(int idContaAReceber)
        {
            // Finds the instalment that carries the receivable. If there is none, there are no
            // discounts, so an empty list is returned.
            var duplicata = Db.GetTable<DuplicataDeFaturaEntity>().FirstOrDefault(d => d.IdContaAReceber == idContaAReceber);
            if (duplicata == null) return new List<RetencaoDeContaAReceberDTO>();

            // Sums the principal of all instalments of the same invoice. The nullable cast makes
            // an empty set give null, which becomes 0.
            var total = Db.GetTable<DuplicataDeFaturaEntity>().Where(d => d.IdFatura == duplicata.IdFatura).Sum(d => (decimal?)d.ValorPrincipal) ?? 0m;
            // This is the instalment's share of the invoice, kept at 1 when the total is 0 to
            // avoid dividing by zero. Example: instalments of 300 and 700, with this one at 300,
            // give 0.3.
            var proporcao = total == 0m ? 1m : duplicata.ValorPrincipal / total;
            // Discounts are read in Id order and scaled in memory, so a discount of 50.00 at a
            // share of 0.3 gives 15.00. Math.Round to 2 places on a decimal rounds halves to even,
            // so 12.345 becomes 12.34.
            return Db.GetTable<DescontoDeFaturaEntity>().Where(d => d.IdFatura == duplicata.IdFatura).OrderBy(d => d.Id).ToList()
                .Select(d => new RetencaoDeContaAReceberDTO
                {
                    IdContaContabil = d.IdContaContabil,
                    NomeDoDesconto = d.NomeDoDesconto,
                    ValorDaRetencao = Math.Round(d.Valor * proporcao, 2)
                }).ToList();
        }

        public void SalvaFatura(FaturaBO fatura)
        {
            // A single invoice goes through the batch path, including the immediate submit when it
            // is new.
            SalvaFaturas(new[] { fatura });
        }

        /// <summary>
        /// Queues each invoice and makes its items, discounts and instalments exactly those of the
        /// BO; a new invoice is written first, so its children receive its id.
        /// </summary>
        public void SalvaFaturas(IEnumerable<FaturaBO> faturas)
        {
            var table = Db.GetTable<FaturaEntity>();
            var itens = Db.GetTable<ItemDeFaturaEntity>();
            var descontos = Db.GetTable<DescontoDeFaturaEntity>();
            var duplicatas = Db.GetTable<DuplicataDeFaturaEntity>();

            foreach (var fatura in faturas)
            {
                FaturaEntity entity;
                if (fatura.Id == 0)
                {
                    // A new invoice is filled and submitted right away so entity.Id holds the
                    // generated id before its children are written. This submit also sends every
                    // other change already pending in the data context, including invoices earlier
                    // in this loop.
                    entity = new FaturaEntity(); adapta(fatura, entity);
                    table.InsertOnSubmit(entity); entity.PropertyChanged += fatura.EntityChanged;
                    Db.SubmitChanges();
                }
                else
                {
                    // An existing invoice must still exist. Its changes, unlike a new one's, stay
                    // queued for the caller's SubmitChanges.
                    entity = table.FirstOrDefault(f => f.Id == fatura.Id);
                    if (entity == null) throw new Exception("Fatura não encontrada!");
                    adapta(fatura, entity);
                    entity.PropertyChanged += fatura.EntityChanged;
                }
                // For a new invoice, this is the id the submit above generated.
                var idFatura = entity.Id;

                // Stored items of this invoice whose Id is absent from the BO are queued for
                // deletion. Example: stored items 1, 2 and 3, with BO items 1, 3 and 0, delete 2,
                // update 1 and 3 and insert one new row.
                var itensGravados = itens.Where(i => i.IdFatura == idFatura).ToList();
                var idsItens = fatura.Itens.Select(i => i.Id).ToList();
                itens.DeleteAllOnSubmit(itensGravados.Where(i => !idsItens.Contains(i.Id)));
                foreach (var item in fatura.Itens)
                {
                    // The BO item gets the invoice id before adapta copies it onto the row. An
                    // item whose Id is 0, or not among this invoice's stored rows, gets a new row.
                    item.IdFatura = idFatura;
                    var entityItem = item.Id == 0 ? null : itensGravados.FirstOrDefault(i => i.Id == item.Id);
                    if (entityItem == null) { entityItem = new ItemDeFaturaEntity(); itens.InsertOnSubmit(entityItem); }
                    adapta(item, entityItem);
                    entityItem.PropertyChanged += item.EntityChanged;
                }

                // Discounts follow the same delete, update or insert steps as the items.
                var descontosGravados = descontos.Where(d => d.IdFatura == idFatura).ToList();
                var idsDescontos = fatura.Descontos.Select(d => d.Id).ToList();
                descontos.DeleteAllOnSubmit(descontosGravados.Where(d => !idsDescontos.Contains(d.Id)));
                foreach (var desconto in fatura.Descontos)
                {
                    desconto.IdFatura = idFatura;
                    var entityDesconto = desconto.Id == 0 ? null : descontosGravados.FirstOrDefault(d => d.Id == desconto.Id);
                    if (entityDesconto == null) { entityDesconto = new DescontoDeFaturaEntity(); descontos.InsertOnSubmit(entityDesconto); }
                    adapta(desconto, entityDesconto);
                    entityDesconto.PropertyChanged += desconto.EntityChanged;
                }

                // Instalments follow the same delete, update or insert steps, keyed by their Id.
                var duplicatasGravadas = duplicatas.Where(d => d.IdFatura == idFatura).ToList();
                var idsDuplicatas = fatura.Duplicatas.Select(d => d.Id).ToList();
                duplicatas.DeleteAllOnSubmit(duplicatasGravadas.Where(d => !idsDuplicatas.Contains(d.Id)));
                foreach (var duplicata in fatura.Duplicatas)
                {
                    duplicata.IdFatura = idFatura;
                    var entityDuplicata = duplicata.Id == 0 ? null : duplicatasGravadas.FirstOrDefault(d => d.Id == duplicata.Id);
                    if (entityDuplicata == null) { entityDuplicata = new DuplicataDeFaturaEntity(); duplicatas.InsertOnSubmit(entityDuplicata); }
                    adapta(duplicata, entityDuplicata);
                    entityDuplicata.PropertyChanged += duplicata.EntityChanged;
                }
            }
        }

        private FaturaBO consultaFaturaDaOrigem(string tipoDeOrigem, int idOrigem)
        {
            // When items of several invoices share the origin, the highest invoice id wins. The
            // cast to int? makes "no item" come back as null instead of 0.
            var idFatura = Db.GetTable<ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == tipoDeOrigem && i.IdOrigem == idOrigem)
                .OrderByDescending(i => i.IdFatura).Select(i => (int?)i.IdFatura).FirstOrDefault();
            return idFatura.HasValue ? ConsultaFatura(idFatura.Value) : null;
        }

        /// <summary>
        /// The invoices of the ids, each with its children in the order they were written.
        /// </summary>
        private List<FaturaBO> lista(List<int> ids)
        {
            // Invoices are returned in Id order. When none match, the three child queries are
            // skipped.
            var faturas = QueryFaturas.Where(f => ids.Contains(f.Id)).OrderBy(f => f.Id).ToList();
            if (!faturas.Any()) return faturas;

            // Each child kind is loaded for all the ids in one query, materialized, then grouped
            // by invoice id.
            var itens = (from item in Db.GetTable<ItemDeFaturaEntity>()
                         where ids.Contains(item.IdFatura)
                         orderby item.Id
                         select new FaturaBO.Item
                         {
                             Id = item.Id,
                             TimeStamp = item.TimeStamp,
                             IdFatura = item.IdFatura,
                             TipoDeOrigem = item.TipoDeOrigem,
                             IdOrigem = item.IdOrigem,
                             IdContrato = item.IdContrato,
                             Especificacao = item.Especificacao,
                             Quantidade = item.Quantidade,
                             UnidadeDeMedida = item.UnidadeDeMedida,
                             PrecoUnitario = item.PrecoUnitario,
                             ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos,
                             ValorBruto = item.ValorBruto,
                             ValorLiquido = item.ValorLiquido,
                             ValorDaBaseDeCalculoDasRetencoes = item.ValorDaBaseDeCalculoDasRetencoes
                         }).ToList().ToLookup(i => i.IdFatura);
            var descontos = (from desconto in Db.GetTable<DescontoDeFaturaEntity>()
                             where ids.Contains(desconto.IdFatura)
                             orderby desconto.Id
                             select new FaturaBO.Desconto
                             {
                                 Id = desconto.Id,
                                 TimeStamp = desconto.TimeStamp,
                                 IdFatura = desconto.IdFatura,
                                 IdContaContabil = desconto.IdContaContabil,
                                 NomeDoDesconto = desconto.NomeDoDesconto,
                                 Percentagem = desconto.Percentagem,
                                 Valor = desconto.Valor
                             }).ToList().ToLookup(d => d.IdFatura);
            // Instalments are ordered by due date and then Id, while items and discounts are
            // ordered by Id only.
            var duplicatas = (from duplicata in Db.GetTable<DuplicataDeFaturaEntity>()
                              where ids.Contains(duplicata.IdFatura)
                              orderby duplicata.DataVencimento, duplicata.Id
                              select new FaturaBO.Duplicata
                              {
                                  Id = duplicata.Id,
                                  TimeStamp = duplicata.TimeStamp,
                                  IdFatura = duplicata.IdFatura,
                                  IdContaAReceber = duplicata.IdContaAReceber,
                                  NumeroParcela = duplicata.NumeroParcela,
                                  NumeroDocumento = duplicata.NumeroDocumento,
                                  NFEntrada = duplicata.NFEntrada,
                                  DataVencimento = duplicata.DataVencimento,
                                  ValorPrincipal = duplicata.ValorPrincipal,
                                  ValorDosAcrescimosAReceber = duplicata.ValorDosAcrescimosAReceber,
                                  ValorDosDescontosAAplicar = duplicata.ValorDosDescontosAAplicar,
                                  ValorRecebido = duplicata.ValorRecebido,
                                  IdUnidadeDeNegocio = duplicata.IdUnidadeDeNegocio,
                                  Observacoes = duplicata.Observacoes,
                                  IdPrevisao = duplicata.IdPrevisao
                              }).ToList().ToLookup(d => d.IdFatura);

            // Indexing a lookup with a missing key gives an empty sequence, so an invoice without
            // children receives empty collections.
            foreach (var fatura in faturas)
            {
                fatura.AdicionaItens(itens[fatura.Id]);
                fatura.AdicionaDescontos(descontos[fatura.Id]);
                fatura.AdicionaDuplicatas(duplicatas[fatura.Id]);
            }
            return faturas;
        }

        /// <summary>
        /// Copies every invoice field except Id onto the row, so the row keeps the Id the database
        /// gave it.
        /// </summary>
        private void adapta(FaturaBO bo, FaturaEntity entity)
        {
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdImovelRural = bo.IdImovelRural;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdCliente = bo.IdCliente;
            entity.IdFaturaPadrao = bo.IdFaturaPadrao;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.ValorTotalBruto = bo.ValorTotalBruto;
            entity.ValorLiquidoDosItens = bo.ValorLiquidoDosItens;
            entity.ValorTotalLiquido = bo.ValorTotalLiquido;
            entity.ValorDescontoComercial = bo.ValorDescontoComercial;
            entity.ValorDescontoCalculado = bo.ValorDescontoCalculado;
            entity.BaseDeCalculoDosDescontos = bo.BaseDeCalculoDosDescontos;
            entity.Observacoes = bo.Observacoes;
            entity.TipoDeFatura = bo.TipoDeFatura;
            entity.ValorDoFrete = bo.ValorDoFrete;
            entity.ValorDevolucoes = bo.ValorDevolucoes;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Copies an item field by field except Id. IdFatura comes from the BO, which SalvaFaturas
        /// sets just before this call.
        /// </summary>
        private void adapta(FaturaBO.Item bo, ItemDeFaturaEntity entity)
        {
            entity.IdFatura = bo.IdFatura;
            entity.TipoDeOrigem = bo.TipoDeOrigem;
            entity.IdOrigem = bo.IdOrigem;
            entity.IdContrato = bo.IdContrato;
            entity.Especificacao = bo.Especificacao;
            entity.Quantidade = bo.Quantidade;
            entity.UnidadeDeMedida = bo.UnidadeDeMedida;
            entity.PrecoUnitario = bo.PrecoUnitario;
            entity.ValorAcrescimosEDescontos = bo.ValorAcrescimosEDescontos;
            entity.ValorBruto = bo.ValorBruto;
            entity.ValorLiquido = bo.ValorLiquido;
            entity.ValorDaBaseDeCalculoDasRetencoes = bo.ValorDaBaseDeCalculoDasRetencoes;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Copies a discount field by field except Id, taking IdFatura from the BO as set by
        /// SalvaFaturas.
        /// </summary>
        private void adapta(FaturaBO.Desconto bo, DescontoDeFaturaEntity entity)
        {
            entity.IdFatura = bo.IdFatura;
            entity.IdContaContabil = bo.IdContaContabil;
            entity.NomeDoDesconto = bo.NomeDoDesconto;
            entity.Percentagem = bo.Percentagem;
            entity.Valor = bo.Valor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Copies an instalment field by field except Id, including its receivable and forecast
        /// links.
        /// </summary>
        private void adapta(FaturaBO.Duplicata bo, DuplicataDeFaturaEntity entity)
        {
            entity.IdFatura = bo.IdFatura;
            entity.IdContaAReceber = bo.IdContaAReceber;
            entity.NumeroParcela = bo.NumeroParcela;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.NFEntrada = bo.NFEntrada;
            entity.DataVencimento = bo.DataVencimento;
            entity.ValorPrincipal = bo.ValorPrincipal;
            entity.ValorDosAcrescimosAReceber = bo.ValorDosAcrescimosAReceber;
            entity.ValorDosDescontosAAplicar = bo.ValorDosDescontosAAplicar;
            entity.ValorRecebido = bo.ValorRecebido;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.Observacoes = bo.Observacoes;
            entity.IdPrevisao = bo.IdPrevisao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
