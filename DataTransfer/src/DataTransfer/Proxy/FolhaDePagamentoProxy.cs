/*
 * Carries one payroll entry for a company and, optionally, an employee, with the payee's bank and
 * Pix details and the net total. Each of the three date properties passes the assigned value
 * through the ToUtc extension and keeps the result in a private field, so reads return the
 * converted value. All other members are plain auto-properties.
 */
using Infra.TypeExtension;
using System;

namespace DataTransfer.Proxy
{
    public class FolhaDePagamentoProxy : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields are written only through their property setters, after ToUtc;
        /// assigning a field directly would skip that conversion.
        /// </summary>
        private DateTime dataDeLancamento;
        private DateTime dataDeReferencia;
        private DateTime? dataDeVencimento;

        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public string Categoria { get; set; }
        public DateTime DataDeLancamento { get => dataDeLancamento; set { dataDeLancamento = value.ToUtc(); } }
        public DateTime DataDeReferencia { get => dataDeReferencia; set { dataDeReferencia = value.ToUtc(); } }
        /// <summary>
        /// The due date may be null, and the nullable value also goes through ToUtc.
        /// </summary>
        public DateTime? DataDeVencimento { get => dataDeVencimento; set { dataDeVencimento = value.ToUtc(); } }
        public string NomeDaEmpresa { get; set; }
        /// <summary>
        /// Nullable, so an entry need not be tied to an employee.
        /// </summary>
        public int? IdFuncionario { get; set; }
        public string NomeDoFuncionario { get; set; }
        public string CpfDoFuncionario { get; set; }
        public string NomeDoCentroDeCusto { get; set; }
        public string Historico { get; set; }
        public string CodigoDoBanco { get; set; }
        public string NomeDoBanco { get; set; }
        public string CodigoDaAgencia { get; set; }
        public string NumeroDaConta { get; set; }
        public string Operacao { get; set; }
        public string Variacao { get; set; }
        public string NomeDoFavorecido { get; set; }
        public string TipoDeConta { get; set; }
        public string ChavesPix { get; set; }
        /// <summary>
        /// Held as decimal, so money amounts avoid binary floating-point rounding.
        /// </summary>
        public decimal ValorTotalLiquido { get; set; }
        public bool IsConferida { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
