/*
 * Extends the grain sale contract object with price values worked out from its fields, related
 * records loaded on first use, and its child lists of deliveries, installments and linked
 * purchases. The client, business unit, stock item and the shipped and confirmed loads are fetched
 * through the repository the first time they are read, then cached in fields. Each child added
 * through the Adiciona methods gets the contract Id and repository and is subscribed to the
 * contract's PropertyChanged, so later changes to Id or Repositorio reach it. Atualiza rebuilds
 * the whole state from a DTO, and the installments drive creating or reconciling receivable
 * forecasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.Enums;
using Constants;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using DataTransfer.DTO;

namespace Domain.Vendas
{
    partial class ContratoDeVendaDeGraosBO
    {
        /// <summary>
        /// Divides the sale price by 60 with decimal arithmetic, e.g. a PrecoDeVenda of 120 gives 2
        /// and 90 gives 1.5.
        /// </summary>
        public decimal PrecoPorKg { get { return PrecoDeVenda / 60M; } }

        public ClienteFornecedorBO Cliente
        {
            get
            {
                // Returns the cached client once loaded; the first read takes the id's Value, so
                // the id must already be set.
                if (cliente != null) return cliente;
                cliente = repositorio.ClientesFornecedores.Consulta(idCliente.Value);
                // A missing client is an error here, so every caller can rely on a non-null
                // result.
                if (cliente == null) throw new Exception(string.Format("Cliente {0} não encontrado!", idCliente.Value));
                // Keeps a repository the loaded client already has and only fills it in when it is
                // null.
                cliente.Repositorio = cliente.Repositorio ?? repositorio;
                return cliente;
            }
        }

        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                // Same lazy load and cache as Cliente, keyed by the business unit id;
                // criaPrevisaoFinanceira reads it to get IdUnidadeMae.
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio.Value);
                if (unidadeDeNegocio == null) throw new Exception(string.Format("Unidade de negócio {0} não encontrada!", idUnidadeDeNegocio.Value));
                unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }
        }

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque != null) return itemDeEstoque;
                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque.Value);
                if (itemDeEstoque == null) throw new Exception(string.Format("Item de estoque {0} não encontrado!", idItemDeEstoque.Value));
                // Unlike Cliente and UnidadeDeNegocio, the contract's repository is always
                // assigned to the stock item, replacing whatever it had.
                itemDeEstoque.Repositorio = repositorio;
                return itemDeEstoque;
            }
        }

        public List<Entrega> Entregas { get; } = new List<Entrega>();

        public List<Parcela> Parcelas { get; } = new List<Parcela>();

        public List<CargaExpedida> CargasExpedidas
        {
            get
            {
                // The cache test is on null only, so an empty list from the repository is cached
                // too, while a null result makes every read query again.
                if (cargasExpedidas != null) return cargasExpedidas;

                // Loads the shipped loads by the contract's current Id; a list loaded before Id
                // changes is not reloaded.
                cargasExpedidas = repositorio.ContratosDeVendaDeGraos.ListaCargasExpedidas(Id);

                return cargasExpedidas;
            }
        }
        List<CargaExpedida> cargasExpedidas = null;

        public List<CargaConfirmada> CargasConfirmadas
        {
            get
            {
                if (cargasConfirmadas != null) return cargasConfirmadas;

                // Same load-once rule as CargasExpedidas, for the confirmed loads.
                cargasConfirmadas = repositorio.ContratosDeVendaDeGraos.ListaCargasConfirmadas(Id);

                return cargasConfirmadas;
            }
        }
        List<CargaConfirmada> cargasConfirmadas = null;

        /// <summary>
        /// The comparisons are exact and case sensitive; a Criterio other than these two strings
        /// makes both flags false.
        /// </summary>
        public bool IsPesoEClassificacaoNaOrigem { get { return Criterio == "ORIGEM"; } }

        public bool IsPesoEClassificacaoNoDestino { get { return Criterio == "DESTINO"; } }

        public bool IsPrecoFixo { get { return Tipo == Constants.Constants.TipoDeContratoDeVendaDeGraos.PrecoFixo; } }

        public bool IsPrecoAFixar { get { return Tipo == Constants.Constants.TipoDeContratoDeVendaDeGraos.PrecoAFixar; } }

        /// <summary>
        /// Rounds to two places with decimal.Round's default to-even midpoint rule, e.g. a volume
        /// of 30000 at price 90 gives 30000 × 1.5 = 45000.00.
        /// </summary>
        public decimal ValorTotalBruto { get { return decimal.Round(VolumeNegociado * PrecoPorKg, 2); } }

        public void AdicionaEntrega(Entrega entrega)
        {
            // Nothing checks for duplicates: adding the same delivery twice lists it twice and
            // subscribes its handler twice.
            Entregas.Add(entrega);
            entrega.IdContratoDeVenda = Id;
            entrega.Repositorio = repositorio;
            // Once subscribed, later Id or Repositorio notifications from the contract are copied
            // into the delivery by Entrega.ContratoChanged.
            PropertyChanged += entrega.ContratoChanged;
        }

        public void AdicionaEntregas(IEnumerable<Entrega> entregas)
        {
            foreach (var entrega in entregas)
            {
                AdicionaEntrega(entrega);
            }
        }

        public void AdicionaParcela(Parcela parcela)
        {
            Parcelas.Add(parcela);
            // Same wiring as AdicionaEntrega: takes the contract Id and repository, then follows
            // later changes through Parcela.ContratoChanged.
            parcela.IdContratoDeVenda = Id;
            parcela.Repositorio = repositorio;
            PropertyChanged += parcela.ContratoChanged;
        }

        public void AdicionaParcelas(IEnumerable<Parcela> parcelas)
        {
            foreach (var parcela in parcelas)
            {
                AdicionaParcela(parcela);
            }
        }

        public void AdicionaCompraVinculada(CompraVinculada compraVinculada)
        {
            ComprasVinculadas.Add(compraVinculada);
            // Any IdContrato already on the linked purchase is overwritten with this contract's
            // Id.
            compraVinculada.IdContrato = Id;
            compraVinculada.Repositorio = repositorio;
            PropertyChanged += compraVinculada.ContratoChanged;
        }

        public void AdicionaComprasVinculadas(IEnumerable<CompraVinculada> comprasVinculadas)
        {
            foreach (var compraVinculada in comprasVinculadas)
            {
                AdicionaCompraVinculada(compraVinculada);
            }
        }

        public void RemoveCompraVinculada(CompraVinculada compraVinculada)
        {
            ComprasVinculadas.Remove(compraVinculada);
            // Unsubscribing keeps a removed purchase from receiving later contract notifications.
            PropertyChanged -= compraVinculada.ContratoChanged;
        }

        public void RemoveComprasVinculadas(IEnumerable<CompraVinculada> comprasVinculadas)
        {
            // A copy is needed because Atualiza passes ComprasVinculadas itself, and removing from
            // a List while enumerating it would throw InvalidOperationException.
            var parcelasParaRemover = comprasVinculadas.ToList();

            foreach (var parcela in parcelasParaRemover)
            {
                RemoveCompraVinculada(parcela);
            }
        }

        public List<CompraVinculada> ComprasVinculadas { get; } = new List<CompraVinculada>();

        public void Atualiza(ContratoDeVendaDeGraosDTO contratoDTO)
        {
            // Scalar fields come first, so Id already holds the DTO's value when the children
            // below are stamped by the Adiciona methods.
            Criterio = contratoDTO.Criterio;
            Custos = contratoDTO.Custos;
            DataDoContrato = contratoDTO.DataDoContrato;
            DispensaFatura = contratoDTO.DispensaFatura;
            Id = contratoDTO.Id;
            IdAnoAgricola = contratoDTO.IdAnoAgricola;
            IdCliente = contratoDTO.IdCliente;
            IdCorretor = contratoDTO.IdCorretor;
            IdEmpresa = contratoDTO.IdEmpresa;
            IdItemDeEstoque = contratoDTO.IdItemDeEstoque;
            IdUnidadeDeNegocio = contratoDTO.IdUnidadeDeNegocio;
            LocalDeEntrega = contratoDTO.LocalDeEntrega;
            Numero = contratoDTO.Numero;
            NumeroDoContratoDoCliente = contratoDTO.NumeroDoContratoDoCliente;
            Observacoes = contratoDTO.Observacoes;
            PrecoDeVenda = contratoDTO.PrecoDeVenda;
            ResponsabilidadeDoFrete = contratoDTO.ResponsabilidadeDoFrete;
            Situacao = contratoDTO.Situacao;
            Tipo = contratoDTO.Tipo;
            VolumeNegociado = contratoDTO.VolumeNegociado;
            TimeStamp = contratoDTO.TimeStamp;

            // Deliveries and installments are rebuilt as new objects from the DTO rows rather than
            // merged into the existing ones.
            Entregas.Clear();
            foreach (var e in contratoDTO.Entregas)
            {
                // Rows flagged IsSummary are skipped, so only real entries become children.
                if (e.IsSummary) continue;
                var entrega = new Entrega { Id = e.Id, DataInicial = e.DataInicial, DataFinal = e.DataFinal, Quantidade = e.Quantidade };
                AdicionaEntrega(entrega);
            }

            Parcelas.Clear();
            foreach (var p in contratoDTO.Parcelas)
            {
                if (p.IsSummary) continue;
                var parcela = new Parcela { Id = p.Id, Data = p.Data, Quantidade = p.Quantidade, ValorEstimado = p.ValorEstimado };
                AdicionaParcela(parcela);
            }

            // Linked purchases go through RemoveComprasVinculadas, which unsubscribes each one
            // before the list is rebuilt.
            RemoveComprasVinculadas(ComprasVinculadas);
            // A null list of linked purchases in the DTO just leaves the contract with none.
            if (contratoDTO.ComprasVinculadas != null)
            {
                foreach (var cv in contratoDTO.ComprasVinculadas)
                {
                    // The IdContrato copied here is replaced with this contract's Id by
                    // AdicionaCompraVinculada on the next line.
                    var compraVinculada = new CompraVinculada { Id = cv.Id, IdContrato = cv.IdContrato, IdItemDeOrdem = cv.IdItemDeOrdem, Quantidade = cv.Quantidade };
                    AdicionaCompraVinculada(compraVinculada);
                }
            }
        }

        /// <summary>
        /// Builds one new forecast per installment, in list order; nothing is saved here.
        /// </summary>
        public List<ContaAReceberBO> GeraPrevisoesFinanceiras()
        {
            // Parcelas is created at construction and never reassigned, so in practice this throws
            // when the list is empty.
            if (Parcelas == null || !Parcelas.Any()) throw new Exception("Vencimentos não definidos no contrato!");

            var previsoesFinanceiras = new List<ContaAReceberBO>();

            foreach (var parcela in Parcelas)
            {
                var previsaoFinanceira = criaPrevisaoFinanceira(parcela);
                previsoesFinanceiras.Add(previsaoFinanceira);
            }

            return previsoesFinanceiras;
        }

        /// <summary>
        /// Matches forecasts to installments by position, reusing existing ones and creating new
        /// ones for extra installments. The caller's list is changed in place and ends up holding
        /// only the forecasts left unmatched. E.g. 3 installments and 5 forecasts return the first
        /// 3 updated, leaving the last 2 in previsoes; 4 installments and 2 forecasts return 2
        /// updated plus 2 new, leaving previsoes empty.
        /// </summary>
        public List<ContaAReceberBO> AtualizaPrevisoesFinanceiras(List<ContaAReceberBO> previsoes)
        {
            var atualizado = new List<ContaAReceberBO> { };

            for (int i = 0; i < Parcelas.Count; i++)
            {
                var parcela = Parcelas[i];

                // Past the end of the existing forecasts, a new one is built for each remaining
                // installment.
                if (previsoes.Count <= i)
                {
                    var previsaoFinanceira = criaPrevisaoFinanceira(parcela);
                    atualizado.Add(previsaoFinanceira);
                    continue;
                }

                var previsao = previsoes[i];
                previsao.DataEmissao = DataDoContrato;
                previsao.DataVencimento = parcela.Data;
                previsao.DataFluxoDeCaixa = parcela.Data;
                // The installment label is "position/total" with a 1-based position, e.g. "2/3"
                // for the second of three.
                previsao.NumeroParcela = string.Format("{0}/{1}", i + 1, Parcelas.Count);
                previsao.ValorPrincipal = parcela.ValorEstimado;
                atualizado.Add(previsao);

                // Marks the forecast as used so the filter below drops it from the leftovers.
                previsoes[i] = null;
            }

            // The remaining non-null entries are the forecasts beyond the installment count;
            // rewriting previsoes with them hands them back to the caller.
            var remanescentes = previsoes.Where(p => p != null).ToList();
            previsoes.Clear();
            previsoes.AddRange(remanescentes);

            return atualizado;
        }

        ContaAReceberBO criaPrevisaoFinanceira(Parcela parcela)
        {
            // The position comes from IndexOf plus one, so the label follows the installment's
            // place in Parcelas, e.g. the first of four gives "1/4".
            var indiceParcela = Parcelas.IndexOf(parcela) + 1;
            var quantidadeParcelas = Parcelas.Count;

            // Reading UnidadeDeNegocio and ItemDeEstoque here triggers their lazy loads, which
            // throw if the records are missing. Observacoes formats the volume with no decimals
            // and group separators from the current culture, e.g. 150000.4 becomes "150,000"
            // before the unit abbreviation and item name.
            return new ContaAReceberBO
            {
                Tipo = "Previsao",
                IdMoeda = 1,
                IdEmpresa = IdEmpresa,
                IdCliente = IdCliente,
                IdUnidadeDeNegocio = UnidadeDeNegocio.IdUnidadeMae,
                ValorPrincipal = parcela.ValorEstimado,
                IdAnoAgricola = IdAnoAgricola,
                DataEmissao = DataDoContrato,
                DataVencimento = parcela.Data,
                DataFluxoDeCaixa = parcela.Data,
                Origem = "Contrato Grãos",
                IdOrigem = Id,
                NumeroDocumento = "Contrato " + Numero,
                NumeroParcela = string.Format("{0}/{1}", indiceParcela, quantidadeParcelas),
                Observacoes = string.Format("{0:#,##0} {1} de {2}", VolumeNegociado, ItemDeEstoque.Unidade.Abreviatura, ItemDeEstoque.Nome),
            };
        }

        /// <summary>
        /// A delivery window with a quantity; each setter raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        public class Entrega : BasicBO
        {
            public int IdContratoDeVenda
            {
                get { return idContratoDeVenda; }
                set
                {
                    if (idContratoDeVenda == value) return;
                    idContratoDeVenda = value;
                    OnPropertyChanged(JsonLabels.IdContratoDeVenda);
                }
            }
            private int idContratoDeVenda;

            public DateTime DataInicial
            {
                get { return dataInicial; }
                set
                {
                    if (dataInicial == value) return;
                    dataInicial = value;
                    OnPropertyChanged(JsonLabels.DataInicial);
                }
            }
            private DateTime dataInicial;

            public DateTime DataFinal
            {
                get { return dataFinal; }
                set
                {
                    if (dataFinal == value) return;
                    dataFinal = value;
                    OnPropertyChanged(JsonLabels.DataFinal);
                }
            }
            private DateTime dataFinal;

            public int Quantidade
            {
                get { return quantidade; }
                set
                {
                    if (quantidade == value) return;
                    quantidade = value;
                    OnPropertyChanged(JsonLabels.Quantidade);
                }
            }
            private int quantidade;

            /// <summary>
            /// Copies the contract's Id or repository when the contract reports a change to either
            /// one; other property names are ignored.
            /// </summary>
            public void ContratoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case JsonLabels.Id: IdContratoDeVenda = (sender as ContratoDeVendaDeGraosBO).Id; break;
                    case "Repositorio": Repositorio = (sender as ContratoDeVendaDeGraosBO).Repositorio; break;
                }
            }
        }

        /// <summary>
        /// An installment with a due date, quantity and estimated value; ValorEstimado becomes the
        /// principal of its receivable forecast.
        /// </summary>
        public class Parcela : BasicBO
        {
            public int IdContratoDeVenda
            {
                get { return idContratoDeVenda; }
                set
                {
                    if (idContratoDeVenda == value) return;
                    idContratoDeVenda = value;
                    OnPropertyChanged(JsonLabels.IdContratoDeVenda);
                }
            }
            private int idContratoDeVenda;

            public DateTime Data
            {
                get { return data; }
                set
                {
                    if (data == value) return;
                    data = value;
                    OnPropertyChanged(JsonLabels.Data);
                }
            }
            private DateTime data;

            public int Quantidade
            {
                get { return quantidade; }
                set
                {
                    if (quantidade == value) return;
                    quantidade = value;
                    OnPropertyChanged(JsonLabels.Quantidade);
                }
            }
            private int quantidade;

            public decimal ValorEstimado
            {
                get { return valorEstimado; }
                set
                {
                    if (valorEstimado == value) return;
                    valorEstimado = value;
                    OnPropertyChanged(JsonLabels.ValorEstimado);
                }
            }
            private decimal valorEstimado;

            /// <summary>
            /// Same two-case sync as Entrega.ContratoChanged, keeping the installment's contract id
            /// and repository aligned with the contract.
            /// </summary>
            public void ContratoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case JsonLabels.Id: IdContratoDeVenda = (sender as ContratoDeVendaDeGraosBO).Id; break;
                    case "Repositorio": Repositorio = (sender as ContratoDeVendaDeGraosBO).Repositorio; break;
                }
            }
        }

        /// <summary>
        /// A linked purchase, tied to a contract through IdContrato and to an order item through
        /// IdItemDeOrdem, with a decimal quantity.
        /// </summary>
        public class CompraVinculada : BasicBO
        {
            public int IdContrato
            {
                get { return idContrato; }
                set
                {
                    if (idContrato == value) return;
                    idContrato = value;
                    OnPropertyChanged(JsonLabels.IdContrato);
                }
            }
            private int idContrato;

            public int IdItemDeOrdem
            {
                get { return idItemDeOrdem; }
                set
                {
                    if (idItemDeOrdem == value) return;
                    idItemDeOrdem = value;
                    OnPropertyChanged(JsonLabels.IdItemDeOrdem);
                }
            }
            private int idItemDeOrdem;

            public decimal Quantidade
            {
                get { return quantidade; }
                set
                {
                    if (quantidade == value) return;
                    quantidade = value;
                    OnPropertyChanged(JsonLabels.Quantidade);
                }
            }
            private decimal quantidade;

            /// <summary>
            /// Copies the contract's Id or repository when the contract reports a change to either
            /// one, like the other children.
            /// </summary>
            public void ContratoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case JsonLabels.Id: IdContrato = (sender as ContratoDeVendaDeGraosBO).Id; break;
                    case "Repositorio": Repositorio = (sender as ContratoDeVendaDeGraosBO).Repositorio; break;
                }
            }
        }

        /// <summary>
        /// A plain record of one shipped load, filled by the repository's ListaCargasExpedidas; it
        /// raises no change notifications.
        /// </summary>
        public class CargaExpedida
        {
            public int IdContrato { get; set; }
            public string TipoDeDocumento { get; set; }
            public int IdDocumento { get; set; }
            public decimal Quantidade { get; set; }
        }

        /// <summary>
        /// Same shape as CargaExpedida, filled by ListaCargasConfirmadas for confirmed loads.
        /// </summary>
        public class CargaConfirmada
        {
            public int IdContrato { get; set; }
            public string TipoDeDocumento { get; set; }
            public int IdDocumento { get; set; }
            public decimal Quantidade { get; set; }
        }
    }
}
