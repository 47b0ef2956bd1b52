using System;
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// This is a stock lot. Copia copies every settable property, and Clona returns a new instance
    /// filled by Copia.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class LoteDeEstoqueDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdItemDeEstoque { get; set; }

        public string NomeDoItemDeEstoque { get; set; }

        public string Numero { get; set; }

        private DateTime? dataDeValidade;
        public DateTime? DataDeValidade
        {
            get
            {
                return this.dataDeValidade;
            }
            set
            {
                // Every value that is set, including ones set by Copia, is passed through ToUtc.
                // The field only ever holds the converted value.
                this.dataDeValidade = value.ToUtc();
            }
        }

        /// <summary>
        /// This is read-only and built from Numero and DataDeValidade. PropertyChanged.Fody raises
        /// its change notice when either of those two properties changes.
        /// </summary>
        public string Descricao
        {
            get
            {
                // With no expiry date this shows just the lot number. Otherwise the date is
                // appended as day/month/two-digit year.
                return DataDeValidade == null ? this.Numero : $"{this.Numero} - Validade {DataDeValidade:dd/MM/yy}";
            }
        }



        public static void Copia(LoteDeEstoqueDTO origem, LoteDeEstoqueDTO destino)
        {
            // This assignment goes through the property setter, so the date is run through ToUtc
            // again.
            destino.DataDeValidade = origem.DataDeValidade;
            destino.Id = origem.Id;
            destino.IdItemDeEstoque = origem.IdItemDeEstoque;
            destino.NomeDoItemDeEstoque = origem.NomeDoItemDeEstoque;
            destino.Numero = origem.Numero;
            // A new array is made, so the copy and the original never share the same TimeStamp
            // buffer. Null stays null.
            destino.TimeStamp = origem.TimeStamp?.ToArray();
        }

        public LoteDeEstoqueDTO Clona()
        {
            var copia = new LoteDeEstoqueDTO();
            Copia(this, copia);
            return copia;
        }
    }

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

        public decimal ValorTotal { get; set; }

        public int Aprovacao { get; set; }

        public string Justificativa { get; set; }

        /// <summary>
        /// The list may be null. Adding or removing items raises no notice for this property; only
        /// replacing the whole list does.
        /// </summary>
        public System.Collections.Generic.List<ItemDeNotaFiscalDTO> ItensDeNotasFiscais { get; set; }

        /// <summary>
        /// Each Is* flag compares Aprovacao with one code from SituacaoDeAprovacaoVO. If Aprovacao
        /// matches none of those codes, all four flags are false.
        /// </summary>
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
        /// This nested type has no AddINotifyPropertyChangedInterface attribute, so changes to its
        /// properties raise no notices.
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

    [AddINotifyPropertyChangedInterface]
    public class EmbaladeiraDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public string Nome { get; set; }

        public bool IsAtivo { get; set; }

        public int? IdPackingHouse { get; set; }

        public int? IdFuncionario { get; set; }

        public string NomeDaPackingHouse { get; set; }

        public string NomeDoFuncionario { get; set; }

        /// <summary>
        /// Every settable property is copied, so destino ends up equal to origem field for field.
        /// </summary>
        public static void Copia(EmbaladeiraDTO origem, EmbaladeiraDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdPackingHouse = origem.IdPackingHouse;
            destino.IdFuncionario = origem.IdFuncionario;
            destino.IsAtivo = origem.IsAtivo;
            destino.Nome = origem.Nome;
            destino.NomeDaPackingHouse = origem.NomeDaPackingHouse;
            destino.NomeDoFuncionario = origem.NomeDoFuncionario;
            // This copies the array reference, so both objects hold the same TimeStamp buffer.
            destino.TimeStamp = origem.TimeStamp;
        }
    }

    [AddINotifyPropertyChangedInterface]
    public class PaisDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public string Nome { get; set; }

        public string CodigoISO { get; set; }

        public string CodigoRFB { get; set; }

        public static void Copia(PaisDTO origem, PaisDTO destino)
        {
            destino.CodigoISO = origem.CodigoISO;
            destino.CodigoRFB = origem.CodigoRFB;
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
            // This copies the array reference, so both objects hold the same TimeStamp buffer.
            destino.TimeStamp = origem.TimeStamp;
        }

        public PaisDTO Clona()
        {
            var copia = new PaisDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
