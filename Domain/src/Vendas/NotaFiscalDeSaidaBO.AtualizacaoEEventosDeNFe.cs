/*
 * Updates an outgoing invoice business object from its DTO and records its electronic-invoice
 * (NF-e) events. Atualiza copies the header fields, then rebuilds each child collection: it
 * indexes the current children by key, removes them all, and re-adds for each DTO entry either the
 * matching existing object or a new one. The item collection is rebuilt before the duplicatas,
 * because each duplicata's business unit is read from the first item. Duplicata rebuilding and the
 * spreading of surcharges or discounts over the installments run in Atualiza and again in
 * AtualizaDuplicatas. The Registra methods change SituacaoNFe and append an Evento stamped with
 * DateTime.Now.
 */
using DataTransfer;
using DataTransfer.DTO;
using Domain.Vendas;
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        /// <summary>
        /// Overwrites every header field unconditionally, so a null in the DTO clears the field on
        /// the entity. notaDTO.Tipo, Itens, Volumes and Eventos are dereferenced directly and must
        /// not be null. Only NotasReferenciadas falls back to an empty list.
        /// </summary>
        public void Atualiza(NotaFiscalDeSaidaDTO notaDTO)
        {
            this.ChaveDeAcesso = notaDTO.ChaveDeAcesso;
            this.CodigoSituacaoSefaz = notaDTO.CodigoSituacaoSefaz;
            this.DataDeCarregamento = notaDTO.DataDeCarregamento;
            this.DataDeEmissao = notaDTO.DataDeEmissao;
            this.DataDeSaida = notaDTO.DataDeSaida;
            this.DispensaConfirmacao = notaDTO.DispensaConfirmacao;
            this.Finalidade = notaDTO.Finalidade;
            this.IdAnoAgricola = notaDTO.IdAnoAgricola;
            this.IdCliente = notaDTO.IdCliente;
            this.IdEmpresa = notaDTO.IdEmpresa;
            this.IdInscricaoEstadual = notaDTO.IdInscricaoEstadual;
            this.IdLocalDeEntrega = notaDTO.IdLocalDeEntrega;
            this.IdNaturezaDeOperacao = notaDTO.IdNaturezaDeOperacao;
            this.IdPesagem = notaDTO.IdPesagem;
            this.IdPedido = notaDTO.IdPedido;
            this.IdTipo = notaDTO.Tipo.Id;
            this.IdTransportadora = notaDTO.IdTransportadora;
            this.IdUnidadeDaFederacaoDoReboque = notaDTO.IdUnidadeDaFederacaoDoReboque;
            this.IdUnidadeDaFederacaoDoVeiculo = notaDTO.IdUnidadeDaFederacaoDoVeiculo;
            this.InformacoesAdicionaisFisco = notaDTO.InformacoesAdicionaisFisco;
            this.InformacoesComplementares = notaDTO.InformacoesComplementares;
            this.IsConsumidorFinal = notaDTO.IsConsumidorFinal;
            this.ModalidadeFrete = notaDTO.ModalidadeFrete;
            this.MotivoRejeicaoSefaz = notaDTO.MotivoRejeicaoSefaz;
            this.NumeroNotaFiscal = notaDTO.NumeroNotaFiscal;
            this.NumeroReciboSefaz = notaDTO.NumeroReciboSefaz;
            this.Observacoes = notaDTO.Observacoes;
            this.PlacaDoReboque = notaDTO.PlacaDoReboque;
            this.PlacaDoVeiculo = notaDTO.PlacaDoVeiculo;
            this.SerieNotaFiscal = notaDTO.SerieNotaFiscal;
            this.SituacaoNFe = notaDTO.SituacaoNFe;
            this.TipoDeNotaFiscal = notaDTO.TipoDeNotaFiscal;
            this.TimeStamp = notaDTO.TimeStamp;
            this.ValorAcrescimosEDescontos = notaDTO.ValorAcrescimosEDescontos;
            this.ValorLiquido = notaDTO.ValorLiquido;
            this.ValorTotalDosProdutos = notaDTO.ValorTotalDosProdutos;
            // The current items are indexed by Id before removal so that an existing object can be
            // updated in place rather than replaced. The current item Ids must be distinct, or
            // ToDictionary throws.
            var itensDoBD = this.Itens.ToDictionary(i => i.Id);
            // ToList takes a copy, so RemoveItens does not enumerate the collection it is
            // changing.
            this.RemoveItens(this.Itens.ToList());
            // Rows flagged IsTotal are skipped and never become items.
            foreach (var itemDTO in notaDTO.Itens.Where(i => !i.IsTotal))
            {
                // An existing item is reused only when the DTO Id is positive and already present.
                // For example, Id 7 found in itensDoBD updates that object. Id 0, or an Id of 99
                // that is not present, yields a new Item, which still receives Id 99 on the Id
                // assignment below.
                NotaFiscalDeSaidaBO.Item itemBO = itemDTO.Id > 0 && itensDoBD.ContainsKey(itemDTO.Id) ? itensDoBD[itemDTO.Id] : new Item();
                // A CFOP of 0 is stored as null, meaning no CFOP.
                itemBO.CfopSaida = itemDTO.CfopSaida == 0 ? null : itemDTO.CfopSaida;
                itemBO.CodigoBeneficioFiscalUF = itemDTO.CodigoBeneficioFiscalUF;
                // A fresh CodificacaoContabilBO is built from the DTO coding each time; a null DTO
                // coding leaves the item without a coding.
                itemBO.CodificacaoDoCredito = itemDTO.CodificacaoDoCredito == null ? null : new ContabilidadeGerencial.CodificacaoContabilBO(itemDTO.CodificacaoDoCredito);
                itemBO.CodificacaoDoDebito = itemDTO.CodificacaoDoDebito == null ? null : new ContabilidadeGerencial.CodificacaoContabilBO(itemDTO.CodificacaoDoDebito);
                itemBO.Especificacoes = itemDTO.Especificacoes;
                itemBO.IdLote = itemDTO.Lote?.Id;
                itemBO.Id = itemDTO.Id;
                itemBO.IdContratoDeVendaDeGraos = itemDTO.IdContratoDeVendaDeGraos;
                itemBO.IdImovelRural = itemDTO.IdImovelRural;
                itemBO.IdItem = itemDTO.ItemDeEstoque?.Id;
                itemBO.IdLocalDeArmazenagem = itemDTO.IdLocalDeArmazenagem;
                itemBO.InformacoesAdicionais = itemDTO.InformacoesAdicionais;
                itemBO.IdNota = itemDTO.IdNota;
                itemBO.IdRomaneio = itemDTO.IdRomaneio;
                itemBO.IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
                itemBO.IsIsentoDeRetencoes = itemDTO.IsIsentoDeRetencoes;
                itemBO.PercDiferimentoIcms = itemDTO.PercDiferimentoIcms;
                itemBO.Quantidade = itemDTO.Quantidade;
                itemBO.ValorAcrescimosEDescontos = itemDTO.ValorAcrescimosEDescontos;
                itemBO.ValorCofins = itemDTO.ValorCofins;
                itemBO.ValorCofinsSt = itemDTO.ValorCofinsSt;
                itemBO.ValorDesconto = itemDTO.ValorDesconto;
                itemBO.ValorFrete = itemDTO.ValorFrete;
                itemBO.ValorIcms = itemDTO.ValorIcms;
                itemBO.ValorIcmsSt = itemDTO.ValorIcmsSt;
                itemBO.ValorIcmsDesonerado = itemDTO.ValorIcmsDesonerado;
                itemBO.ValorIpi = itemDTO.ValorIpi;
                itemBO.ValorLiquido = itemDTO.ValorLiquido;
                itemBO.ValorOutrasDespesas = itemDTO.ValorOutrasDespesas;
                itemBO.ValorPis = itemDTO.ValorPis;
                itemBO.ValorPisSt = itemDTO.ValorPisSt;
                itemBO.ValorSeguro = itemDTO.ValorSeguro;
                itemBO.ValorTotal = itemDTO.ValorTotal;
                itemBO.ValorUnitario = itemDTO.ValorUnitario;
                itemBO.IdContratoDeServicos = itemDTO.IdContratoDeServicos;
                itemBO.CstIcms = itemDTO.CstIcms;
                itemBO.CstPis = itemDTO.CstPis;
                itemBO.CstCofins = itemDTO.CstCofins;
                itemBO.Csosn = itemDTO.Csosn;
                itemBO.ModalidadeBcIcms = itemDTO.ModalidadeBcIcms;
                itemBO.ModalidadeBcIcmsSt = itemDTO.ModalidadeBcIcmsSt;
                itemBO.ValorBcIcms = itemDTO.ValorBcIcms;
                itemBO.ValorBcIcmsSt = itemDTO.ValorBcIcmsSt;
                itemBO.ValorBcIcmsDesonerado = itemDTO.ValorBcIcmsDesonerado;
                itemBO.ValorBcPis = itemDTO.ValorBcPis;
                itemBO.ValorBcPisSt = itemDTO.ValorBcPisSt;
                itemBO.ValorBcCofins = itemDTO.ValorBcCofins;
                itemBO.ValorBcCofinsSt = itemDTO.ValorBcCofinsSt;
                itemBO.AliquotaIcms = itemDTO.AliquotaIcms;
                itemBO.AliquotaIcmsSt = itemDTO.AliquotaIcmsSt;
                itemBO.AliquotaIcmsDesonerado = itemDTO.AliquotaIcmsDesonerado;
                itemBO.AliquotaPis = itemDTO.AliquotaPis;
                itemBO.AliquotaPisSt = itemDTO.AliquotaPisSt;
                itemBO.AliquotaCofins = itemDTO.AliquotaCofins;
                itemBO.AliquotaCofinsSt = itemDTO.AliquotaCofinsSt;
                itemBO.MotivoDesoneracaoIcms = itemDTO.MotivoDesoneracaoIcms;
                itemBO.TimeStamp = itemDTO.TimeStamp;
                itemBO.PercReducaoBcIcms = itemDTO.PercReducaoBcIcms;
                itemBO.CEnqIpi = itemDTO.CEnqIpi;
                itemBO.CstIpi = itemDTO.CstIpi;
                itemBO.AliquotaIpi = itemDTO.AliquotaIpi;
                // The item is attached before its crops of origin are rebuilt. The crop loop can
                // end early with continue, so the item must already be in the collection by then.
                this.AdicionaItem(itemBO);


                // Lavouras are not matched by Id like the other children. The list is cleared and
                // new LavouraDeOrigem objects are created that carry the DTO Id. When the DTO list
                // is null, the item is left with no lavouras.
                itemBO.RemoveLavourasDeOrigem(itemBO.LavourasDeOrigem.ToList());
                if (itemDTO.LavourasDeOrigem == null) continue;
                foreach (var lavouraDto in itemDTO.LavourasDeOrigem)
                {
                    var lavouraBo = new LavouraDeOrigem
                    {
                        Id = lavouraDto.Id,
                        IdLavoura = lavouraDto.IdLavoura,
                        Percentagem = lavouraDto.Percentagem,
                        Quantidade = lavouraDto.Quantidade,
                    };
                    itemBO.AdicionaLavouraDeOrigem(lavouraBo);
                }
            }

            // Duplicatas are rebuilt here only when the DTO carries no AlteracaoDeDuplicatas.
            // Otherwise the current duplicatas are left as they are, and changes go through
            // AtualizaDuplicatas.
            if (notaDTO.AlteracaoDeDuplicatas == null)
            {
                // Duplicatas are keyed by IdContaAReceber rather than Id, so two current
                // duplicatas with the same receivable id make ToDictionary throw.
                var duplicatasDoBD = this.Duplicatas.ToDictionary(d => d.IdContaAReceber);
                this.RemoveDuplicatas(this.Duplicatas.ToList());

                foreach (var duplicataDTO in notaDTO.Duplicatas)
                {
                    // A positive IdContaAReceber that is already known reuses that duplicata. Any
                    // other value creates a new one.
                    var duplicataBO = duplicataDTO.IdContaAReceber > 0 && duplicatasDoBD.ContainsKey(duplicataDTO.IdContaAReceber) ? duplicatasDoBD[duplicataDTO.IdContaAReceber] : new Duplicata();
                    duplicataBO.DataVencimento = duplicataDTO.DataVencimento;
                    duplicataBO.IdContaAReceber = duplicataDTO.IdContaAReceber;
                    duplicataBO.IdPrevisao = duplicataDTO.IdPrevisao;
                    duplicataBO.IdNota = duplicataDTO.IdNota;
                    // The business unit comes from the parent unit of the first item's credit
                    // coding. It is null when the first item has no credit coding with a unit. This
                    // runs after the items are rebuilt, so it uses the new items.
                    duplicataBO.IdUnidadeDeNegocio = Itens.Any() && Itens.First().CodificacaoDoCredito?.IdUnidadeDeNegocio != null ? Itens.First().CodificacaoDoCredito.UnidadeDeNegocio.IdUnidadeMae : null;
                    duplicataBO.NumeroParcela = duplicataDTO.NumeroParcela;
                    duplicataBO.ValorPrincipal = duplicataDTO.Valor;
                    this.AdicionaDuplicata(duplicataBO);
                }
                // Surcharges and discounts are spread only for an invoice that is a fatura, has an
                // order and has at least one duplicata.
                if (IsNotaFiscalFatura && Duplicatas.Any() && Pedido != null)
                {
                    // A positive difference is a surcharge and a negative one a discount. For
                    // example, an order of 1000 against ValorLiquido 950 gives a surcharge of 50.
                    // ValorLiquido 1020 gives a discount of 20.
                    var deltaTotal = Pedido.ValorTotal - ValorLiquido;
                    var acrescimosLiquidos = deltaTotal > 0 ? deltaTotal : 0;
                    var descontosLiquidos = deltaTotal < 0 ? -deltaTotal : 0;

                    // Amounts already received on these receivables are summed, so that only the
                    // remainder is spread over the installments.
                    var recebimentos = IdsContasAReceber.Any() ? repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(IdsContasAReceber) : new List<Financeiro.RecebimentoDeTituloBO>();
                    var acrescimosJaRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDeOutrosAcrescimos) : 0;
                    var descontosJaRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDosDescontos) : 0;

                    // For example, a surcharge of 50 with 10 already received leaves 40 to spread.
                    // The remainder turns negative when more was received than the difference.
                    var acrescimosARatear = acrescimosLiquidos - acrescimosJaRecebidos;
                    var descontosARatear = descontosLiquidos - descontosJaRecebidos;
                    // The test uses the net amounts, not the remainders. When the order total
                    // equals ValorLiquido, the installments keep whatever surcharge and discount
                    // values they already held.
                    if (acrescimosLiquidos > 0 || descontosLiquidos > 0)
                    {
                        foreach (var duplicata in Duplicatas)
                        {
                            // Each installment gets a share proportional to its principal. For
                            // example, three installments of 100 out of a total of 300 each have a
                            // ratio of 1/3.
                            var razao = duplicata.ValorPrincipal / ValorTotalDasDuplicatas;
                            // Math.Round with two digits uses banker's rounding by default. For
                            // example, 40 times 1/3 gives 13.33 per installment, and the three
                            // together total 39.99.
                            duplicata.ValorDosAcrescimosAReceber = Math.Round(acrescimosARatear * razao, 2);
                            duplicata.ValorDosDescontosAAplicar = Math.Round(descontosARatear * razao, 2);
                        }
                        // The rounding leftover, 0.01 in the example above, is added to the last
                        // installment, which then holds 13.34. This makes the installments add up
                        // exactly to the amount spread.
                        var deltaAcrescimos = acrescimosARatear - Duplicatas.Sum(d => d.ValorDosAcrescimosAReceber);
                        var deltaDescontos = descontosARatear - Duplicatas.Sum(d => d.ValorDosDescontosAAplicar);
                        Duplicatas.Last().ValorDosAcrescimosAReceber += deltaAcrescimos;
                        Duplicatas.Last().ValorDosDescontosAAplicar += deltaDescontos;
                    }
                }
            }
            

            // Volumes follow the same pattern, keyed by Id: a positive known Id is reused, and
            // anything else creates a new volume.
            var volumesDoBD = this.Volumes.ToDictionary(d => d.Id);
            this.RemoveVolumes(this.Volumes.ToList());
            foreach (var volumeDTO in notaDTO.Volumes)
            {
                var voumeBO = volumeDTO.Id > 0 && volumesDoBD.ContainsKey(volumeDTO.Id) ? volumesDoBD[volumeDTO.Id] : new Volume();
                voumeBO.Especie = volumeDTO.Especie;
                voumeBO.Id = volumeDTO.Id;
                voumeBO.IdNota = volumeDTO.IdNota;
                voumeBO.PesoBruto = volumeDTO.PesoBruto;
                voumeBO.PesoLiquido = volumeDTO.PesoLiquido;
                voumeBO.Quantidade = volumeDTO.Quantidade;
                this.AdicionaVolume(voumeBO);
            }

            // Events are rebuilt from the DTO too. Any event missing from notaDTO.Eventos drops
            // out of the collection, so the DTO must carry the full event history.
            var eventosDoBD = this.Eventos.ToDictionary(d => d.Id);
            this.RemoveEventos(this.Eventos.ToList());
            foreach (var eventoDTO in notaDTO.Eventos)
            {
                var eventoBO = eventoDTO.Id > 0 && eventosDoBD.ContainsKey(eventoDTO.Id) ? eventosDoBD[eventoDTO.Id] : new Evento();
                eventoBO.ArquivoXml = eventoDTO.ArquivoXml;
                eventoBO.DataEHora = eventoDTO.DataEHora;
                eventoBO.Id = eventoDTO.Id;
                eventoBO.IdNota = eventoDTO.IdNota;
                eventoBO.CodigoSituacao = eventoDTO.CodigoSituacao;
                eventoBO.NomeEvento = eventoDTO.NomeEvento;
                eventoBO.NumeroProtocolo = eventoDTO.NumeroProtocolo;
                this.AdicionaEvento(eventoBO);
            }

            var notasReferenciadasDoBD = this.NotasReferenciadas.ToDictionary(n => n.Id);
            this.RemoveNotasReferenciadas(this.NotasReferenciadas.ToList());
            // A null list of referenced notes counts as empty, which removes every current
            // reference.
            foreach (var notaReferenciadaDTO in notaDTO.NotasReferenciadas ?? new List<NotaFiscalDeSaidaDTO.NotaReferenciada>())
            {
                var notaReferenciadaBO = notaReferenciadaDTO.Id > 0 && notasReferenciadasDoBD.ContainsKey(notaReferenciadaDTO.Id) ? notasReferenciadasDoBD[notaReferenciadaDTO.Id] : new NotaReferenciada();
                notaReferenciadaBO.Id = notaReferenciadaDTO.Id;
                notaReferenciadaBO.IdNota = notaReferenciadaDTO.IdNota;
                notaReferenciadaBO.ChaveDeAcesso = notaReferenciadaDTO.ChaveDeAcesso;
                this.AdicionaNotaReferenciada(notaReferenciadaBO);
            }
        }
        /// <summary>
        /// Replaces the duplicatas with the proposed ones and then reruns the same surcharge and
        /// discount spread as Atualiza. Unlike Atualiza, the DTO Id is taken as the
        /// IdContaAReceber, and IdNota comes from this invoice rather than from the DTO.
        /// </summary>
        public void AtualizaDuplicatas(AlteracaoDeDuplicatasDTO alteracao)
        {
            var duplicatasDoBD = this.Duplicatas.ToDictionary(d => d.IdContaAReceber);
            this.RemoveDuplicatas(this.Duplicatas.ToList());

            foreach (var duplicataDTO in alteracao.DuplicatasPropostas)
            {
                // The proposed Id is matched against IdContaAReceber, the key of duplicatasDoBD,
                // and a duplicata is reused only when that Id is positive and found.
                var duplicataBO = duplicataDTO.Id > 0 && duplicatasDoBD.ContainsKey(duplicataDTO.Id) ? duplicatasDoBD[duplicataDTO.Id] : new Duplicata();
                duplicataBO.DataVencimento = duplicataDTO.DataVencimento;
                duplicataBO.IdContaAReceber = duplicataDTO.Id;
                duplicataBO.IdNota = Id;
                // The business unit comes from the items currently attached, so this method relies
                // on the items already being up to date.
                duplicataBO.IdUnidadeDeNegocio = Itens.Any() && Itens.First().CodificacaoDoCredito?.IdUnidadeDeNegocio != null ? Itens.First().CodificacaoDoCredito.UnidadeDeNegocio.IdUnidadeMae : null;
                duplicataBO.NumeroParcela = duplicataDTO.NumeroParcela;
                duplicataBO.ValorPrincipal = duplicataDTO.Valor;
                this.AdicionaDuplicata(duplicataBO);
            }
            // The order-versus-ValorLiquido spread is the same one Atualiza runs when no
            // AlteracaoDeDuplicatas is given, including the rounding leftover going to the last
            // installment.
            if (IsNotaFiscalFatura && Duplicatas.Any() && Pedido != null)
            {
                var deltaTotal = Pedido.ValorTotal - ValorLiquido;
                var acrescimosLiquidos = deltaTotal > 0 ? deltaTotal : 0;
                var descontosLiquidos = deltaTotal < 0 ? -deltaTotal : 0;

                var recebimentos = IdsContasAReceber.Any() ? repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(IdsContasAReceber) : new List<Financeiro.RecebimentoDeTituloBO>();
                var acrescimosJaRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDeOutrosAcrescimos) : 0;
                var descontosJaRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDosDescontos) : 0;

                var acrescimosARatear = acrescimosLiquidos - acrescimosJaRecebidos;
                var descontosARatear = descontosLiquidos - descontosJaRecebidos;
                if (acrescimosLiquidos > 0 || descontosLiquidos > 0)
                {
                    foreach (var duplicata in Duplicatas)
                    {
                        var razao = duplicata.ValorPrincipal / ValorTotalDasDuplicatas;
                        duplicata.ValorDosAcrescimosAReceber = Math.Round(acrescimosARatear * razao, 2);
                        duplicata.ValorDosDescontosAAplicar = Math.Round(descontosARatear * razao, 2);
                    }
                    var deltaAcrescimos = acrescimosARatear - Duplicatas.Sum(d => d.ValorDosAcrescimosAReceber);
                    var deltaDescontos = descontosARatear - Duplicatas.Sum(d => d.ValorDosDescontosAAplicar);
                    Duplicatas.Last().ValorDosAcrescimosAReceber += deltaAcrescimos;
                    Duplicatas.Last().ValorDosDescontosAAplicar += deltaDescontos;
                }
            }
        }
        /// <summary>
        /// Appends a send event with code "000" and the sent XML. NumeroReciboSefaz is always
        /// overwritten, even with null.
        /// </summary>
        public void RegistraEnvioDeNFe(string numeroDoRecibo, string xmlEnvio)
        {
            var gerado = new Evento
            {
                CodigoSituacao = "000",
                DataEHora = DateTime.Now,
                IdNota = this.Id,
                NomeEvento = "NFe enviada à Sefaz",
                ArquivoXml = xmlEnvio
            };
            // The status becomes "Enviada" only when a receipt number is given. With a null
            // receipt number, the previous status is kept.
            this.SituacaoNFe = numeroDoRecibo == null ? this.SituacaoNFe : "Enviada";
            this.NumeroReciboSefaz = numeroDoRecibo;
            this.AdicionaEvento(gerado);
        }
        /// <summary>
        /// Both checks run before anything changes, so a missing access key or a missing XML throws
        /// and leaves the entity untouched.
        /// </summary>
        public void RegistraAutorizacaoDeUsoDeNFe(NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            if (eventoDTO.ChaveDeAcesso == null)
                throw new Exception("Chave de acesso não informada!");
            if (eventoDTO.ArquivoXml == null)
                throw new Exception("O arquivo xml está vazio!");

            // The authorization event stores no XML. The authorized XML is kept on the invoice
            // itself, on the ArquivoXml assignment below.
            var autorizado = new Evento
            {
                CodigoSituacao = eventoDTO.CodigoSituacao,
                DataEHora = DateTime.Now,
                IdNota = this.Id,
                NomeEvento = eventoDTO.NomeEvento,
                NumeroProtocolo = eventoDTO.NumeroProtocolo
            };
            // Authorization sets the status, the access key and the XML together, in the same call
            // that appends the event.
            this.SituacaoNFe = "Autorizada";
            this.ChaveDeAcesso = eventoDTO.ChaveDeAcesso;
            this.ArquivoXml = eventoDTO.ArquivoXml;
            this.AdicionaEvento(autorizado);
        }
        /// <summary>
        /// Marks the invoice "Rejeitada" and appends the event with its XML. ChaveDeAcesso and
        /// MotivoRejeicaoSefaz are left unchanged here.
        /// </summary>
        public void RegistraRejeicaoDeNFe(NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            var rejeitada = new Evento
            {
                ArquivoXml = eventoDTO.ArquivoXml,
                CodigoSituacao = eventoDTO.CodigoSituacao,
                DataEHora = DateTime.Now,
                IdNota = this.Id,
                NomeEvento = eventoDTO.NomeEvento,
                NumeroProtocolo = eventoDTO.NumeroProtocolo
            };
            this.SituacaoNFe = "Rejeitada";
            this.AdicionaEvento(rejeitada);
        }

        /// <summary>
        /// Cancellation also clears the weighing link on the invoice and the grain contract and
        /// romaneio links on every item, so they no longer point at this invoice. The event records
        /// no XML and no protocol number.
        /// </summary>
        public void RegistraCancelamentoDeNFe(NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            var cancelada = new Evento
            {
                CodigoSituacao = eventoDTO.CodigoSituacao,
                DataEHora = DateTime.Now,
                IdNota = this.Id,
                NomeEvento = eventoDTO.NomeEvento,
            };
            this.SituacaoNFe = "Cancelada";
            this.IdPesagem = null;
            foreach (var itemDeNota in Itens)
            {
                itemDeNota.IdContratoDeVendaDeGraos = null;
                itemDeNota.IdRomaneio = null;
            }
            this.AdicionaEvento(cancelada);
        }

        /// <summary>
        /// A correction letter only appends its event. SituacaoNFe and the invoice data are left as
        /// they are.
        /// </summary>
        public void RegistraCartaDeCorrecaoDeNFe(NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            var gerado = new Evento
            {
                ArquivoXml = eventoDTO.ArquivoXml,
                CodigoSituacao = eventoDTO.CodigoSituacao,
                DataEHora = DateTime.Now,
                IdNota = this.Id,
                NomeEvento = eventoDTO.NomeEvento,
                NumeroProtocolo = eventoDTO.NumeroProtocolo
            };
            this.AdicionaEvento(gerado);
        }

    }
}
