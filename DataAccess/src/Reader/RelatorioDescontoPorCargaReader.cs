using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.view;

namespace DataAccess.Reader
{
    /// <summary>
    /// Report of the grading discounts applied per grain load of a crop and crop year: one row per
    /// discount of a reception ticket.
    /// </summary>
    public class RelatorioDescontoPorCargaReader : BasicReader
    {
        public List<ViewDescontoPorCarga> ConsultaRelatorio(int idCultura, int idAnoAgricola)
        {
            // ViewDescontoPorCarga declares no members yet, so each row carries only its place in
            // the report.
            return (from desconto in Db.GetTable<DescontoDeRomaneioDeEntradaEntity>()
                    join romaneio in Db.GetTable<RomaneioDeEntradaEntity>() on desconto.IdRomaneio equals romaneio.Id
                    join item in Db.GetTable<ItemDeEstoqueEntity>() on romaneio.IdItemDeEstoque equals item.Id
                    where item.IdCultura == idCultura && romaneio.IdAnoAgricola == idAnoAgricola
                    orderby romaneio.DataDaEntrada, romaneio.Id
                    select desconto.Id).ToList()
                .Select(id => new ViewDescontoPorCarga())
                .ToList();
        }
    }
}
