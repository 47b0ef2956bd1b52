using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the accounting entries of a period and of some companies, each with its lines.
    /// </summary>
    public class LancamentosContabeisReader : BasicReader
    {
        /// <summary>
        /// A date bound counts only when its flag is set; an empty or null list of companies sets
        /// no filter on the company.
        /// </summary>
        public List<LancamentoContabilDTO> Lista(FiltroDeLancamentosContabeisDTO filtro)
        {
            var dataInicial = filtro.DataInicial.Date;
            var dataFinal = filtro.DataFinal.Date.AddDays(1);
            var lancamentos = Db.GetTable<LancamentoContabilEntity>().AsQueryable();
            if (filtro.IsConsiderarDataInicial)
                lancamentos = lancamentos.Where(l => l.DataReferencia >= dataInicial);
            if (filtro.IsConsiderarDataFinal)
                lancamentos = lancamentos.Where(l => l.DataReferencia < dataFinal);
            if (filtro.IdsEmpresas != null && filtro.IdsEmpresas.Count > 0)
            {
                var idsEmpresas = filtro.IdsEmpresas;
                lancamentos = lancamentos.Where(l => idsEmpresas.Contains(l.IdEmpresa));
            }
            var ids = lancamentos.Select(l => l.Id).ToList();
            // Read in slices, since each id of a slice travels as one parameter of the query.
            var reader = new LancamentoContabilReader();
            var lista = new List<LancamentoContabilDTO>();
            for (var i = 0; i < ids.Count; i += 1000)
                lista.AddRange(reader.Lista(ids.Skip(i).Take(1000)));
            return lista.OrderBy(l => l.DataReferencia).ThenBy(l => l.Id).ToList();
        }
    }
}
