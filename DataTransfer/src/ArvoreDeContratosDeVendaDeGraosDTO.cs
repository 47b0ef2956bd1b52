/*
 * Carries grain-sale contracts as a four-level tree: crop year, stock item, client, then contract,
 * with each level listing the next. Only the outer class has the change-notification attribute, so
 * setting a property on a nested node raises no event.
 */
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeContratosDeVendaDeGraosDTO : DTOBase
    {
        public List<AnoAgricola> AnosAgricolas { get; set; }

        public class AnoAgricola
        {
            public int IdAnoAgricola { get; set; }
            public string Nome { get; set; }
            public List<ItemDeEstoque> ItensDeEstoque { get; set; }
        }

        public class ItemDeEstoque
        {
            public int IdItemDeEstoque { get; set; }
            public string Nome { get; set; }
            public List<Cliente> Clientes { get; set; }
        }

        public class Cliente
        {
            public int IdCliente { get; set; }
            public string Nome { get; set; }
            public List<Contrato> Contratos { get; set; }
        }

        public class Contrato
        {
            public int IdContrato { get; set; }
            public string Numero { get; set; }
            /// <summary>
            /// Whole numbers only, so fractional quantities cannot be stored here.
            /// </summary>
            public int QuantidadeNegociada { get; set; }
        }
    }
}
