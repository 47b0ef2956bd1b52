/*
 * Carries one grain sale contract between layers. It holds the contract's stored fields, display
 * names of related records, delivery, billing and receipt totals, and child lists of deliveries,
 * installments, attachments, receipts, linked purchases and completed deliveries. Read-only
 * properties derive the balance, per-60 volumes, values and display texts from the stored volumes,
 * price and Tipo on every read, so they follow any later change to those fields. The contract date
 * and the Entrega, Parcela and CompraVinculada date setters stamp their values as UTC. Entrega and
 * Parcela can be duplicated through Copia and Clona.
 */
using System;
using System.Collections.Generic;
using Constants.Constants;

namespace DataTransfer.DTO
{
    public class ContratoDeVendaDeGraosDTO
    {
        private DateTime dataDoContrato;

        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdAnoAgricola { get; set; }

        /// <summary>
        /// SpecifyKind only relabels the value as UTC and does not shift the clock, so 10:00 local
        /// is stored as 10:00 with Kind Utc.
        /// </summary>
        public DateTime DataDoContrato { get => this.dataDoContrato; set => this.dataDoContrato = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

        public string Tipo { get; set; }

        public string Criterio { get; set; }

        public string ResponsabilidadeDoFrete { get; set; }

        public string Numero { get; set; }

        public int IdEmpresa { get; set; }

        public int IdCliente { get; set; }

        public int IdItemDeEstoque { get; set; }

        public int? IdCorretor { get; set; }

        public string LocalDeEntrega { get; set; }

        public int VolumeNegociado { get; set; }

        public decimal PrecoDeVenda { get; set; }

        public decimal Custos { get; set; }

        public string Observacoes { get; set; }

        public string NumeroDoContratoDoCliente { get; set; }

        public string Situacao { get; set; }


        public int IdUnidadeDeNegocio { get; set; }

        public bool DispensaFatura { get; set; }

        public bool PossuiPrevisaoFinanceira { get; set; }

        public string NomeDoAnoAgricola { get; set; }

        public string NomeDaEmpresa { get; set; }

        public string NomeDoCliente { get; set; }

        public string EmailNFe { get; set; }

        public string NomeDoCorretor { get; set; }

        public string NomeDoProduto { get; set; }

        public string NomeDoItemDeEstoque { get; set; }

        public string NomeDaUnidadeDeNegocio { get; set; }

        /// <summary>
        /// A contract whose Tipo equals PrecoAFixar shows the text "A fixar" in place of a price.
        /// Any other contract formats PrecoDeVenda with the current culture, so 125.5 becomes
        /// 125.50, or 125,50 under a culture that uses a comma for decimals.
        /// </summary>
        public string TextoPreco => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? "A fixar" : PrecoDeVenda.ToString("#0.00");

        public int VolumeEntregue { get; set; }

        public int VolumeEmTransito { get; set; }

        /// <summary>
        /// Recomputed on each read. With 30000 negotiated, 12000 delivered and 3000 in transit it
        /// gives 15000. It turns negative when delivered plus in-transit volume exceeds the
        /// negotiated volume.
        /// </summary>
        public int SaldoAEntregar => VolumeNegociado - VolumeEntregue - VolumeEmTransito;

        /// <summary>
        /// The decimal cast forces decimal division so fractions survive: 3000 gives 50 and 3030
        /// gives 50.5, not an integer quotient.
        /// </summary>
        public decimal VolumeNegociadoSacas => VolumeNegociado / (decimal)60;
        public decimal VolumeEntregueSacas => VolumeEntregue / (decimal)60;
        public decimal VolumeEmTransitoSacas => VolumeEmTransito / (decimal)60;

        /// <summary>
        /// Null for PrecoAFixar contracts, so callers must handle a missing value. Otherwise it
        /// multiplies the volume divided by 60 by the price and rounds to two places with
        /// Math.Round's default banker's rounding: 3000 and 120.00 give 50 * 120 = 6000.00. The
        /// next two properties apply the same rule to delivered and in-transit volume.
        /// </summary>
        public decimal? ValorNegociado => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeNegociadoSacas * PrecoDeVenda, 2);
        public decimal? ValorEntregue => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeEntregueSacas * PrecoDeVenda, 2);
        public decimal? ValorEmTransito => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeEmTransitoSacas * PrecoDeVenda, 2);

        /// <summary>
        /// A zero negotiated volume returns 0 here instead of throwing DivideByZeroException.
        /// Otherwise 15000 of 30000 gives 0.5 * 100 = 50.00.
        /// </summary>
        public decimal SaldoAEntregarEmPercentagem => VolumeNegociado == 0 ? decimal.Zero : Math.Round(SaldoAEntregar / (decimal)VolumeNegociado * 100, 2);

        public int VolumeFaturado { get; set; }

        public decimal ValorAdiantamentos { get; set; }

        public decimal ValorBrutoFaturado { get; set; }

        public decimal ValorLiquidoFaturado { get; set; }

        public decimal ValorPrincipalRecebido { get; set; }

        public decimal ValorLiquidoRecebido { get; set; }

        public int VolumeFixadoCBOT { get; set; }

        public int VolumeFixadoPremio { get; set; }

        public int VolumeFixadoCustos { get; set; }

        public int VolumeFixadoCambio { get; set; }

        public int VolumeFixadoFlatDolares { get; set; }

        public int VolumeFixadoFlatReais { get; set; }

        public decimal ValorMedioCBOT { get; set; }

        public decimal ValorMedioPremio { get; set; }

        public decimal ValorMedioCustos { get; set; }

        public decimal ValorMedioCambio { get; set; }

        public decimal ValorMedioFlatDolares { get; set; }

        public decimal ValorMedioFlatReais { get; set; }

        /// <summary>
        /// Numero, with the client's contract number appended after " - " whenever that number is
        /// not null. "123" and "C-9" give "123 - C-9", and a null Numero gives " - C-9". An empty
        /// client number still adds the trailing separator.
        /// </summary>
        public string Caption
        {
            get
            {
                var text = this.Numero ?? string.Empty;

                if (this.NumeroDoContratoDoCliente != null)
                {
                    text += " - ";
                    text += this.NumeroDoContratoDoCliente;
                }

                return text;
            }
        }

        /// <summary>
        /// Uses Numero and falls back to the client's number only when Numero is null or empty,
        /// adding a space after whichever is present. If both are missing, the text reads "Contrato
        /// - Safra ...". Volumes use the #,##0 pattern, so 30000 prints as 30,000 under a culture
        /// with comma group separators.
        /// </summary>
        public string Descricao
        {
            get
            {
                string numero;
                if (string.IsNullOrEmpty(this.Numero)) numero = this.NumeroDoContratoDoCliente; else numero = this.Numero;

                if (!string.IsNullOrEmpty(numero))
                    numero += " ";

                return $"Contrato {numero} - Safra {this.NomeDoAnoAgricola} - Total: {VolumeNegociado:#,##0} Kg, Saldo a entregar: {SaldoAEntregar:#,##0} Kg";
            }
        }

        public string CnpjDoCliente { get; set; }

        public string CpfDoCliente { get; set; }

        public string NomeFantasiaDoCliente { get; set; }

        public decimal ValorTotalRetencoes { get; set; }

        public decimal ValorTotalFretesDeVendas { get; set; }

        /// <summary>
        /// These child collections have no initializer and stay null until something assigns them,
        /// so readers must check for null before iterating.
        /// </summary>
        public List<Entrega> Entregas { get; set; }

        public List<Parcela> Parcelas { get; set; }

        public List<CompraVinculada> ComprasVinculadas { get; set; }

        public List<Anexo> Anexos { get; set; }

        public List<Recebimento> Recebimentos { get; set; }

        public List<EntregaRealizada> EntregasRealizadas { get; set; }

        public Log LogUltimaAtualizacao { get; set; }

        #region classes relacionadas aos  itens do contratoDeVenda

        /// <summary>
        /// One delivery period of the contract with its quantity. Both dates go through the same
        /// UTC relabelling as the contract date.
        /// </summary>
        public class Entrega
        {
            private DateTime dataInicial;
            private DateTime dataFinal;

            public int Id { get; set; }

            public byte[] TimeStamp { get; set; }

            public int IdContratoDeVenda { get; set; }

            public DateTime DataInicial { get => this.dataInicial; set => this.dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

            public DateTime DataFinal { get => this.dataFinal; set => this.dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

            public int Quantidade { get; set; }

            public bool IsSummary { get; set; }

            /// <summary>
            /// Overwrites all seven properties of destino with those of origem. The TimeStamp array
            /// is assigned by reference, so both objects share one array. A null origem or destino
            /// throws NullReferenceException.
            /// </summary>
            public static void Copia(Entrega origem, Entrega destino)
            {
                destino.DataInicial = origem.DataInicial;
                destino.DataFinal = origem.DataFinal;
                destino.Id = origem.Id;
                destino.IdContratoDeVenda = origem.IdContratoDeVenda;
                destino.IsSummary = origem.IsSummary;
                destino.Quantidade = origem.Quantidade;
                destino.TimeStamp = origem.TimeStamp;
            }

            /// <summary>
            /// Builds a new Entrega and fills it only through Copia. Any property added to Entrega
            /// must also be added to Copia, or the duplicate will not carry it.
            /// </summary>
            public Entrega Clona()
            {
                var duplicata = new Entrega();
                ContratoDeVendaDeGraosDTO.Entrega.Copia(this, duplicata);
                return duplicata;
            }
        }

        /// <summary>
        /// One installment of the contract with its date, quantity and estimated value. The date is
        /// relabelled as UTC on set.
        /// </summary>
        public class Parcela
        {
            private DateTime data;

            public int Id { get; set; }

            public byte[] TimeStamp { get; set; }

            public int IdContratoDeVenda { get; set; }

            public DateTime Data { get => this.data; set => this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

            public int Quantidade { get; set; }

            public decimal ValorEstimado { get; set; }

            public bool IsSummary { get; set; }

            /// <summary>
            /// Assigns origem's date, contract id, IsSummary, quantity, TimeStamp and estimated
            /// value to destino. The TimeStamp array reference is shared, not duplicated.
            /// </summary>
            public static void Copia(Parcela origem, Parcela destino)
            {
                destino.Data = origem.Data;
                destino.IdContratoDeVenda = origem.IdContratoDeVenda;
                destino.IsSummary = origem.IsSummary;
                destino.Quantidade = origem.Quantidade;
                destino.TimeStamp = origem.TimeStamp;
                destino.ValorEstimado = origem.ValorEstimado;
            }

            /// <summary>
            /// Returns a fresh Parcela holding exactly what Copia assigns.
            /// </summary>
            public Parcela Clona()
            {
                var duplicata = new Parcela();
                ContratoDeVendaDeGraosDTO.Parcela.Copia(this, duplicata);
                return duplicata;
            }
        }

        #endregion

        /// <summary>
        /// Who last updated the contract and when. DataEHora is nullable, so an absent time stays
        /// null.
        /// </summary>
        public class Log
        {
            public DateTime? DataEHora { get; set; }

            public string NomeDoUsuario { get; set; }
        }

        public class Anexo
        {
            public int Id { get; set; }
            public int? IdOrigem { get; set; }
            public string Nome { get; set; }
            public string Extensao { get; set; }
            public int Tamanho { get; set; }
            public DateTime ArquivadoEm { get; set; }
            public string NomeDoUsuario { get; set; }
        }

        public class AdiantamentoRecebido
        {
            public int Id { get; set; }
            public DateTime Data { get; set; }
            public string NomeDaContaCorrente { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Holds note amounts (QuantidadeNota, ValorNota) alongside confirmed ones. IdFatura and
        /// ValorFatura are nullable and may be absent. Unlike the contract dates, Data here is a
        /// plain auto-property and is not relabelled.
        /// </summary>
        public class EntregaRealizada
        {
            public int IdContrato { get; set; }
            public DateTime Data { get; set; }
            public string Origem { get; set; }
            public int IdOrigem { get; set; }
            public int? IdFatura { get; set; }
            public string NumeroDoDocumento { get; set; }
            public int QuantidadeNota { get; set; }
            public int QuantidadeConfirmada { get; set; }
            public decimal ValorNota { get; set; }
            public decimal ValorConfirmado { get; set; }
            public decimal? ValorFatura { get; set; }
        }

        public class Recebimento
        {
            public int IdContrato { get; set; }
            public DateTime Data { get; set; }
            public string Origem { get; set; }
            public string NomeDaContaCorrente { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Quantidade is a decimal here, unlike the contract's integer volumes, and only
        /// DataDeElaboracao is relabelled as UTC.
        /// </summary>
        public class CompraVinculada
        {
            private DateTime dataDeElaboracao;

            public int Id { get; set; }
            public int IdContrato { get; set; }
            public int IdItemDeOrdem { get; set; }
            public int IdOrdem { get; set; }
            public DateTime DataDeElaboracao { get => this.dataDeElaboracao; set => this.dataDeElaboracao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            public int IdFornecedor { get; set; }
            public string NomeDoFornecedor { get; set; }
            public decimal Quantidade { get; set; }
            public decimal Valor { get; set; }
        }

    }
}
