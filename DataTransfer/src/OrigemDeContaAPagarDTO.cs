/*
 * Describes one accounts-payable installment together with the order, department and document it
 * came from. Both date setters mark their values as UTC. Read-only properties derive the open
 * balance and two display strings; they have no DataMember, so the serializer does not write them.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC063", Namespace = "")]
    public class OrigemDeContaAPagarDTO{
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int IdContaAPagar { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public DateTime DataVencimento {
            get => dataVencimento;
            // SpecifyKind only relabels the Kind and does not shift the clock: a 10:00 Local value
            // is stored as 10:00 Utc.
            set => dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string NumeroParcela { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public decimal ValorPrincipal { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public decimal Valor { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public decimal ValorPago { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string NumeroDocumento { get; set; }
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public DateTime? DataEntrada {
            get => dataEntrada;
            // A null value stays null, and any other value is relabeled as UTC the same way as
            // DataVencimento.
            set => dataEntrada = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
        }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string Descricao { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public int? NumeroDaOS { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int? IdCliente { get; set; }
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public string NomeDoDepartamento { get; set; }
        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string NomeDaUnidade { get; set; }
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public string NomeDoCentroDeCustos { get; set; }
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string PlacaOuIdentificacao { get; set; }
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public decimal ValorDaOrigem { get; set; }
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public string Origem { get; set; }

        /// <summary>
        /// Valor 150 with ValorPago 40 gives 110. The result goes negative when ValorPago exceeds
        /// Valor.
        /// </summary>
        public decimal SaldoAPagar { get => Valor - ValorPago; }
        /// <summary>
        /// Trims each part and skips null, empty or whitespace-only ones, then joins the rest with
        /// " - ". For example, " Vendas ", null and "CC1" give "Vendas - CC1".
        /// </summary>
        public string NomeDoDepartamentoUnidadeECentroDeCustos {
            get {
                var departamento = NomeDoDepartamento == null ? string.Empty : NomeDoDepartamento.Trim();
                var unidade = NomeDaUnidade == null ? string.Empty : NomeDaUnidade.Trim();
                var centroDeCustos = NomeDoCentroDeCustos == null ? string.Empty : NomeDoCentroDeCustos.Trim();
                var retorno = string.Empty;
                if(!string.IsNullOrEmpty(departamento))
                    retorno = departamento;
                if (!string.IsNullOrEmpty(unidade))
                    retorno += retorno.Length == 0 ? unidade : " - " + unidade;
                if (!string.IsNullOrEmpty(centroDeCustos))
                    retorno += retorno.Length == 0 ? centroDeCustos : " - " + centroDeCustos;
                return retorno;
            }
        }
        public string DescricaoDoDocumento {
            get {
                var retorno = string.Empty;
                // Without a document number the result is empty, even when Origem, NumeroDaOS or
                // NumeroParcela are set.
                if (string.IsNullOrWhiteSpace(NumeroDocumento)) return retorno;
                // Origem "NF", document "123", NumeroDaOS 45 and NumeroParcela "2" give "NF 123 OS
                // 45 Parcela 2". NumeroDocumento is used untrimmed.
                retorno += string.IsNullOrEmpty(Origem) ? NumeroDocumento : Origem + " " + NumeroDocumento;
                retorno += NumeroDaOS == null ? string.Empty : string.Format(" OS {0}", NumeroDaOS);
                retorno += string.IsNullOrEmpty(NumeroParcela) ? string.Empty : " Parcela " + NumeroParcela;
                return retorno;
            }
        }

        DateTime dataVencimento;
        DateTime? dataEntrada;
    }
}
