/*
 * Records one measurement of a service against a purchase order item: the contracted quantity, the
 * quantity measured now and the quantity from other measurements, with price and total. Aprovacao
 * holds an approval code, and the four Is* properties read it by comparing it with the
 * SituacaoDeAprovacaoVO codes. ItensDeNotasFiscais links the measurement to invoice items through
 * IdMedicao and IdItemDeOrdemDeCompra.
 */
using System;
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MedicaoDeServicoDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdOrdemDeCompra { get; set; }

        public int IdItemDeOrdemDeCompra { get; set; }

        private DateTime dataDeElaboracaoDaOrdemDeCompra;
        public DateTime DataDeElaboracaoDaOrdemDeCompra
        {
            get
            {
                return this.dataDeElaboracaoDaOrdemDeCompra;
            }
            set
            {
                // Both date setters store value.ToUtc() rather than the raw value, so each getter
                // returns the result of that call.
                this.dataDeElaboracaoDaOrdemDeCompra = value.ToUtc();
            }
        }

        private DateTime dataDeRealizacao;
        public DateTime DataDeRealizacao
        {
            get
            {
                return this.dataDeRealizacao;
            }
            set
            {
                this.dataDeRealizacao = value.ToUtc();
            }
        }

        public string NumeroDoPedido { get; set; }

        public string NomeDoFornecedor { get; set; }

        public string DiscriminacaoDoServico { get; set; }

        public string AbreviaturaDaUnidadeDeMedida { get; set; }

        public decimal PrecoUnitario { get; set; }

        public decimal QuantidadeContratada { get; set; }

        public decimal QuantidadeMedida { get; set; }

        public decimal QuantidadeDemaisMedicoes { get; set; }

        /// <summary>
        /// ValorTotal is stored as given. Nothing here works it out from PrecoUnitario and
        /// QuantidadeMedida.
        /// </summary>
        public decimal ValorTotal { get; set; }

        /// <summary>
        /// Each Is* property below is true only when this code equals the matching
        /// SituacaoDeAprovacaoVO code. A code that matches none of them leaves all four false.
        /// </summary>
        public int Aprovacao { get; set; }

        public string Justificativa { get; set; }

        /// <summary>
        /// Nothing initializes this list, so it is null until assigned. Check it before iterating.
        /// </summary>
        public System.Collections.Generic.List<ItemDeNotaFiscalDTO> ItensDeNotasFiscais { get; set; }

        public bool IsPendente
        {
            get
            {
                return this.Aprovacao == SituacaoDeAprovacaoVO.Pendente.Codigo;
            }
        }

        public bool IsAprovada
        {
            get
            {
                return this.Aprovacao == SituacaoDeAprovacaoVO.Aprovada.Codigo;
            }
        }

        public bool IsIndeferida
        {
            get
            {
                return this.Aprovacao == SituacaoDeAprovacaoVO.Indeferida.Codigo;
            }
        }

        public bool IsCancelada
        {
            get
            {
                return this.Aprovacao == SituacaoDeAprovacaoVO.Cancelada.Codigo;
            }
        }

        /// <summary>
        /// Unlike the outer class, this nested class has no AddINotifyPropertyChangedInterface
        /// attribute, so setting its properties raises no PropertyChanged.
        /// </summary>
        public class ItemDeNotaFiscalDTO
        {
            public int Id { get; set; }

            public int IdNota { get; set; }

            public int IdItemDeOrdemDeCompra { get; set; }

            public int IdMedicao { get; set; }

            public int NumeroDaNota { get; set; }

            public decimal Quantidade { get; set; }

            public decimal Valor { get; set; }
        }
    }
}
