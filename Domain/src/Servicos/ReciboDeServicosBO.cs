/*
 * Models a service receipt: a client, dates, a discount and a list of items, with the client and
 * the agricultural year loaded lazily through the repository. Atualiza refreshes it from a DTO and
 * reuses saved item objects by Id. Fatura turns it into a one-line invoice with a single
 * installment, and Contabiliza turns it into an accounting entry. Items added through AdicionaItem
 * are subscribed to the receipt's PropertyChanged event, so later changes of the receipt's Id or
 * Repositorio reach them. Fatura and Contabiliza both read Cliente and AnoAgricola, so they throw
 * when either lookup finds nothing.
 */
using Constants.Enums;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Domain.Servicos
{
    public class ReciboDeServicosBO : BasicBO
    {
        private int idCliente;
        /// <summary>
        /// Cached lookups: anoAgricola and cliente are filled on the first read of AnoAgricola and
        /// Cliente, and cleared when DataDeEmissao or IdCliente changes.
        /// </summary>
        private AnoAgricolaBO anoAgricola;
        private ClienteFornecedorBO cliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacoes;
        /// <summary>
        /// New receipts default to today's date, which also decides the agricultural year found on
        /// the first lookup.
        /// </summary>
        private DateTime dataDeEmissao = DateTime.Today;

        public DateTime DataDeEmissao
        {
            get
            {
                return this.dataDeEmissao;
            }
            set
            {
                if (this.dataDeEmissao == value)
                    return;
                this.dataDeEmissao = value;
                // AnoAgricola is derived from this date, so its listeners are told too, and the
                // cache is dropped so the next read queries the year for the new date.
                this.OnPropertyChanged(JsonLabels.AnoAgricola);
                this.OnPropertyChanged(JsonLabels.DataDeEmissao);
                this.anoAgricola = null;
            }
        }
        public DateTime DataDeVencimento
        {
            get
            {
                return this.dataDeVencimento;
            }
            set
            {
                if (this.dataDeVencimento == value)
                    return;
                this.dataDeVencimento = value;
                this.OnPropertyChanged(JsonLabels.DataDeVencimento);
            }
        }
        public int IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                if (this.idEmpresa == value)
                    return;
                this.idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }
        public int IdCliente
        {
            get
            {
                return this.idCliente;
            }
            set
            {
                if (this.idCliente == value)
                    return;
                this.idCliente = value;
                // The cached client belongs to the old Id, so listeners of Cliente are told and
                // the next read of Cliente loads the new one.
                this.OnPropertyChanged(JsonLabels.Cliente);
                this.OnPropertyChanged(JsonLabels.IdCliente);
                this.cliente = null;
            }
        }
        public decimal ValorDoDesconto
        {
            get
            {
                return this.valorDoDesconto;
            }
            set
            {
                if (this.valorDoDesconto == value)
                    return;
                this.valorDoDesconto = value;
                // The net total depends on the discount, so its listeners are told as well.
                this.OnPropertyChanged(JsonLabels.ValorTotalLiquido);
                this.OnPropertyChanged(JsonLabels.ValorDoDesconto);
            }
        }
        public string Observacoes
        {
            get
            {
                return this.observacoes;
            }
            set
            {
                if (string.Equals(this.observacoes, value, StringComparison.Ordinal))
                    return;
                this.observacoes = value;
                this.OnPropertyChanged(JsonLabels.Observacoes);
            }
        }
        /// <summary>
        /// Adding through AdicionaItem rather than Itens.Add is what stamps an item with this
        /// receipt's Id and repository and subscribes it to changes.
        /// </summary>
        public List<ReciboDeServicosBO.Item> Itens { get; } = new List<ReciboDeServicosBO.Item>();
        public decimal ValorTotalBruto
        {
            get
            {
                // Summing decimals throws OverflowException when the total leaves the decimal
                // range; the catch turns that, or any other failure such as a null item, into
                // zero.
                try
                {
                    return Enumerable.Sum(this.Itens, i => i.Valor);
                }
                catch
                {
                    return 0M;
                }
            }
        }
        public decimal ValorTotalLiquido
        {
            get
            {
                // Net value is gross minus discount, e.g. items of 100 and 200 with a discount of
                // 10 give 290.
                return this.ValorTotalBruto - this.ValorDoDesconto;
            }
        }
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // Returns the cached year when there is one; otherwise it queries the repository
                // with the emission date and throws if no year covers that date.
                if (this.anoAgricola != null)
                    return this.anoAgricola;
                
                this.anoAgricola = this.repositorio.AnosAgricolas.ConsultaAno(this.DataDeEmissao);
                
                if (this.anoAgricola == null)
                    throw new Exception(string.Format("Ano {0} não cadastrado!", this.DataDeEmissao.Year));
                
                // The loaded year keeps any repository it already has and receives this receipt's
                // repository only when it has none.
                AnoAgricolaBO local = this.anoAgricola;
                IRepositorio repositorio = local.Repositorio;
                local.Repositorio = (repositorio ?? this.repositorio);
                return this.anoAgricola;
            }
        }
        public ClienteFornecedorBO Cliente
        {
            get
            {
                // Same lazy pattern as AnoAgricola, keyed on idCliente; an unknown Id throws with
                // that Id in the message.
                if (this.cliente != null)
                    return this.cliente;
                
                this.cliente = this.repositorio.ClientesFornecedores.Consulta(this.idCliente);
                
                if (this.cliente == null)
                    throw new Exception(string.Format("Cliente {0} não cadastrado!", this.idCliente));
                
                ClienteFornecedorBO local = this.cliente;
                IRepositorio repositorio = local.Repositorio;
                local.Repositorio = (repositorio ?? this.repositorio);
                return this.cliente;
            }
        }

        public void AdicionaItem(ReciboDeServicosBO.Item item)
        {
            // Stamps the item with this receipt's current Id and repository, then subscribes it so
            // that later changes of either are pushed to it by ReciboChanged. Adding the same item
            // twice subscribes it twice.
            item.IdRecibo = this.Id;
            item.Repositorio = this.repositorio;
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item.ReciboChanged);
            this.Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<ReciboDeServicosBO.Item> itens)
        {
            foreach (ReciboDeServicosBO.Item item in itens)
                this.Itens.Add(item);
        }

        public void RemoveItem(ReciboDeServicosBO.Item item)
        {
            // A new delegate over the same item and method compares equal to the one subscribed,
            // so this removes one subscription; List.Remove then drops the first matching entry.
            this.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(item.ReciboChanged);
            this.Itens.Remove(item);
        }

        public void RemoveItens(IEnumerable<ReciboDeServicosBO.Item> itens)
        {
            // Callers passing Itens itself must pass a copy, because RemoveItem changes the list
            // while it is being enumerated; Atualiza does this with ToList.
            foreach (ReciboDeServicosBO.Item item in itens)
                this.RemoveItem(item);
        }

        public void Atualiza(ReciboDeServicosDTO reciboDTO)
        {
            // Scalar fields go through the setters, so changes of DataDeEmissao and IdCliente also
            // clear the cached year and client.
            this.DataDeEmissao = reciboDTO.DataDeEmissao;
            this.DataDeVencimento = reciboDTO.DataDeVencimento;
            this.IdCliente = reciboDTO.IdCliente;
            this.IdEmpresa = reciboDTO.IdEmpresa;
            this.Observacoes = reciboDTO.Observacoes;
            this.TimeStamp = reciboDTO.TimeStamp;
            this.ValorDoDesconto = reciboDTO.ValorDoDesconto;
            // Unsaved items with Id 0 are left out, so they are always rebuilt from the DTO.
            Dictionary<int, ReciboDeServicosBO.Item> itensPorId = Enumerable.ToDictionary(Enumerable.Where(this.Itens, i => i.Id != 0), i => i.Id);
            // Every item is unsubscribed and removed first; the ToList copy lets RemoveItens
            // iterate while the list shrinks.
            this.RemoveItens(Enumerable.ToList(this.Itens));
            foreach (ReciboDeServicosDTO.Item dto in reciboDTO.Itens)
            {
                // A DTO item whose Id matches a saved item reuses that same object; any other DTO
                // item gets a new Item. Items end up in the DTO's order.
                ReciboDeServicosBO.Item item = itensPorId.ContainsKey(dto.Id) ? itensPorId[dto.Id] : new ReciboDeServicosBO.Item();
                item.Descricao = dto.Descricao;
                item.IdContaCredito = dto.IdContaCredito;
                item.IdContrato = dto.IdContrato;
                // This IdRecibo is overwritten by AdicionaItem, which stamps the item with the
                // receipt's own Id.
                item.IdRecibo = dto.IdRecibo;
                item.IdUnidadeDeNegocio = dto.IdUnidadeDeNegocio;
                item.TimeStamp = dto.TimeStamp;
                item.Valor = dto.Valor;
                this.AdicionaItem(item);
            }
        }

        public void VinculaFaturaveis(IEnumerable<FaturavelBO> faturaveis)
        {
            // Pairs faturaveis with items by position, so the n-th faturavel gets the n-th item's
            // Id and is marked billed. When there are fewer faturaveis than items, ElementAt
            // throws and the empty catch skips that index; faturaveis beyond the item count are
            // left untouched.
            for (int index = 0; index < this.Itens.Count; ++index)
            {
                try
                {
                    faturaveis.ElementAt<FaturavelBO>(index).IdItemDeRecibo = new int?(Enumerable.ElementAt<ReciboDeServicosBO.Item>(this.Itens, index).Id);
                    faturaveis.ElementAt<FaturavelBO>(index).Situacao = "Faturado";
                }
                catch
                {
                }
            }
        }

        public FaturaBO Fatura()
        {
            // The invoice carries the receipt's totals; reading AnoAgricola here throws if no
            // agricultural year covers the emission date.
            FaturaBO faturaBo = new FaturaBO()
            {
                TipoDeFatura = "Servicos",
                DataDeEmissao = this.DataDeEmissao,
                IdEmpresa = this.IdEmpresa,
                IdCliente = this.IdCliente,
                IdAnoAgricola = new int?(this.AnoAgricola.Id),
                Repositorio = this.repositorio,
                ValorDescontoComercial = this.ValorDoDesconto,
                ValorLiquidoDosItens = this.ValorTotalLiquido,
                ValorTotalBruto = this.ValorTotalBruto,
                ValorTotalLiquido = this.ValorTotalLiquido
            };
            // The custom format pads to at least three digits and groups thousands by the current
            // culture, e.g. Id 7 gives "007" and Id 1234 gives "1,234" under a comma-grouping
            // culture.
            string numeroDoRecibo = this.Id.ToString("#,000");
            // The whole receipt becomes one invoice line of quantity 1 at the net value, so the
            // individual items do not appear on the invoice.
            FaturaBO.Item itemDaFatura = new FaturaBO.Item()
            {
                Especificacao = "RECIBO DE SERVIÇOS " + numeroDoRecibo + " - " + this.Cliente.Nome,
                IdOrigem = this.Id,
                PrecoUnitario = this.ValorTotalLiquido,
                Quantidade = 1M,
                TipoDeOrigem = "RECIBO DE SERVIÇOS",
                ValorBruto = this.ValorTotalLiquido,
                ValorLiquido = this.ValorTotalLiquido,
                ValorDaBaseDeCalculoDasRetencoes = this.ValorTotalLiquido
            };
            faturaBo.AdicionaItem(itemDaFatura);
            // A single installment, "1/1", due on DataDeVencimento, for the invoice's own net
            // total as it stands after the line was added.
            FaturaBO.Duplicata duplicata = new FaturaBO.Duplicata()
            {
                DataVencimento = this.DataDeVencimento,
                NumeroParcela = "1/1",
                ValorPrincipal = faturaBo.ValorTotalLiquido
            };
            faturaBo.AdicionaDuplicata(duplicata);
            return faturaBo;
        }

        public LancamentoContabilBO Contabiliza()
        {
            // The header takes the net value. The debits below are the client's net amount plus
            // the discount, which together match the gross amount credited by the items.
            LancamentoContabilBO lancamentoContabilBo = new LancamentoContabilBO()
            {
                IdEmpresa = this.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento = string.Format("Recibo de serviços {0}", this.Id),
                Origem = "Recibo de Serviços",
                DataReferencia = new DateTime?(this.DataDeEmissao),
                Historico = "SERVIÇOS PRESTADOS A " + this.Cliente.Nome,
                IdAnoAgricola = this.AnoAgricola.Id,
                Repositorio = this.repositorio,
                Valor = new decimal?(this.ValorTotalLiquido)
            };
            LancamentoContabilBO.Partida p0 = new LancamentoContabilBO.Partida()
            {
                IdClienteFornecedor = new int?(this.IdCliente),
                IdContaContabil = this.Cliente.IdContaCliente.GetValueOrDefault(),
                ValorDebito = new decimal?(this.ValorTotalLiquido)
            };
            lancamentoContabilBo.AdicionaPartida(p0);
            // Discount debits are made only when a discount is set; their account comes from a
            // parameter entry, and if that entry is missing the posting stops with an exception.
            if (this.ValorDoDesconto != 0)
            {
                ContaContabilBO contaContabilBo = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESCONTOS_CONCEDIDOS");
                if (contaContabilBo == null)
                    throw new Exception("Conta contábil para débito do desconto não encontrada!");
                
                Decimal totalDosDescontos = new Decimal();
                LancamentoContabilBO.Partida ultimaPartida = null;
                
                foreach (ReciboDeServicosBO.Item item in this.Itens)
                {
                    LancamentoContabilBO.Partida p = new LancamentoContabilBO.Partida();
                    p.IdContaContabil = contaContabilBo.Id;
                    p.IdUnidadeDeNegocios = new int?(item.IdUnidadeDeNegocio);
                    // Each item's share of the discount is proportional to its value and rounded
                    // to cents with Math.Round's default banker's rounding. Items of 100 and 200
                    // with a discount of 10 and a gross of 300 give 3.33 and 6.67, which sum to
                    // exactly 10.00.
                    p.ValorDebito = new decimal?(Math.Round(item.Valor / this.ValorTotalBruto * this.ValorDoDesconto, 2));
                    lancamentoContabilBo.AdicionaPartida(p);
                    totalDosDescontos += p.ValorDebito.Value;
                    ultimaPartida = p;
                }
                
                // A rounding remainder is added to the last discount debit.
                if (totalDosDescontos != this.ValorDoDesconto)
                {
                    // Worked case: three items of 100 with a discount of 10 each get 3.33,
                    // totalling 9.99, so 0.01 goes to the last debit, making it 3.34.
                    Decimal diferenca = this.ValorDoDesconto - totalDosDescontos;
                    ultimaPartida.ValorDebito += diferenca;
                }
            }
            // Credits use the item values as they are.
            foreach (ReciboDeServicosBO.Item item in this.Itens)
            {
                // Each item is credited to its own account and business unit; a contract Id, when
                // present, is carried as a link labelled as a service contract.
                LancamentoContabilBO.Partida p = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = item.IdContaCredito,
                    IdUnidadeDeNegocios = new int?(item.IdUnidadeDeNegocio),
                    IdVinculo = item.IdContrato,
                    TipoDeVinculo = !item.IdContrato.HasValue ? null : "Contrato de serviços",
                    ValorCredito = new decimal?(item.Valor)
                };
                lancamentoContabilBo.AdicionaPartida(p);
            }
            // Valida runs only after every partida has been added, so it checks the complete
            // entry.
            lancamentoContabilBo.Valida();
            return lancamentoContabilBo;
        }

        /// <summary>
        /// Line of a receipt; once AdicionaItem subscribes it, it learns its receipt's Id and
        /// repository through ReciboChanged.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idRecibo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaCredito;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idUnidadeDeNegocio;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idContrato;

            public int IdRecibo
            {
                get
                {
                    return this.idRecibo;
                }
                set
                {
                    if (this.idRecibo == value)
                        return;
                    this.idRecibo = value;
                    this.OnPropertyChanged(JsonLabels.IdRecibo);
                }
            }
            public int IdContaCredito
            {
                get
                {
                    return this.idContaCredito;
                }
                set
                {
                    if (this.idContaCredito == value)
                        return;
                    this.idContaCredito = value;
                    this.OnPropertyChanged(JsonLabels.IdContaCredito);
                }
            }
            public int IdUnidadeDeNegocio
            {
                get
                {
                    return this.idUnidadeDeNegocio;
                }
                set
                {
                    if (this.idUnidadeDeNegocio == value)
                        return;
                    this.idUnidadeDeNegocio = value;
                    this.OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
                }
            }
            public string Descricao
            {
                get
                {
                    return this.descricao;
                }
                set
                {
                    if (string.Equals(this.descricao, value, StringComparison.Ordinal))
                        return;
                    this.descricao = value;
                    this.OnPropertyChanged(JsonLabels.Descricao);
                }
            }
            public Decimal Valor
            {
                get
                {
                    return this.valor;
                }
                set
                {
                    if (this.valor == value)
                        return;
                    this.valor = value;
                    this.OnPropertyChanged(JsonLabels.Valor);
                }
            }
            public int? IdContrato
            {
                get
                {
                    return this.idContrato;
                }
                set
                {
                    int? current = this.idContrato;
                    // Returns only when both the values and the presence of a value match, so null
                    // against 0 counts as a change.
                    if ((current.GetValueOrDefault() != value.GetValueOrDefault() ? 1 : (current.HasValue != value.HasValue ? 1 : 0)) == 0)
                        return;
                    this.idContrato = value;
                    this.OnPropertyChanged(JsonLabels.IdContrato);
                }
            }

            public void ReciboChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Reads the changed property from the sender by reflection, using the name in the
                // event. Only "Id" and "Repositorio" are copied and every other name is ignored,
                // and the cast requires the sender's Id to be an int.
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdRecibo = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                        break;
                    case "Repositorio":
                        this.Repositorio = (IRepositorio)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                        break;
                }
            }
        }
    }
}
