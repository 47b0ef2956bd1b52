/*
 * Keeps service contracts, their items and each item's instalments. Every instalment is mirrored
 * into a billable record (FaturavelEntity) that points back to it through Origem and IdOrigem
 * rather than a foreign key. Salva writes the tree from the top down and submits after the
 * contract, after each item and after each instalment, so each child can take its parent's new Id.
 * Salva also calls geraFaturavel for every instalment it writes. ConsultaContrato reads the tree
 * back and gives each instalment the situation of its billable record when one exists. The list
 * methods only query, and Exclui queues deletions for the caller to submit.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContratoDeServicosRepository : RepositoryBase, IContratoDeServicosRepository
    {
        /// <summary>
        /// Text written to FaturavelEntity.Origem and matched by every query here that links a
        /// billable record to an instalment. Changing it would leave records already stored under
        /// the old text unmatched by geraFaturavel, ConsultaContrato and Exclui.
        /// </summary>
        private const string OrigemDasParcelas = "Item de contrato de serviços";

        /// <summary>
        /// Writes the contract, its items and their instalments (deleting the items and
        /// instalments the DTO lists as removed) and submits, so the DTO, its items and
        /// instalments receive their ids. Each instalment not yet billed is queued for billing
        /// (a billable item of origin "Item de contrato de serviços" whose IdOrigem is the
        /// instalment).
        /// </summary>
        public void Salva(ContratoDeServicosDTO dto)
        {
            // All three tables come from the same Db, so deletions queued on one are sent by the
            // next SubmitChanges on any of them.
            var contratos = Db.GetTable<ContratoDeServicosEntity>();
            var itens = Db.GetTable<ItemDeContratoDeServicosEntity>();
            var parcelas = Db.GetTable<ParcelaDeContratoDeServicosEntity>();

            // A null ItensExcluidos is treated as an empty list. Entries with Id 0 were never
            // stored, so they are dropped and need no delete.
            var idsItensExcluidos = (dto.ItensExcluidos ?? new List<ContratoDeServicosDTO.ItemDTO>()).Where(i => i.Id != 0).Select(i => i.Id).ToList();
            if (idsItensExcluidos.Any())
            {
                // Instalments of removed items are queued before the items themselves. Both
                // deletions are only queued here and are sent by the contract's SubmitChanges
                // below.
                parcelas.DeleteAllOnSubmit(parcelas.Where(p => idsItensExcluidos.Contains(p.IdItem)).ToList());
                itens.DeleteAllOnSubmit(itens.Where(i => idsItensExcluidos.Contains(i.Id)).ToList());
            }

            // Id 0 means a new contract. A non-zero Id that matches no row throws before the
            // contract's fields are written.
            var contrato = dto.Id == 0 ? null : contratos.FirstOrDefault(c => c.Id == dto.Id);
            if (dto.Id != 0 && contrato == null) throw new Exception("Contrato não encontrado!");
            if (contrato == null)
            {
                contrato = new ContratoDeServicosEntity();
                contratos.InsertOnSubmit(contrato);
            }
            else
                Copia(dto.TimeStamp, contrato.TimeStamp);

            contrato.DataContratacao = dto.DataContratacao;
            contrato.IdEmpresa = dto.IdEmpresa;
            contrato.IdUnidadeDeNegocio = dto.IdUnidadeDeNegocio;
            contrato.IdCliente = dto.IdCliente;
            contrato.IdRepresentante = dto.IdRepresentante;
            contrato.NumeroContrato = dto.NumeroContrato;
            contrato.DataInicio = dto.DataInicio;
            contrato.DataTermino = dto.DataTermino;
            contrato.Ativo = dto.Ativo;
            contrato.NomeDoProjeto = dto.NomeDoProjeto;
            contrato.SituacaoDoProjeto = dto.SituacaoDoProjeto;
            contrato.NomeDoIndiceDeReajuste = dto.NomeDoIndiceDeReajuste;
            contrato.DataDoUltimoReajuste = dto.DataDoUltimoReajuste;
            contrato.FormaDeCobranca = dto.FormaDeCobranca;
            contrato.Observacao = dto.Observacao;
            // The contract is submitted before its items so that a new contract has an Id for
            // item.IdContrato. The DTO takes that Id and the new TimeStamp straight away.
            Db.SubmitChanges();
            dto.Id = contrato.Id;
            dto.TimeStamp = contrato.TimeStamp;

            // Every item follows the contract's pattern. Id 0 inserts a row, an unknown non-zero
            // Id throws, and a known Id updates the row after Copia receives both TimeStamps.
            foreach (var itemDTO in dto.Itens)
            {
                var item = itemDTO.Id == 0 ? null : itens.FirstOrDefault(i => i.Id == itemDTO.Id);
                if (itemDTO.Id != 0 && item == null) throw new Exception("Item de contrato não encontrado!");
                if (item == null)
                {
                    item = new ItemDeContratoDeServicosEntity();
                    itens.InsertOnSubmit(item);
                }
                else
                    Copia(itemDTO.TimeStamp, item.TimeStamp);

                // The item is always attached to the contract being saved, whatever IdContrato its
                // DTO held before.
                item.IdContrato = contrato.Id;
                item.IdServico = itemDTO.IdServico;
                item.DescricaoParaNF = itemDTO.DescricaoParaNF;
                item.FormaDeRemuneracao = itemDTO.FormaDeRemuneracao;
                item.ValorTotal = itemDTO.ValorTotal;
                item.DiaDeVencimento = itemDTO.DiaDeVencimento;
                item.VencimentoPrimeiraFatura = itemDTO.VencimentoPrimeiraFatura;
                item.Comissao = itemDTO.Comissao;
                item.IdSacado = itemDTO.IdSacado;
                item.IdContaDeReceita = itemDTO.IdContaDeReceita;
                item.IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
                // Each item is submitted on its own so its Id exists before its instalments refer
                // to it. Its DTO then receives the Id, the contract Id and the TimeStamp.
                Db.SubmitChanges();
                itemDTO.Id = item.Id;
                itemDTO.IdContrato = contrato.Id;
                itemDTO.TimeStamp = item.TimeStamp;

                // Removed instalments are handled per item, before that item's current instalments
                // are written. As with items, a null list counts as empty and Id 0 entries are
                // skipped.
                var idsParcelasExcluidas = (itemDTO.ParcelasExcluidas ?? new List<ContratoDeServicosDTO.ParcelaDTO>()).Where(p => p.Id != 0).Select(p => p.Id).ToList();
                if (idsParcelasExcluidas.Any())
                {
                    // The removed instalments' billable records are found by Origem and IdOrigem.
                    var faturaveisExcluidos = Db.GetTable<FaturavelEntity>().Where(f => f.Origem == OrigemDasParcelas && idsParcelasExcluidas.Contains(f.IdOrigem)).ToList();
                    // If any of them is "Faturado" or "Compensado", the save stops with an
                    // exception, and none of this item's removed instalments or records are
                    // deleted. Records in any other situation are queued for deletion together
                    // with their instalments.
                    if (faturaveisExcluidos.Any(f => f.Situacao == "Faturado" || f.Situacao == "Compensado"))
                        throw new Exception("Parcela já faturada não pode ser excluída!");
                    Db.GetTable<FaturavelEntity>().DeleteAllOnSubmit(faturaveisExcluidos);
                    parcelas.DeleteAllOnSubmit(parcelas.Where(p => idsParcelasExcluidas.Contains(p.Id)).ToList());
                }

                // Every instalment follows the same pattern: Id 0 inserts, an unknown non-zero Id
                // throws, and a known Id updates after Copia receives both TimeStamps.
                foreach (var parcelaDTO in itemDTO.Parcelas)
                {
                    var parcela = parcelaDTO.Id == 0 ? null : parcelas.FirstOrDefault(p => p.Id == parcelaDTO.Id);
                    if (parcelaDTO.Id != 0 && parcela == null) throw new Exception("Parcela de contrato não encontrada!");
                    if (parcela == null)
                    {
                        parcela = new ParcelaDeContratoDeServicosEntity();
                        parcelas.InsertOnSubmit(parcela);
                    }
                    else
                        Copia(parcelaDTO.TimeStamp, parcela.TimeStamp);

                    // Like items, each instalment is bound to the item just saved, not to the
                    // IdItem in its DTO.
                    parcela.IdItem = item.Id;
                    parcela.DataDeVencimento = parcelaDTO.DataDeVencimento;
                    parcela.Situacao = parcelaDTO.Situacao;
                    parcela.NumeroDaNotaFiscal = parcelaDTO.NumeroDaNotaFiscal;
                    parcela.Valor = parcelaDTO.Valor;
                    parcela.IdSacado = parcelaDTO.IdSacado;
                    // The instalment is submitted here so parcela.Id exists before geraFaturavel
                    // uses it as IdOrigem. This same call also writes the billable record queued
                    // for the previous instalment.
                    Db.SubmitChanges();
                    parcelaDTO.Id = parcela.Id;
                    parcelaDTO.IdItem = item.Id;
                    parcelaDTO.TimeStamp = parcela.TimeStamp;

                    // Called for every written instalment, new or changed, so the billable record
                    // follows the instalment's current values unless it is already billed.
                    geraFaturavel(contrato, item, parcela);
                }
            }
            // Writes the billable record queued by the last geraFaturavel call, which no
            // SubmitChanges inside the loops reaches.
            Db.SubmitChanges();
        }

        /// <summary>
        /// The billable item of the instalment, created or brought up to date unless it is
        /// already billed or offset.
        /// </summary>
        private void geraFaturavel(ContratoDeServicosEntity contrato, ItemDeContratoDeServicosEntity item, ParcelaDeContratoDeServicosEntity parcela)
        {
            // Nothing is submitted in this method. The record it inserts or changes is written by
            // the caller's next SubmitChanges.
            var faturaveis = Db.GetTable<FaturavelEntity>();
            var faturavel = faturaveis.FirstOrDefault(f => f.Origem == OrigemDasParcelas && f.IdOrigem == parcela.Id);
            // A record that is already "Faturado" or "Compensado" is left untouched, so later
            // edits to its instalment never reach it.
            if (faturavel != null && (faturavel.Situacao == "Faturado" || faturavel.Situacao == "Compensado")) return;
            if (faturavel == null)
            {
                // The situation and creation date are set only when the record is created, and an
                // existing record keeps its own. An instalment with a null or empty Situacao
                // starts its record as "Aguardando autorização".
                faturavel = new FaturavelEntity
                {
                    Origem = OrigemDasParcelas,
                    IdOrigem = parcela.Id,
                    Situacao = string.IsNullOrEmpty(parcela.Situacao) ? "Aguardando autorização" : parcela.Situacao,
                    DataDeCriacao = DateTime.Today
                };
                faturaveis.InsertOnSubmit(faturavel);
            }

            // The unit's abbreviation is copied as text. It is null when the item has no unit or
            // its unit id matches no row.
            var unidadeDeMedida = item.IdUnidadeDeMedida == null ? null :
                Db.GetTable<UnidadeDeMedidaEntity>().Where(u => u.Id == item.IdUnidadeDeMedida).Select(u => u.Abreviatura).FirstOrDefault();

            faturavel.IdEmpresa = contrato.IdEmpresa;
            faturavel.IdCliente = contrato.IdCliente;
            faturavel.Descricao = item.DescricaoParaNF;
            // One unit priced at the instalment's value, so the unit value and the total value are
            // always equal.
            faturavel.Quantidade = 1;
            faturavel.UnidadeDeMedida = unidadeDeMedida;
            faturavel.ValorUnitario = parcela.Valor;
            faturavel.ValorTotal = parcela.Valor;
            faturavel.DataDeVencimento = parcela.DataDeVencimento;
            // The payer is chosen in order, with 0 meaning unset: the instalment's, then the
            // item's, then the contract's customer. For example, instalment 0 and item 17 give 17,
            // and both 0 give IdCliente.
            faturavel.IdSacado = parcela.IdSacado != 0 ? parcela.IdSacado : (item.IdSacado != 0 ? item.IdSacado : contrato.IdCliente);
            faturavel.IdContrato = contrato.Id;
            faturavel.IdServico = item.IdServico;
            faturavel.IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio;
            faturavel.IdContaDeReceita = item.IdContaDeReceita;
        }

        /// <summary>
        /// The active contracts, by customer and number.
        /// </summary>
        public List<ContratoDeServicosProxy> ListaContratosAtivosProxy()
        {
            // The client join is inner, so a contract whose IdCliente matches no client row is
            // left out. The business unit join is a left join, so NomeDaUnidadeDeNegocio is null
            // when there is no unit. Results are sorted by client name, then number, then Id.
            var contratos = from contrato in Db.GetTable<ContratoDeServicosEntity>()
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id
                            join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on contrato.IdUnidadeDeNegocio equals unidade.Id into unidades
                            from unidade in unidades.DefaultIfEmpty()
                            where contrato.Ativo
                            orderby cliente.Nome, contrato.NumeroContrato, contrato.Id
                            select new ContratoDeServicosProxy
                            {
                                Id = contrato.Id,
                                IdCliente = contrato.IdCliente,
                                IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                                NumeroContrato = contrato.NumeroContrato,
                                NomeDoProjeto = contrato.NomeDoProjeto,
                                NomeDoCliente = cliente.Nome,
                                NomeDaUnidadeDeNegocio = unidade.Nome
                            };
            return contratos.ToList();
        }

        /// <summary>
        /// Per contract, the net value of the invoice (fatura) items that bill it, of invoices
        /// issued between the two dates (both included).
        /// </summary>
        public List<FaturamentoPorContratoDTO> ListaFaturamentoPorContrato(DateTime dataInicial, DateTime dataFinal)
        {
            // The time of day is dropped from both dates, and one day is added to the end to form
            // a half-open range [inicio, fim). An emission at any hour of the final day is
            // therefore counted, and nothing from the following day is.
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            // Only invoice items that carry a contract are counted, summing ValorLiquido. A
            // contract with no such items in the period is absent from the result rather than
            // listed with zero.
            var faturamento = from item in Db.GetTable<ItemDeFaturaEntity>()
                              join fatura in Db.GetTable<FaturaEntity>() on item.IdFatura equals fatura.Id
                              where item.IdContrato != null && fatura.DataDeEmissao >= inicio && fatura.DataDeEmissao < fim
                              group item by item.IdContrato.Value into g
                              select new FaturamentoPorContratoDTO
                              {
                                  IdContrato = g.Key,
                                  ValorFaturado = g.Sum(i => i.ValorLiquido)
                              };
            return faturamento.ToList();
        }

        /// <summary>
        /// The items paid by monthly measurement ("Apuração mensal") of the customer's active
        /// contracts.
        /// </summary>
        public List<ContratoDeServicosDTO.ItemDTO> ListaItensComRemuneracaoVariavel(int idCliente)
        {
            // The contract join is inner, so only items whose contract exists, is active and
            // belongs to the customer are returned. Service, payer, revenue account and unit are
            // left joins, so their names are null when absent. Only the exact text "Apuração
            // mensal" matches, and results are ordered by contract number, then item Id.
            var itens = from item in Db.GetTable<ItemDeContratoDeServicosEntity>()
                        join contrato in Db.GetTable<ContratoDeServicosEntity>() on item.IdContrato equals contrato.Id
                        join servico in Db.GetTable<Domain.entity.Servico>() on item.IdServico equals servico.Id into servicos
                        from servico in servicos.DefaultIfEmpty()
                        join sacado in Db.GetTable<ClienteFornecedorEntity>() on item.IdSacado equals sacado.Id into sacados
                        from sacado in sacados.DefaultIfEmpty()
                        join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaDeReceita equals conta.Id into contas
                        from conta in contas.DefaultIfEmpty()
                        join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        where contrato.IdCliente == idCliente && contrato.Ativo && item.FormaDeRemuneracao == "Apuração mensal"
                        orderby contrato.NumeroContrato, item.Id
                        select new ContratoDeServicosDTO.ItemDTO
                        {
                            Id = item.Id,
                            TimeStamp = item.TimeStamp,
                            IdContrato = item.IdContrato,
                            IdServico = item.IdServico,
                            NomeDoServico = servico.Nome,
                            DescricaoParaNF = item.DescricaoParaNF,
                            FormaDeRemuneracao = item.FormaDeRemuneracao,
                            ValorTotal = item.ValorTotal,
                            DiaDeVencimento = item.DiaDeVencimento,
                            VencimentoPrimeiraFatura = item.VencimentoPrimeiraFatura,
                            Comissao = item.Comissao,
                            NomeDoSacado = sacado.Nome,
                            IdSacado = item.IdSacado,
                            IdContaDeReceita = item.IdContaDeReceita,
                            NomeDaContaDeReceita = conta.Nome,
                            IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                            AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                            NomeDoProjeto = contrato.NomeDoProjeto,
                            NumeroContrato = contrato.NumeroContrato
                        };
            return itens.ToList();
        }

        public List<string> ListaIndicesDeReajustesDeContratos()
        {
            // Returns distinct, non-empty index names in alphabetical order. A name used by
            // several contracts appears once.
            return Db.GetTable<ContratoDeServicosEntity>()
                .Where(c => c.NomeDoIndiceDeReajuste != null && c.NomeDoIndiceDeReajuste != "")
                .Select(c => c.NomeDoIndiceDeReajuste).Distinct().OrderBy(n => n).ToList();
        }

        public List<string> ListaSituacoesDeProjetos()
        {
            // Built the same way as the index list, but for project situations.
            return Db.GetTable<ContratoDeServicosEntity>()
                .Where(c => c.SituacaoDoProjeto != null && c.SituacaoDoProjeto != "")
                .Select(c => c.SituacaoDoProjeto).Distinct().OrderBy(n => n).ToList();
        }

        /// <summary>
        /// The contract with its items and their instalments, each instalment in the situation of
        /// its billable item when it has one; null when there is no such contract.
        /// </summary>
        public ContratoDeServicosBO ConsultaContrato(int idContrato)
        {
            // Returns null when the Id matches no contract. Items and instalments are read only
            // after the contract is found.
            var contrato = Db.GetTable<ContratoDeServicosEntity>().FirstOrDefault(c => c.Id == idContrato);
            if (contrato == null) return null;

            var bo = new ContratoDeServicosBO
            {
                Id = contrato.Id,
                TimeStamp = contrato.TimeStamp,
                DataContratacao = contrato.DataContratacao,
                IdEmpresa = contrato.IdEmpresa,
                IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                IdCliente = contrato.IdCliente,
                IdRepresentante = contrato.IdRepresentante,
                NumeroContrato = contrato.NumeroContrato,
                DataInicio = contrato.DataInicio,
                DataTermino = contrato.DataTermino,
                Ativo = contrato.Ativo,
                NomeDoProjeto = contrato.NomeDoProjeto,
                SituacaoDoProjeto = contrato.SituacaoDoProjeto,
                NomeDoIndiceDeReajuste = contrato.NomeDoIndiceDeReajuste,
                DataDoUltimoReajuste = contrato.DataDoUltimoReajuste,
                FormaDeCobranca = contrato.FormaDeCobranca,
                Observacao = contrato.Observacao
            };

            // Items are read in Id order, and their ids limit the instalment query below.
            var itens = Db.GetTable<ItemDeContratoDeServicosEntity>().Where(i => i.IdContrato == idContrato).OrderBy(i => i.Id).ToList();
            var idsItens = itens.Select(i => i.Id).ToList();
            // A single query reads every instalment of the contract's items. Each instalment
            // carries the greatest Situacao, in string order, among its billable records, or null
            // when it has none. The lookup groups instalments by item and keeps due-date order,
            // then Id.
            var parcelas = (from parcela in Db.GetTable<ParcelaDeContratoDeServicosEntity>()
                            where idsItens.Contains(parcela.IdItem)
                            let situacaoDoFaturavel = Db.GetTable<FaturavelEntity>()
                                .Where(f => f.Origem == OrigemDasParcelas && f.IdOrigem == parcela.Id).Select(f => f.Situacao).Max()
                            orderby parcela.DataDeVencimento, parcela.Id
                            select new { parcela, situacaoDoFaturavel }).ToList().ToLookup(p => p.parcela.IdItem);

            foreach (var item in itens)
            {
                // An item with no instalments gets an empty list, because the lookup yields an
                // empty sequence for a missing key. Each instalment's situation comes from its
                // billable record when there is one, and otherwise from the instalment itself.
                var itemBO = new ContratoDeServicosBO.Item
                {
                    Id = item.Id,
                    TimeStamp = item.TimeStamp,
                    IdContrato = item.IdContrato,
                    IdServico = item.IdServico,
                    DescricaoParaNF = item.DescricaoParaNF,
                    FormaDeRemuneracao = item.FormaDeRemuneracao,
                    ValorTotal = item.ValorTotal,
                    DiaDeVencimento = item.DiaDeVencimento,
                    VencimentoPrimeiraFatura = item.VencimentoPrimeiraFatura,
                    Comissao = item.Comissao,
                    IdSacado = item.IdSacado,
                    IdContaDeReceita = item.IdContaDeReceita,
                    Parcelas = parcelas[item.Id].Select(p => new ContratoDeServicosBO.Parcela
                    {
                        Id = p.parcela.Id,
                        TimeStamp = p.parcela.TimeStamp,
                        IdItem = p.parcela.IdItem,
                        DataDeVencimento = p.parcela.DataDeVencimento,
                        Situacao = p.situacaoDoFaturavel ?? p.parcela.Situacao,
                        NumeroDaNotaFiscal = p.parcela.NumeroDaNotaFiscal,
                        Valor = p.parcela.Valor,
                        IdSacado = p.parcela.IdSacado
                    }).ToList()
                };
                // Items are added through the BO's AdicionaItem, one at a time, in Id order.
                bo.AdicionaItem(itemBO);
            }
            return bo;
        }

        /// <summary>
        /// Queues the deletion of the contract, its items, their instalments and the instalments'
        /// billable items; the caller submits.
        /// </summary>
        public void Exclui(int idContrato)
        {
            // The ids are gathered first because billable records can only be found through
            // instalment ids.
            var itens = Db.GetTable<ItemDeContratoDeServicosEntity>().Where(i => i.IdContrato == idContrato).ToList();
            var idsItens = itens.Select(i => i.Id).ToList();
            var parcelas = Db.GetTable<ParcelaDeContratoDeServicosEntity>().Where(p => idsItens.Contains(p.IdItem)).ToList();
            var idsParcelas = parcelas.Select(p => p.Id).ToList();

            // Every billable record of these instalments is queued for deletion, followed by the
            // instalments, the items and the contract. Nothing is submitted here, and an unknown
            // contract Id queues nothing.
            Db.GetTable<FaturavelEntity>().DeleteAllOnSubmit(Db.GetTable<FaturavelEntity>().Where(f => f.Origem == OrigemDasParcelas && idsParcelas.Contains(f.IdOrigem)).ToList());
            Db.GetTable<ParcelaDeContratoDeServicosEntity>().DeleteAllOnSubmit(parcelas);
            Db.GetTable<ItemDeContratoDeServicosEntity>().DeleteAllOnSubmit(itens);
            Db.GetTable<ContratoDeServicosEntity>().DeleteAllOnSubmit(Db.GetTable<ContratoDeServicosEntity>().Where(c => c.Id == idContrato).ToList());
        }
    }
}
