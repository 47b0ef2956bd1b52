/*
 * Holds a list of grain sale contracts in a compact serializable form. Each Contrato repeats the
 * single-contract fields under one-letter DataContract member names and leaves default values out
 * of the payload. It adds delivery and due date ranges, a file count, billing and receipt totals,
 * and a preset value. Derived texts and totals carry no DataMember, so they are not transmitted
 * and are recomputed from the received fields wherever they are read. A Contrato with Id 0 reports
 * ValorNegociado from ValorNegociadoParaResumo instead of computing it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Constants.Constants;

namespace DataTransfer.DTO
{
    public class ContratosDeVendaDeGraosDTO
    {
        /// <summary>
        /// No constructor creates this list, so it stays null until assigned.
        /// </summary>
        public List<Contrato> Contratos { get; set; }

        /// <summary>
        /// The contract name and empty namespace must match on both ends of the serializer. Each
        /// one-letter member name must stay unique and unchanged, because the serializer matches
        /// elements by these names, not by property names.
        /// </summary>
        [DataContract(Name = "DC209", Namespace = "")]
        public class Contrato
        {
            private DateTime dataDoContrato;
            private DateTime? dataDeEntregaInicial;
            private DateTime? dataDeEntregaFinal;
            private DateTime? dataDeVencimentoInicial;
            private DateTime? dataDeVencimentoFinal;

            /// <summary>
            /// With EmitDefaultValue false, a value of 0, null, false or DateTime.MinValue is left
            /// out of the payload. The receiver then keeps the type default, so an omitted value
            /// and a default value cannot be told apart.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdAnoAgricola { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataDoContrato { get => this.dataDoContrato; set => this.dataDoContrato = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Tipo { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Criterio { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string ResponsabilidadeDoFrete { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Numero { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? IdCorretor { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string LocalDeEntrega { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int VolumeNegociado { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal PrecoDeVenda { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal Custos { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public string Observacoes { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NumeroDoContratoDoCliente { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public string Situacao { get; set; }


            [DataMember(Name = "T", EmitDefaultValue = false)]
            public int IdUnidadeDeNegocio { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public bool DispensaFatura { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public string NomeDoAnoAgricola { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public string NomeDaEmpresa { get; set; }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string NomeDoCliente { get; set; }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public string NomeDoCorretor { get; set; }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public string NomeDoProduto { get; set; }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public string NomeDoItemDeEstoque { get; set; }

            /// <summary>
            /// Has no DataMember, so it is never sent. It is rebuilt from Tipo and PrecoDeVenda,
            /// giving "A fixar" for PrecoAFixar or the price formatted with two decimals.
            /// </summary>
            public string TextoPreco => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? "A fixar" : PrecoDeVenda.ToString("#0.00");

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int VolumeEntregue { get; set; }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public int VolumeEmTransito { get; set; }

            /// <summary>
            /// Computed from the received volumes: 30000 - 12000 - 3000 = 15000. Volumes left out
            /// of the payload as zero come back as 0, so the balance stays correct.
            /// </summary>
            public int SaldoAEntregar => VolumeNegociado - VolumeEntregue - VolumeEmTransito;

            public decimal VolumeNegociadoSacas => VolumeNegociado / (decimal)60;
            public decimal VolumeEntregueSacas => VolumeEntregue / (decimal)60;
            public decimal VolumeEmTransitoSacas => VolumeEmTransito / (decimal)60;

            /// <summary>
            /// A row with Id 0 returns ValorNegociadoParaResumo as is, which may be null. Any other
            /// row returns null for PrecoAFixar contracts, or volume/60 * price rounded to two
            /// places, so 3000 and 120.00 give 6000.00. The delivered and in-transit values below
            /// have no Id 0 branch.
            /// </summary>
            public decimal? ValorNegociado => Id == 0 ? ValorNegociadoParaResumo : Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeNegociadoSacas * PrecoDeVenda, 2);
            public decimal? ValorEntregue => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeEntregueSacas * PrecoDeVenda, 2);
            public decimal? ValorEmTransito => Tipo == TipoDeContratoDeVendaDeGraos.PrecoAFixar ? default(decimal?) : Math.Round(VolumeEmTransitoSacas * PrecoDeVenda, 2);
            /// <summary>
            /// A zero negotiated volume yields 0 rather than a division error. 15000 of 30000 gives
            /// 50.00.
            /// </summary>
            public decimal SaldoAEntregarEmPercentagem => VolumeNegociado == 0 ? decimal.Zero : Math.Round(SaldoAEntregar / (decimal)VolumeNegociado * 100, 2);

            /// <summary>
            /// Same rule as the single-contract caption: "123" and "C-9" give "123 - C-9", and the
            /// separator is added whenever the client number is not null.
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
            /// Prefers Numero and falls back to the client's number when Numero is null or empty.
            /// Volumes are printed with the #,##0 pattern and a Kg label.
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

            [DataMember(Name = "j", EmitDefaultValue = false)]
            public DateTime? DataDeEntregaInicial { get => this.dataDeEntregaInicial; set => this.dataDeEntregaInicial = value == null ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); }

            [DataMember(Name = "k", EmitDefaultValue = false)]
            public DateTime? DataDeEntregaFinal { get => this.dataDeEntregaFinal; set => this.dataDeEntregaFinal = value == null ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); }

            [DataMember(Name = "l", EmitDefaultValue = false)]
            public DateTime? DataDeVencimentoInicial { get => this.dataDeVencimentoInicial; set => this.dataDeVencimentoInicial = value == null ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); }

            [DataMember(Name = "m", EmitDefaultValue = false)]
            public DateTime? DataDeVencimentoFinal { get => this.dataDeVencimentoFinal; set => this.dataDeVencimentoFinal = value == null ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); }

            /// <summary>
            /// Because the type is nullable, its default is null: an explicit 0 is still sent, and
            /// only null is omitted.
            /// </summary>
            [DataMember(Name = "n", EmitDefaultValue = false)]
            public int? NumeroDeArquivos { get; set; }

            /// <summary>
            /// Declaration order does not decide payload order, which is why these letters can
            /// follow j to n. Only the names have to match between sender and receiver.
            /// </summary>
            [DataMember(Name = "d", EmitDefaultValue = false)]
            public int VolumeFaturado { get; set; }

            [DataMember(Name = "e", EmitDefaultValue = false)]
            public decimal ValorAdiantamentos { get; set; }

            [DataMember(Name = "f", EmitDefaultValue = false)]
            public decimal ValorBrutoFaturado { get; set; }

            [DataMember(Name = "g", EmitDefaultValue = false)]
            public decimal ValorLiquidoFaturado { get; set; }

            [DataMember(Name = "h", EmitDefaultValue = false)]
            public decimal ValorPrincipalRecebido { get; set; }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public decimal ValorLiquidoRecebido { get; set; }

            /// <summary>
            /// Read by ValorNegociado only when Id is 0. Null is omitted from the payload, while an
            /// explicit 0 is sent.
            /// </summary>
            [DataMember(Name = "o", EmitDefaultValue = false)]
            public decimal? ValorNegociadoParaResumo { get; set; }

        }
    }
}
