/*
 * Holds the filter for receivables per department: a flag to switch each filter on, the id lists
 * for empresas, DORNEVO clients and sacados, and a reference date. Copia and Clona give a copy
 * that does not share the id lists with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeContasAReceberPorDepartamentoDTO
    {
        private DateTime dataDeReferencia;

        public bool IsFiltrarEmpresas { get; set; }
        public bool IsFiltrarClientesDORNEVO { get; set; }
        public bool IsFiltrarSacados { get; set; }
        public bool IsConsiderarTitulos { get; set; }
        public bool IsFiltrarDataDeReferencia { get; set; }

        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsClientesDORNEVO { get; set; }
        public List<int> IdsSacados { get; set; }

        public DateTime DataDeReferencia
        {
            get { return dataDeReferencia; }
            // SpecifyKind only relabels the value and does not convert it, so 10:00 with Local
            // kind is stored as 10:00 UTC.
            set { dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        public static void Copia(FiltroDeContasAReceberPorDepartamentoDTO origem, FiltroDeContasAReceberPorDepartamentoDTO destino)
        {
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarClientesDORNEVO = origem.IsFiltrarClientesDORNEVO;
            destino.IsFiltrarSacados = origem.IsFiltrarSacados;
            destino.IsConsiderarTitulos = origem.IsConsiderarTitulos;
            destino.IsFiltrarDataDeReferencia = origem.IsFiltrarDataDeReferencia;

            // ToList gives the target its own lists, so later changes to one filter's ids do not
            // show in the other; a null list in the source throws.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsClientesDORNEVO = origem.IdsClientesDORNEVO.ToList();
            destino.IdsSacados = origem.IdsSacados.ToList();

            destino.DataDeReferencia = origem.DataDeReferencia;
        }

        public FiltroDeContasAReceberPorDepartamentoDTO Clona()
        {
            var clone = new FiltroDeContasAReceberPorDepartamentoDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
