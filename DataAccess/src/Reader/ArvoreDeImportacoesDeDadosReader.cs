/*
 * Reads the distinct type, year and month of every data import in one query. It then nests them in
 * memory: types ascending, years and months newest first.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The imports of data as a tree: type, then year and month of when they were made.
    /// </summary>
    public class ArvoreDeImportacoesDeDadosReader : BasicReader
    {
        public ArvoreDeImportacoesDeDadosDTO ListaImportacoes()
        {
            // Distinct makes each year and month appear once per type. Each remaining row is then
            // already one month leaf and needs no further grouping.
            var meses = Db.GetTable<ImportacaoDeDadosEntity>().Select(i => new { i.Tipo, i.DataEHora.Year, i.DataEHora.Month }).Distinct().ToList();
            return new ArvoreDeImportacoesDeDadosDTO
            {
                Tipos = meses.GroupBy(m => m.Tipo).OrderBy(t => t.Key).Select(tipo => new ArvoreDeImportacoesDeDadosDTO.NodeTipo
                {
                    Tipo = tipo.Key,
                    Anos = tipo.GroupBy(m => m.Year).OrderByDescending(a => a.Key).Select(ano => new ArvoreDeImportacoesDeDadosDTO.NodeAno
                    {
                        Ano = ano.Key,
                        Meses = ano.OrderByDescending(m => m.Month).Select(m => new ArvoreDeImportacoesDeDadosDTO.NodeMes { Mes = m.Month }).ToList()
                    }).ToList()
                }).ToList()
            };
        }
    }
}
