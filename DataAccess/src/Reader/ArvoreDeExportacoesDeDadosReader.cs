/*
 * Reads the distinct combinations of export type, year, month and business unit in one query. It
 * then nests them in memory as type, year, month and unit.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The exports of data as a tree: type, year and month of when they were made, then business
    /// unit.
    /// </summary>
    public class ArvoreDeExportacoesDeDadosReader : BasicReader
    {
        public ArvoreDeExportacoesDeDadosDTO ListaExportacoes()
        {
            // The left join keeps exports whose unit row is missing, with Nome null. Distinct
            // makes a unit appear once per type and month, however many exports it made then.
            var unidades = (from exportacao in Db.GetTable<ExportacaoDeDadosEntity>()
                            join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on exportacao.IdUnidadeDeNegocio equals unidade.Id into nomes
                            from unidade in nomes.DefaultIfEmpty()
                            select new { exportacao.Tipo, exportacao.DataEHora.Year, exportacao.DataEHora.Month, exportacao.IdUnidadeDeNegocio, unidade.Nome }).Distinct().ToList();
            // Types are ascending, years and months newest first, and units by name. Null names
            // sort before any other name under the default string ordering.
            return new ArvoreDeExportacoesDeDadosDTO
            {
                Tipos = unidades.GroupBy(u => u.Tipo).OrderBy(t => t.Key).Select(tipo => new ArvoreDeExportacoesDeDadosDTO.NodeTipo
                {
                    Tipo = tipo.Key,
                    Anos = tipo.GroupBy(u => u.Year).OrderByDescending(a => a.Key).Select(ano => new ArvoreDeExportacoesDeDadosDTO.NodeAno
                    {
                        Ano = ano.Key,
                        Meses = ano.GroupBy(u => u.Month).OrderByDescending(m => m.Key).Select(mes => new ArvoreDeExportacoesDeDadosDTO.NodeMes
                        {
                            Mes = mes.Key,
                            Unidades = mes.OrderBy(u => u.Nome).Select(u => new ArvoreDeExportacoesDeDadosDTO.NodeUnidadeDeNegocio { Id = u.IdUnidadeDeNegocio, Nome = u.Nome }).ToList()
                        }).ToList()
                    }).ToList()
                }).ToList()
            };
        }
    }
}
