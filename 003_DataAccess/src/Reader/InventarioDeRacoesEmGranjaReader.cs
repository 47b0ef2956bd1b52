using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the feed inventories taken on the farms: those of one month, and the months that
    /// have inventories.
    /// </summary>
    public class InventarioDeRacoesEmGranjaReader : BasicReader
    {
        public List<InventarioDeRacoesEmGranjaDTO> ListaInventarios(int ano, int mes)
        {
            return (from inventario in Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                    join granja in Db.GetTable<Granja>() on inventario.IdGranja equals granja.Id into granjas
                    from granja in granjas.DefaultIfEmpty()
                    join local in Db.GetTable<LocalDeArmazenagemEntity>() on inventario.IdLocalDeArmazenagem equals local.Id into locais
                    from local in locais.DefaultIfEmpty()
                    where inventario.Ano == ano && inventario.Mes == mes
                    orderby granja.Nome
                    select new InventarioDeRacoesEmGranjaDTO
                    {
                        Id = inventario.Id,
                        TimeStamp = inventario.TimeStamp,
                        IdGranja = inventario.IdGranja,
                        IdLocalDeArmazenagem = inventario.IdLocalDeArmazenagem,
                        IdAnoAgricola = inventario.IdAnoAgricola,
                        Ano = inventario.Ano,
                        Mes = inventario.Mes,
                        NomeDaGranja = granja.Nome,
                        NomeDoLocalDeArmazenagem = local.Nome
                    }).ToList();
        }

        public List<MesEAnoDTO> ListaMeses()
        {
            return Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                .Select(i => new { i.Ano, i.Mes })
                .Distinct()
                .ToList()
                .OrderByDescending(m => m.Ano)
                .ThenByDescending(m => m.Mes)
                .Select(m => new MesEAnoDTO { Ano = m.Ano, Mes = m.Mes })
                .ToList();
        }
    }
}
