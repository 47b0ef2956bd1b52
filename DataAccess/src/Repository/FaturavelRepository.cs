/*
 * Keeps the billing-queue table in step with service sheets, contract instalments, service
 * receipts and purchase invoices, and reads its rows back as FaturavelBO. The two generation
 * methods join each contract item to its contract, reuse or create rows keyed by Origem plus
 * IdOrigem, and fill them through the helpers novo, abreviatura, primeiro and vencimento. A row
 * whose Situacao is "Faturado" or "Compensado" counts as billed: its values are left alone, and
 * any attempt to delete it throws. The generation, situation, deletion-by-contract and receipt
 * methods submit on Db themselves, while Salva, SalvaFaturavel, AlteraValores, Exclui and
 * RegistraCancelamentoDeNotaFiscalDeCompra leave their changes pending on the same context.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Compras;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The billing queue: items awaiting invoicing, each naming its origin by Origem and IdOrigem
    /// ("Ordem de serviço", "Rebate sobre nota fiscal", ...). Saving only queues the writes; the
    /// caller submits.
    /// </summary>
    public class FaturavelRepository : RepositoryBase, IFaturavelRepository
    {
        /// <summary>
        /// Projects every column of the table into FaturavelBO and stays an IQueryable, so the
        /// Where and OrderBy that callers add become part of the database query rather than
        /// filtering loaded rows.
        /// </summary>
        private IQueryable<FaturavelBO> Query
        {
            get
            {
                return from f in Db.GetTable<FaturavelEntity>()
                       select new FaturavelBO
                       {
                           Id = f.Id,
                           TimeStamp = f.TimeStamp,
                           IdEmpresa = f.IdEmpresa,
                           IdCliente = f.IdCliente,
                           Origem = f.Origem,
                           IdOrigem = f.IdOrigem,
                           Descricao = f.Descricao,
                           Quantidade = f.Quantidade,
                           UnidadeDeMedida = f.UnidadeDeMedida,
                           ValorUnitario = f.ValorUnitario,
                           ValorTotal = f.ValorTotal,
                           DataDeVencimento = f.DataDeVencimento,
                           IdItemDeNotaFiscal = f.IdItemDeNotaFiscal,
                           IdItemDeRecibo = f.IdItemDeRecibo,
                           IdSacado = f.IdSacado,
                           IdContrato = f.IdContrato,
                           IdServico = f.IdServico,
                           IdUnidadeDeNegocio = f.IdUnidadeDeNegocio,
                           IdContaDeReceita = f.IdContaDeReceita,
                           Situacao = f.Situacao,
                           SaldoFaturamentoAntecipado = f.SaldoFaturamentoAntecipado,
                           ValorMateriais = f.ValorMateriais,
                           ValorServicos = f.ValorServicos,
                           NumeroDaNotaDeEmpenho = f.NumeroDaNotaDeEmpenho,
                           NumeroDaDotacao = f.NumeroDaDotacao,
                           NomeDoDepartamento = f.NomeDoDepartamento,
                           NomeDaUnidade = f.NomeDaUnidade,
                           NomeDoCentroDeCustos = f.NomeDoCentroDeCustos,
                           PlacaOuIdentificacao = f.PlacaOuIdentificacao,
                           DataDeCriacao = f.DataDeCriacao,
                           ValorAjuste = f.ValorAjuste,
                           Observacoes = f.Observacoes
                       };
            }
        }

        /// <summary>
        /// The Origem texts are compared by exact equality in every lookup, so changing one orphans
        /// the rows already stored with the old text.
        /// </summary>
        private const string OrigemFolha = "Folha de serviços";
        private const string OrigemItemDeFolha = "Item de folha de serviços";
        /// <summary>
        /// Only read here to find instalment rows to delete in ExcluiFaturaveis.
        /// </summary>
        private const string OrigemParcelaDeContrato = "Item de contrato de serviços";

        /// <summary>
        /// Any other situation, null included, counts as open, so the row may be rewritten,
        /// re-situated or deleted.
        /// </summary>
        private static bool isFaturado(FaturavelEntity faturavel)
        {
            return faturavel.Situacao == "Faturado" || faturavel.Situacao == "Compensado";
        }

        /// <summary>
        /// Queues for billing a sheet of contract items (a sheet with no customer): one billable
        /// item per sheet entry tied to a contract item with a quantity or value, carrying the
        /// contract's service, revenue account, payer and business unit. Entries already billed
        /// are left as they are; billable items of entries no longer on the sheet are deleted (a
        /// billed one stops the operation). Submits.
        /// </summary>
        public void GeraFaturaveis(FolhaDeServicos folha)
        {
            var table = Db.GetTable<FaturavelEntity>();
            // Drops total rows, unsaved entries (Id 0 could not key a row), entries with no
            // contract item and entries whose quantity and value are both zero; a stored zero
            // entry therefore loses its unbilled row through sobras below.
            var itens = (folha.Itens ?? new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>())
                .Where(i => !i.IsTotal && i.Id != 0 && i.IdItemDeContrato != null && (i.Quantidade != 0 || i.Valor != 0)).ToList();
            var idsItens = itens.Select(i => i.Id).ToList();

            // Ids of this sheet's entries as stored in the database, which still include entries
            // already removed from folha.Itens in memory.
            var idsGuardados = Db.GetTable<ItemDeFolhaDeServicos>().Where(i => i.IdFolhaDeServicos == folha.Id).Select(i => i.Id).ToList();
            // Left as a query without ToList, so the Contains below becomes a subquery over all
            // stored entries.
            var todosOsItens = Db.GetTable<ItemDeFolhaDeServicos>().Select(i => i.Id);
            // Leftovers are sheet-entry rows not kept by this pass that either belong to this
            // sheet's stored entries or point at entries that no longer exist anywhere; rows of
            // other sheets' live entries are untouched, but orphans from any sheet are swept up.
            var sobras = table.Where(f => f.Origem == OrigemItemDeFolha && !idsItens.Contains(f.IdOrigem) &&
                                          (idsGuardados.Contains(f.IdOrigem) || !todosOsItens.Contains(f.IdOrigem))).ToList();
            // Checked before anything is queued in this method, so one billed leftover aborts the
            // whole generation with no inserts or deletes from this call.
            if (sobras.Any(isFaturado)) throw new Exception("A folha de serviços contém itens já faturados!");
            table.DeleteAllOnSubmit(sobras);

            // Value cannot throw here because the filter above dropped entries with a null
            // contract item; Distinct keeps the id list short when several entries share one
            // contract item.
            var idsItensDeContrato = itens.Select(i => i.IdItemDeContrato.Value).Distinct().ToList();
            // Loads every needed contract item with its contract in one query and keys the pairs
            // by item id in memory; an item with no matching contract is absent from the
            // dictionary.
            var itensDeContrato = (from item in Db.GetTable<ItemDeContratoDeServicosEntity>()
                                   join contrato in Db.GetTable<ContratoDeServicosEntity>() on item.IdContrato equals contrato.Id
                                   where idsItensDeContrato.Contains(item.Id)
                                   select new { item, contrato }).ToList().ToDictionary(i => i.item.Id);
            // Rows that already exist for the kept entries, loaded once so the loop does not query
            // per entry.
            var existentes = table.Where(f => f.Origem == OrigemItemDeFolha && idsItens.Contains(f.IdOrigem)).ToList();

            foreach (var item in itens)
            {
                // Throwing here escapes before SubmitChanges, so the inserts and deletes queued so
                // far in this call are not written by it.
                if (!itensDeContrato.ContainsKey(item.IdItemDeContrato.Value)) throw new Exception("Item de contrato não encontrado!");
                var deContrato = itensDeContrato[item.IdItemDeContrato.Value];

                var faturavel = existentes.FirstOrDefault(f => f.IdOrigem == item.Id);
                // A billed row keeps the values it was billed with even if the entry has since
                // changed.
                if (faturavel != null && isFaturado(faturavel)) continue;
                if (faturavel == null)
                {
                    // A new row starts as "Aguardando autorização" with today's creation date; the
                    // assignments below fill in the rest.
                    faturavel = novo(OrigemItemDeFolha, item.Id);
                    table.InsertOnSubmit(faturavel);
                }

                // The entry's own customer wins; otherwise the contract's customer is used.
                var idCliente = item.IdCliente ?? deContrato.contrato.IdCliente;
                // A due day of 0 on the entry falls back to the contract item's day; if that is 0
                // too, vencimento returns the reference date itself.
                var dia = item.DiaDeVencimento != 0 ? item.DiaDeVencimento : deContrato.item.DiaDeVencimento;
                faturavel.IdEmpresa = folha.IdEmpresa;
                faturavel.IdCliente = idCliente;
                // First non-blank of the entry's invoice description, the contract item's invoice
                // description and the entry's services description; null when all three are blank.
                faturavel.Descricao = primeiro(item.DescricaoParaNF, deContrato.item.DescricaoParaNF, item.DescricaoDosServicos);
                faturavel.Quantidade = item.Quantidade;
                faturavel.UnidadeDeMedida = abreviatura(item.IdUnidade);
                faturavel.ValorUnitario = item.ValorUnitario;
                faturavel.ValorTotal = item.Valor;
                faturavel.DataDeVencimento = vencimento(dia, folha.DataDeReferenciaFinal, folha.DataDeAbertura);
                // Payer order: the entry's payer, then the contract item's payer when it is
                // nonzero, then the customer chosen above.
                faturavel.IdSacado = item.IdSacado ?? (deContrato.item.IdSacado != 0 ? deContrato.item.IdSacado : idCliente);
                faturavel.IdContrato = deContrato.contrato.Id;
                faturavel.IdServico = deContrato.item.IdServico;
                faturavel.IdUnidadeDeNegocio = deContrato.contrato.IdUnidadeDeNegocio;
                faturavel.IdContaDeReceita = deContrato.item.IdContaDeReceita;
            }
            // A single submit writes the leftover deletions, the inserts and the updates together.
            Db.SubmitChanges();
        }

        /// <summary>
        /// Queues a conventional sheet (one customer, one contract item) for billing as a single
        /// billable item: the sheet's description, the sum of its entries and the contract item's
        /// service, revenue account, payer and business unit. A billed item is left as it is; a
        /// sheet with no entries has its unbilled item deleted. Submits.
        /// </summary>
        public void GeraFaturavel(FolhaDeServicos folha)
        {
            var table = Db.GetTable<FaturavelEntity>();
            // A conventional sheet has at most one row, keyed by OrigemFolha and the sheet id.
            var faturavel = table.FirstOrDefault(f => f.Origem == OrigemFolha && f.IdOrigem == folha.Id);
            // Returns without submitting, so nothing about a billed sheet changes.
            if (faturavel != null && isFaturado(faturavel)) return;

            // Unlike GeraFaturaveis, only total rows are dropped, so unsaved and zero-valued
            // entries still count toward the sums.
            var itens = (folha.Itens ?? new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>()).Where(i => !i.IsTotal).ToList();
            if (!itens.Any())
            {
                // Submits even when there was no row to delete.
                if (faturavel != null) table.DeleteOnSubmit(faturavel);
                Db.SubmitChanges();
                return;
            }

            // The contract item comes from the sheet, not from its entries, joined to its
            // contract.
            var deContrato = (from item in Db.GetTable<ItemDeContratoDeServicosEntity>()
                              join contrato in Db.GetTable<ContratoDeServicosEntity>() on item.IdContrato equals contrato.Id
                              where item.Id == folha.IdItemDeContrato
                              select new { item, contrato }).FirstOrDefault();
            // Thrown before any insert is queued, so a sheet with a missing contract item gets no
            // new row.
            if (deContrato == null) throw new Exception("Item de contrato não encontrado!");

            if (faturavel == null)
            {
                faturavel = novo(OrigemFolha, folha.Id);
                table.InsertOnSubmit(faturavel);
            }

            var idCliente = folha.IdCliente ?? deContrato.contrato.IdCliente;
            var dia = folha.DiaDeVencimento != 0 ? folha.DiaDeVencimento : deContrato.item.DiaDeVencimento;
            faturavel.IdEmpresa = folha.IdEmpresa;
            faturavel.IdCliente = idCliente;
            faturavel.Descricao = primeiro(folha.DescricaoParaNF, deContrato.item.DescricaoParaNF, folha.DescricaoDosServicos);
            // Quantity and total are sums over the entries while the unit value comes from the
            // sheet, so the total need not equal quantity times unit value: entries of 3 and 2
            // units worth 30 and 25 give Quantidade 5 and ValorTotal 55, whatever the sheet's unit
            // value.
            faturavel.Quantidade = itens.Sum(i => i.Quantidade);
            faturavel.UnidadeDeMedida = abreviatura(folha.IdUnidade);
            faturavel.ValorUnitario = folha.ValorUnitario;
            faturavel.ValorTotal = itens.Sum(i => i.Valor);
            // An explicit due date on the sheet overrides the computed one.
            faturavel.DataDeVencimento = folha.DataDeVencimento ?? vencimento(dia, folha.DataDeReferenciaFinal, folha.DataDeAbertura);
            faturavel.IdSacado = folha.IdSacado ?? (deContrato.item.IdSacado != 0 ? deContrato.item.IdSacado : idCliente);
            faturavel.IdContrato = deContrato.contrato.Id;
            faturavel.IdServico = deContrato.item.IdServico;
            faturavel.IdUnidadeDeNegocio = deContrato.contrato.IdUnidadeDeNegocio;
            faturavel.IdContaDeReceita = deContrato.item.IdContaDeReceita;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Puts the billable items of the sheet's entries in the situation, those already billed
        /// left out. Submits.
        /// </summary>
        public void AtualizaSituacaoDeFaturaveis(FolhaDeServicos folha, string situacao)
        {
            // Takes every entry id, totals and unsaved ones included; only ids that actually key a
            // row match anything.
            var idsItens = (folha.Itens ?? new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>()).Select(i => i.Id).ToList();
            var faturaveis = Db.GetTable<FaturavelEntity>().Where(f => f.Origem == OrigemItemDeFolha && idsItens.Contains(f.IdOrigem)).ToList();
            // Billed rows are loaded but filtered in memory, so they keep their situation.
            foreach (var faturavel in faturaveis.Where(f => !isFaturado(f)))
                faturavel.Situacao = situacao;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Puts the sheet's billable item in the situation; a billed item cannot change. Submits.
        /// </summary>
        public void AtualizaSituacaoDeFaturavel(FolhaDeServicos folha, string situacao)
        {
            var faturavel = Db.GetTable<FaturavelEntity>().FirstOrDefault(f => f.Origem == OrigemFolha && f.IdOrigem == folha.Id);
            // Both failures throw before anything is changed or submitted.
            if (faturavel == null) throw new Exception("Faturável não encontrado!");
            if (isFaturado(faturavel)) throw new Exception("Faturável já faturado!");
            faturavel.Situacao = situacao;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Deletes the billable items of the instalments of the contract items (a billed one stops
        /// the operation). Submits.
        /// </summary>
        public void ExcluiFaturaveis(List<ContratoDeServicosDTO.ItemDTO> itensDeContrato)
        {
            // Unsaved contract items have no stored instalments and are skipped.
            var idsItens = itensDeContrato.Where(i => i.Id != 0).Select(i => i.Id).ToList();
            // Stored instalments of the saved items plus the saved instalments carried in the
            // DTOs; Union drops ids present in both.
            var idsParcelas = Db.GetTable<ParcelaDeContratoDeServicosEntity>().Where(p => idsItens.Contains(p.IdItem)).Select(p => p.Id).ToList()
                .Union(itensDeContrato.Where(i => i.Parcelas != null).SelectMany(i => i.Parcelas).Where(p => p.Id != 0).Select(p => p.Id))
                .ToList();
            var table = Db.GetTable<FaturavelEntity>();
            var faturaveis = table.Where(f => f.Origem == OrigemParcelaDeContrato && idsParcelas.Contains(f.IdOrigem)).ToList();
            // Checked before the deletion is queued, so one billed instalment keeps every row of
            // the call.
            if (faturaveis.Any(isFaturado)) throw new Exception("Item de contrato com parcelas já faturadas não pode ser excluído!");
            table.DeleteAllOnSubmit(faturaveis);
            Db.SubmitChanges();
        }

        /// <summary>
        /// The customers that have billable items, by name.
        /// </summary>
        public List<GenericoVO> ListaClientesRelacionadosAFaturaveis()
        {
            // Stays a query, so Contains below runs as a subquery; customers without rows are left
            // out, and row customer ids with no customer record add nothing.
            var idsClientes = Db.GetTable<FaturavelEntity>().Select(f => f.IdCliente).Distinct();
            return Db.GetTable<ClienteFornecedorEntity>()
                .Where(c => idsClientes.Contains(c.Id))
                .OrderBy(c => c.Nome)
                .Select(c => new GenericoVO { Id = c.Id, Nome = c.Nome })
                .ToList();
        }

        /// <summary>
        /// Releases the billable items that the receipt's items billed: they lose the link and go
        /// back to "Faturamento autorizado". Submits.
        /// </summary>
        public void DesvinculaFaturaveisDeReciboDeServicos(int idRecibo)
        {
            // Cast to int? so Contains can compare against the nullable IdItemDeRecibo; rows with
            // a null link never match.
            var idsItens = Db.GetTable<ItemDeReciboDeServicosEntity>().Where(i => i.IdRecibo == idRecibo).Select(i => (int?)i.Id);
            var faturaveis = Db.GetTable<FaturavelEntity>().Where(f => idsItens.Contains(f.IdItemDeRecibo)).ToList();
            foreach (var faturavel in faturaveis)
            {
                faturavel.IdItemDeRecibo = null;
                // Set for every matched row, whatever its current situation, billed ones included.
                faturavel.Situacao = "Faturamento autorizado";
            }
            Db.SubmitChanges();
        }

        private static FaturavelEntity novo(string origem, int idOrigem)
        {
            // Id stays 0 until submit; the callers fill every other column.
            return new FaturavelEntity { Origem = origem, IdOrigem = idOrigem, Situacao = "Aguardando autorização", DataDeCriacao = DateTime.Today };
        }

        private string abreviatura(int? idUnidadeDeMedida)
        {
            // A null id returns null without a query; an unknown id also yields null.
            return idUnidadeDeMedida == null ? null :
                Db.GetTable<UnidadeDeMedidaEntity>().Where(u => u.Id == idUnidadeDeMedida).Select(u => u.Abreviatura).FirstOrDefault();
        }

        private static string primeiro(params string[] textos)
        {
            // Returns null when every text is null, empty or whitespace, or when none is given.
            return textos.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t));
        }

        /// <summary>
        /// The due day in the month of the reference (the final reference date, else the last day
        /// of the opening month), moved to the next month when it falls before the reference; the
        /// reference itself when there is no due day.
        /// </summary>
        private static DateTime vencimento(int dia, DateTime? dataDeReferenciaFinal, DateTime dataDeAbertura)
        {
            // The reference is the sheet's final reference date when present, else the value
            // UltimoDiaDoMes gives for the opening month and year.
            var referencia = dataDeReferenciaFinal ?? Infra.TypeExtension.MyDate.UltimoDiaDoMes(dataDeAbertura.Month, dataDeAbertura.Year);
            if (dia <= 0) return referencia.Date;
            // The day is clamped to the month's length, so day 31 in a 28-day month becomes the
            // 28th.
            var data = new DateTime(referencia.Year, referencia.Month, Math.Min(dia, DateTime.DaysInMonth(referencia.Year, referencia.Month)));
            // Compares against the reference's date part, so a day on the reference day is kept;
            // day 10 with the reference on the 15th gives the 10th of the next month, and day 30
            // with the reference on the 31st of January moves to the 30th, which AddMonths clamps
            // to the last day of February.
            return data < referencia.Date ? data.AddMonths(1) : data;
        }

        /// <summary>
        /// Writes the materials, services and total values; the version the caller read must
        /// still be the current one.
        /// </summary>
        public void AlteraValores(ValoresDeFaturavelDTO valores)
        {
            // Throws when the id matches no row; otherwise the new values stay pending until the
            // caller submits.
            var entity = Db.GetTable<FaturavelEntity>().FirstOrDefault(f => f.Id == valores.IdFaturavel);
            if (entity == null) throw new Exception("Faturável não encontrado!");
            Copia(valores.TimeStamp, entity.TimeStamp);
            entity.ValorMateriais = valores.ValorMateriais;
            entity.ValorServicos = valores.ValorServicos;
            entity.ValorTotal = valores.ValorTotal;
        }

        public FaturavelBO Consulta(int idFaturavel)
        {
            // Returns null when no row has the id.
            return Query.FirstOrDefault(f => f.Id == idFaturavel);
        }

        public void Exclui(IEnumerable<int> idsFaturaveis)
        {
            // Materialized once so the id list can be sent as the query's Contains list; ids with
            // no row are ignored, and no billed check is made here.
            var ids = idsFaturaveis.ToList();
            var table = Db.GetTable<FaturavelEntity>();
            table.DeleteAllOnSubmit(table.Where(f => ids.Contains(f.Id)).ToList());
        }

        public List<FaturavelBO> Lista(IEnumerable<int> idsDosFaturaveis)
        {
            var ids = idsDosFaturaveis.ToList();
            // Missing ids are skipped silently; the result is ordered by Id, not by the order of
            // the ids given.
            return Query.Where(f => ids.Contains(f.Id)).OrderBy(f => f.Id).ToList();
        }

        public List<FaturavelBO> ListaFaturaveisDasOrigens(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            // Both the origin text and the ids must match; an empty id list returns an empty list.
            return Query.Where(f => f.Origem == origem && ids.Contains(f.IdOrigem)).OrderBy(f => f.Id).ToList();
        }

        /// <summary>
        /// The billables that the debit note's items taken from the billing queue point at.
        /// </summary>
        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeDebito(int idNota)
        {
            // Only debit-note items taken from "Fila de Faturamento" are used, and their IdOrigem
            // holds the billable's id, which Lista then resolves.
            var ids = Db.GetTable<ItemDeNotaDeDebitoEntity>().Where(i => i.IdNota == idNota && i.Origem == "Fila de Faturamento")
                .Select(i => i.IdOrigem).ToList();
            return Lista(ids);
        }

        /// <summary>
        /// The billables that the service invoice's items billed (named by the item or naming it).
        /// </summary>
        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeServicos(int id)
        {
            // Left as a query, so both id sets below run as subqueries of one statement.
            var itens = Db.GetTable<ItemDeNotaFiscalDeServicosEntity>().Where(i => i.IdNota == id);
            var idsPorItem = itens.Where(i => i.IdFaturavel != null).Select(i => i.IdFaturavel.Value);
            var idsItens = itens.Select(i => (int?)i.Id);
            // A row matches when an item names it through IdFaturavel or when the row names an
            // item through IdItemDeNotaFiscal; a row matched both ways still appears once.
            return Query.Where(f => idsPorItem.Contains(f.Id) || idsItens.Contains(f.IdItemDeNotaFiscal)).OrderBy(f => f.Id).ToList();
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosAOrdemDeServicoFrotas(OrdemDeServicoFrotasBO ordem)
        {
            // Only the order's Id is used.
            return Query.Where(f => f.Origem == "Ordem de serviço" && f.IdOrigem == ordem.Id).OrderBy(f => f.Id).ToList();
        }

        /// <summary>
        /// The rebates queued from the deleted purchase invoice and not yet billed become
        /// "Cancelado"; the caller submits.
        /// </summary>
        public void RegistraCancelamentoDeNotaFiscalDeCompra(NotaFiscalDeCompraDTO nota)
        {
            var rebates = Db.GetTable<FaturavelEntity>().Where(f => f.Origem == "Rebate sobre nota fiscal" && f.IdOrigem == nota.Id).ToList();
            // Billed rebates keep their situation; the others stay loaded and changed on Db until
            // the caller submits.
            foreach (var rebate in rebates.Where(r => !isFaturado(r)))
                rebate.Situacao = "Cancelado";
        }

        public void Salva(IEnumerable<FaturavelBO> faturaveisGerados)
        {
            // Each BO goes through Salva in turn, so an unknown nonzero id throws partway, leaving
            // the earlier ones pending.
            foreach (var faturavel in faturaveisGerados) Salva(faturavel);
        }

        public void Salva(FaturavelBO faturavel)
        {
            // Id 0 queues a new row; any other id loads the stored row or throws.
            var entity = entidade(faturavel.Id);
            entity.IdEmpresa = faturavel.IdEmpresa;
            entity.IdCliente = faturavel.IdCliente;
            entity.Origem = faturavel.Origem;
            entity.IdOrigem = faturavel.IdOrigem;
            entity.Descricao = faturavel.Descricao;
            entity.Quantidade = faturavel.Quantidade;
            entity.UnidadeDeMedida = faturavel.UnidadeDeMedida;
            entity.ValorUnitario = faturavel.ValorUnitario;
            entity.ValorTotal = faturavel.ValorTotal;
            entity.DataDeVencimento = faturavel.DataDeVencimento;
            entity.IdItemDeNotaFiscal = faturavel.IdItemDeNotaFiscal;
            entity.IdItemDeRecibo = faturavel.IdItemDeRecibo;
            entity.IdSacado = faturavel.IdSacado;
            entity.IdContrato = faturavel.IdContrato;
            entity.IdServico = faturavel.IdServico;
            entity.IdUnidadeDeNegocio = faturavel.IdUnidadeDeNegocio;
            entity.IdContaDeReceita = faturavel.IdContaDeReceita;
            entity.Situacao = faturavel.Situacao;
            entity.SaldoFaturamentoAntecipado = faturavel.SaldoFaturamentoAntecipado;
            entity.ValorMateriais = faturavel.ValorMateriais;
            entity.ValorServicos = faturavel.ValorServicos;
            entity.NumeroDaNotaDeEmpenho = faturavel.NumeroDaNotaDeEmpenho;
            entity.NumeroDaDotacao = faturavel.NumeroDaDotacao;
            entity.NomeDoDepartamento = faturavel.NomeDoDepartamento;
            entity.NomeDaUnidade = faturavel.NomeDaUnidade;
            entity.NomeDoCentroDeCustos = faturavel.NomeDoCentroDeCustos;
            entity.PlacaOuIdentificacao = faturavel.PlacaOuIdentificacao;
            entity.DataDeCriacao = faturavel.DataDeCriacao;
            entity.ValorAjuste = faturavel.ValorAjuste;
            entity.Observacoes = faturavel.Observacoes;
            Copia(faturavel.TimeStamp, entity.TimeStamp);
            // Subscribes the BO's EntityChanged to the entity's PropertyChanged, so property
            // changes the entity raises after this point reach the BO.
            entity.PropertyChanged += faturavel.EntityChanged;
        }

        /// <summary>
        /// Writes the record read as a DTO (a new one when its Id is 0); the DTO receives the id on submit.
        /// </summary>
        public void SalvaFaturavel(FaturavelDTO faturavelASerGerado)
        {
            var dto = faturavelASerGerado;
            var entity = entidade(dto.Id);
            entity.IdEmpresa = dto.IdEmpresa;
            entity.IdCliente = dto.IdCliente;
            entity.Origem = dto.Origem;
            entity.IdOrigem = dto.IdOrigem;
            entity.Descricao = dto.Descricao;
            entity.Quantidade = dto.Quantidade;
            entity.UnidadeDeMedida = dto.UnidadeDeMedida;
            entity.ValorUnitario = dto.ValorUnitario;
            entity.ValorTotal = dto.ValorTotal;
            entity.DataDeVencimento = dto.DataDeVencimento;
            entity.IdItemDeNotaFiscal = dto.IdItemDeNotaFiscal;
            entity.IdItemDeRecibo = dto.IdItemDeRecibo;
            entity.IdSacado = dto.IdSacado;
            entity.IdContrato = dto.IdContrato;
            entity.IdServico = dto.IdServico;
            entity.IdUnidadeDeNegocio = dto.IdUnidadeDeNegocio;
            entity.IdContaDeReceita = dto.IdContaDeReceita;
            entity.Situacao = dto.Situacao;
            entity.SaldoFaturamentoAntecipado = dto.SaldoFaturamentoAntecipado;
            entity.ValorMateriais = dto.ValorMateriais;
            entity.ValorServicos = dto.ValorServicos;
            entity.NumeroDaNotaDeEmpenho = dto.NumeroDaNotaDeEmpenho;
            entity.NumeroDaDotacao = dto.NumeroDaDotacao;
            entity.NomeDoDepartamento = dto.NomeDoDepartamento;
            entity.NomeDaUnidade = dto.NomeDaUnidade;
            entity.NomeDoCentroDeCustos = dto.NomeDoCentroDeCustos;
            entity.PlacaOuIdentificacao = dto.PlacaOuIdentificacao;
            entity.DataDeCriacao = dto.DataDeCriacao;
            entity.ValorAjuste = dto.ValorAjuste;
            entity.Observacoes = dto.Observacoes;
            // Only the "Id" notification is handled; unlike Salva, no TimeStamp is copied here or
            // back.
            entity.PropertyChanged += (s, e) => { if (e.PropertyName == "Id") dto.Id = entity.Id; };
        }

        /// <summary>
        /// The stored record of the id, or a new one queued for insertion when the id is 0.
        /// </summary>
        private FaturavelEntity entidade(int id)
        {
            var table = Db.GetTable<FaturavelEntity>();
            if (id == 0)
            {
                var nova = new FaturavelEntity();
                // The queued record keeps Id 0 until the context submits it.
                table.InsertOnSubmit(nova);
                return nova;
            }
            var entity = table.FirstOrDefault(f => f.Id == id);
            // A nonzero id with no stored row, for instance one already deleted, throws instead of
            // inserting.
            if (entity == null) throw new Exception("Faturável não encontrado!");
            return entity;
        }
    }
}
