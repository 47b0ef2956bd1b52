using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Infra;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class FretesDeGraosDTO
    {
        public List<Item> Itens { get; set; }
        public Dictionary<int, FretesDeGraosDTO.EmpresaDTO> Empresas { get; set; }
        public Dictionary<int, FretesDeGraosDTO.ItemDeEstoqueDTO> ItensDeEstoque { get; set; }
        public Dictionary<int, FretesDeGraosDTO.ClienteDTO> Clientes { get; set; }
        public Dictionary<int, FretesDeGraosDTO.TransportadoraDTO> Transportadoras { get; set; }
        public Dictionary<int, FretesDeGraosDTO.VariedadeDTO> Variedades { get; set; }
        public Dictionary<int, FretesDeGraosDTO.ContaContabilDTO> ContasContabeis { get; set; }
        public Dictionary<int, FretesDeGraosDTO.CentroDeCustosDTO> CentrosDeCustos { get; set; }

        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.Empresa = Empresas[item.IdEmpresa];
                item.ItemDeEstoque = ItensDeEstoque[item.IdItemDeEstoque];
                item.Transportadora = Transportadoras[item.IdTransportadora];

                item.Cliente = !item.IdCliente.HasValue
                    ? null
                    : Clientes[item.IdCliente.Value];

                item.Variedade = !item.IdVariedade.HasValue
                    ? null
                    : Variedades[item.IdVariedade.Value];

                item.ContaContabil = !item.IdContaContabil.HasValue
                    ? null
                    : ContasContabeis[item.IdContaContabil.Value];

                item.CentroDeCustos = !item.IdCentroDeCustos.HasValue
                    ? null
                    : CentrosDeCustos[item.IdCentroDeCustos.Value];
            }
        }

        [DataContract(Name = "DC167", Namespace = "")]
        public class Item : INotifyPropertyChanged
        {
            DateTime dataDaSaida;
            DateTime? dataFechamento;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? NumeroRomaneioOrigem { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NumeroNotaFiscalOrigem { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataDaSaida { get => dataDaSaida; set => dataDaSaida = value.ToUtc(); }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeDoMotorista { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string PlacaDoVeiculo1 { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NumeroDoConhecimento { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string SerieDoConhecimento { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NumeroDoContrato { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string TipoDeOrigem { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string NomeDoLocalDeOrigem { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int PesoLiquidoOrigem { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int PesoLiquidoDestino { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string FormaDeCalculoFrete { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int PesoBaseFrete { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal FretePorTonelada { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal ValorBrutoFrete { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public int PesoBaseDescontoFrete { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal PrecoReferenciaDescontoFrete { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal ValorDescontoFrete { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal ValorLiquidoFrete { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public int? IdAutorizacaoDePagamentoDoFrete { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public DateTime? DataFechamentoFrete { get => dataFechamento; set => dataFechamento = value.ToUtc(); }
            [DataMember(Name = "X", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int IdTransportadora { get; set; }
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public int? IdCliente { get; set; }
            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? IdVariedade { get; set; }
            [DataMember(Name = "c", EmitDefaultValue = false)]
            public int? IdContaContabil { get; set; }
            [DataMember(Name = "d", EmitDefaultValue = false)]
            public int? IdCentroDeCustos { get; set; }
            [DataMember(Name = "e", EmitDefaultValue = false)]
            public bool IsContabilizarFreteSeHouver { get; set; }
            [DataMember(Name = "f", EmitDefaultValue = false)]
            public string CodigoDoTalhao { get; set; }
            [DataMember(Name = "g", EmitDefaultValue = false)]
            public decimal? AreaDaLavoura { get; set; }
            [DataMember(Name = "h", EmitDefaultValue = false)]
            public string NomeDoLocalDeDestino { get; set; }


            [IgnoreDataMember]
            public int IdAnoAgricola { get; set; }
            [IgnoreDataMember]
            public string Safra { get; set; }
            [IgnoreDataMember]
            public EmpresaDTO Empresa { get; set; }
            [IgnoreDataMember]
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }
            [IgnoreDataMember]
            public ClienteDTO Cliente { get; set; }
            [IgnoreDataMember]
            public TransportadoraDTO Transportadora { get; set; }
            [IgnoreDataMember]
            public VariedadeDTO Variedade { get; set; }
            [IgnoreDataMember]
            public ContaContabilDTO ContaContabil { get; set; }
            [IgnoreDataMember]
            public CentroDeCustosDTO CentroDeCustos { get; set; }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;
            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0"), DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                var propertyChanged = this.PropertyChanged;
                if (propertyChanged != null)
                    propertyChanged(this, eventArgs);
            }
        }

        [DataContract(Name = "DC167a", Namespace = "")]
        public class EmpresaDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC167b", Namespace = "")]
        public class ItemDeEstoqueDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC167c", Namespace = "")]
        public class ClienteDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC167d", Namespace = "")]
        public class TransportadoraDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CnpjCpf { get; set; }
        }

        [DataContract(Name = "DC167e", Namespace = "")]
        public class VariedadeDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC167f", Namespace = "")]
        public class ContaContabilDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? CodigoReduzido { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC167g", Namespace = "")]
        public class CentroDeCustosDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
