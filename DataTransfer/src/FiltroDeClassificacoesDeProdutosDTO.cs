/*
 * Holds five on/off filter flags, each with its criterion: a period, crop, farm and table id
 * lists, and type names as strings. Copia overwrites every property of destino from origem; Clona
 * returns a new instance filled through Copia, so it is independent of the original as far as the
 * lists and the period clone allow.
 */
namespace DataTransfer.DTO
{
    using System.Collections.Generic;
    using System.Linq;

    public class FiltroDeClassificacoesDeProdutosDTO
    {
        public bool IsFiltrarData { get; set; }

        public bool IsFiltrarCulturas { get; set; }

        public bool IsFiltrarFazendas { get; set; }

        public bool IsFiltrarTabelas { get; set; }

        public bool IsFiltrarTipos { get; set; }

        public BasicPeriodoDTO Periodo { get; set; }

        public List<int> IdsCulturas { get; set; }

        public List<int> IdsFazendas { get; set; }

        public List<int> IdsTabelas { get; set; }

        public List<string> Tipos { get; set; }

        public static void Copia(FiltroDeClassificacoesDeProdutosDTO origem, FiltroDeClassificacoesDeProdutosDTO destino)
        {
            destino.IsFiltrarData = origem.IsFiltrarData;
            destino.IsFiltrarCulturas = origem.IsFiltrarCulturas;
            destino.IsFiltrarFazendas = origem.IsFiltrarFazendas;
            destino.IsFiltrarTabelas = origem.IsFiltrarTabelas;
            destino.IsFiltrarTipos = origem.IsFiltrarTipos;
            destino.IdsCulturas = origem.IdsCulturas?.ToList();
            destino.IdsFazendas = origem.IdsFazendas?.ToList();
            destino.IdsTabelas = origem.IdsTabelas?.ToList();
            // ToList copies the list of strings into a new list, so adding or removing types on
            // the clone does not affect origem.
            destino.Tipos = origem.Tipos?.ToList();
            // No null check here, so Periodo must be set on origem before Copia or Clona is
            // called.
            destino.Periodo = origem.Periodo.Clone();
        }

        public FiltroDeClassificacoesDeProdutosDTO Clona()
        {
            var clone = new FiltroDeClassificacoesDeProdutosDTO();
            FiltroDeClassificacoesDeProdutosDTO.Copia(this, clone);
            return clone;
        }
    }
}
