using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The cash generated in a period by the checking accounts of the chosen companies (all when
    /// none is chosen): incoming and outgoing movements summed by origin, and incoming less
    /// outgoing. The preferences choose nothing here.
    /// </summary>
    public class GeracaoDeCaixaReader : BasicReader
    {
        public GeracaoDeCaixaDTO Consulta(FiltroDaGeracaoDeCaixaDTO filtro, PreferenciasDaGeracaoDeCaixaDTO preferencias)
        {
            var inicio = filtro.Periodo != null && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(1753, 1, 1);
            var fim = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date.AddDays(1) : new DateTime(9999, 12, 31);
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todas = !idsEmpresas.Any();

            var itens = Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => m.Data >= inicio && m.Data < fim && (todas || idsEmpresas.Contains(m.IdEmpresa)) && (m.Natureza == "ENTRADA" || m.Natureza == "SAIDA"))
                .GroupBy(m => new { m.Natureza, m.Origem })
                .Select(g => new GeracaoDeCaixaDTO.Item { Natureza = g.Key.Natureza, Origem = g.Key.Origem, Valor = g.Sum(m => m.Valor) })
                .ToList()
                .OrderBy(i => i.Natureza).ThenBy(i => i.Origem)
                .ToList();

            var entradas = itens.Where(i => i.Natureza == "ENTRADA").Sum(i => i.Valor);
            var saidas = itens.Where(i => i.Natureza == "SAIDA").Sum(i => i.Valor);
            return new GeracaoDeCaixaDTO { Itens = itens, ValorDasEntradas = entradas, ValorDasSaidas = saidas, Resultado = entradas - saidas };
        }
    }
}
