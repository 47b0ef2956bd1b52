using Infra;
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Enumera os filtros usados na consulta de vendas por pedido.
    /// </summary>
    [DataContract]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class FiltroDeVendasPorPedidoDTO
    {
        #region Método(s) para clonar:

        /// <summary>
        /// Copia os dados do objeto de origem para o objeto de destino.
        /// </summary>
        /// <param name="origem">O objeto de origem.</param>
        /// <param name="destino">O objeto de destino.</param>
        public static void Copia(FiltroDeVendasPorPedidoDTO origem, FiltroDeVendasPorPedidoDTO destino)
        {
            // Periodo is cloned rather than shared, so changing the period in the copy does not
            // move the origin's dates.
            destino.Periodo = origem.Periodo.Clone();
            // Each of the three id sequences becomes its own List via ToList. A lazy query held by
            // the origin is enumerated once at this point, and the destination never sees later
            // changes to the origin's collections.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsClientes = origem.IdsClientes.ToList();
            destino.IdsItensDeEstoque = origem.IdsItensDeEstoque.ToList();
            // The three "any" flags are copied independently of the id lists. A true flag with a
            // non-empty list keeps both values in the copy.
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerCliente = origem.IsIncluirQualquerCliente;
            destino.IsIncluirQualquerItemDeEstoque = origem.IsIncluirQualquerItemDeEstoque;
            // The names are immutable strings, so assigning the reference gives an independent
            // value. They are carried as they stand, not recomputed from the ids.
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDosClientes = origem.NomesDosClientes;
            destino.NomesDosItensDeEstoque = origem.NomesDosItensDeEstoque;
            
        }

        /// <summary>
        /// Clona essa instância.
        /// O objeto criado é uma cópia exata desse.
        /// </summary>
        /// <returns>O objeto criada.</returns>
        public FiltroDeVendasPorPedidoDTO Clona()
        {
            // Clona depends entirely on Copia: a property added to this filter must also be
            // assigned in Copia, or the clone silently loses it.
            FiltroDeVendasPorPedidoDTO destino = new FiltroDeVendasPorPedidoDTO();
            FiltroDeVendasPorPedidoDTO.Copia(this, destino);
            return destino;
        }

        #endregion

        #region Data properties:
        /// <summary>
        /// Os limites para o período.
        /// </summary>
        [DataMember]
        public BasicPeriodoDTO Periodo { get; set; }

        /// <summary>
        /// Os ids das empresas.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsEmpresas { get; set; }

        /// <summary>
        /// Os ids dos clientes.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsClientes { get; set; }

        /// <summary>
        /// Os ids dos itens.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsItensDeEstoque { get; set; }

        /// <summary>
        /// Os nomes das empresas
        /// </summary>
        [DataMember]
        public string NomesDasEmpresas { get; set; }

        /// <summary>
        /// Os nomes dos clientes.
        /// </summary>
        [DataMember]
        public string NomesDosClientes { get; set; }

        /// <summary>
        /// Os nomes dos itens de estoque.
        /// </summary>
        [DataMember]
        public string NomesDosItensDeEstoque { get; set; }

        /// <summary>
        /// Indica se vendas de qualquer empresa deverão ser incluídas, independente de quais forem.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerEmpresa { get; set; }

        /// <summary>
        /// Indica se vendas de qualquer cliente deverão ser incluídas, independente de quais forem.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerCliente { get; set; }

        /// <summary>
        /// Indica se vendas com itens de estoque de qualquer tipo deverão ser incluídas.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerItemDeEstoque { get; set; }

        #endregion
    }
}
