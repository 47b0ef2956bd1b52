/*
 * Describes a material requisition from a storage place: items with destination, quantity, unit,
 * lot and optional fixed asset, the service orders it is linked to, and the stock movements made
 * against it. ManutencoesDeAtivoFixo is derived from Itens each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RequisicaoDeMaterialDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Destino { get; set; }
            public string Especialidade { get; set; }
            public int Id { get; set; }
            public int? IdContaDebito { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int? IdItemDeImobilizado { get; set; }
            public int IdRequisicaoDeMaterial { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            /// <summary>
            /// Non-nullable, so an item with no reading carries 0.
            /// </summary>
            public decimal LeituraHorimetro { get; set; }
            public GenericoVO Lote { get; set; }
            public decimal Quantidade { get; set; }
            public string Gtin { get; set; }
            public bool IsAssociarGtin { get; set; }
        }

        /// <summary>
        /// Links this requisition to a service order by id; NumeroOS on the parent is a separate
        /// string and is not tied to these entries.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Ordem
        {
            public int Id { get; set; }
            public int IdOrdemDeServico { get; set; }
            public int IdRequisicaoDeMaterial { get; set; }
        }

        public DateTime DataDeEmissao { get; set; }
        public int Id { get; set; }
        public int IdAnoAgricola { get; set; }
        public int? IdAprovador { get; set; }
        public int? IdCentroDeCusto { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        /// <summary>
        /// ManutencoesDeAtivoFixo, just below, filters this list on each read, keeping items whose
        /// Destino equals either fixed-asset maintenance constant in DestinosDeMateriais and that
        /// have an IdItemDeImobilizado; an item with that Destino but no asset id is left out. Each
        /// read builds a new list, so adding to it does not change Itens.
        /// </summary>
        public List<Item> Itens { get; set; } = new List<Item>();
        /// <summary>
        /// The items that go to the corrective or preventive maintenance of a fixed asset.
        /// </summary>
        public List<Item> ManutencoesDeAtivoFixo => Itens.Where(i => (i.Destino == DestinosDeMateriais.ManutencaoCorretivaDeAtivoFixo || i.Destino == DestinosDeMateriais.ManutencaoPreventivaDeAtivoFixo) && i.IdItemDeImobilizado.HasValue).ToList();
        /// <summary>
        /// The stock withdrawals and returns made against the requisition.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Movimentos { get; set; } = new List<MovimentoDeEstoqueDTO>();
        public string NomeRequisitante { get; set; }
        public string NumeroOS { get; set; }
        public string Observacao { get; set; }
        public List<Ordem> Ordens { get; set; } = new List<Ordem>();
        public string Origem { get; set; }
        public string Situacao { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
