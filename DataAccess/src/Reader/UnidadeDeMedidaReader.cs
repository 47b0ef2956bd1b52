/*
 * Lists every unit of measure in one query, sorted by abbreviation and projected straight into
 * DTOs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the units of measure.
    /// </summary>
    public class UnidadeDeMedidaReader : BasicReader
    {
        public List<UnidadeDeMedidaDTO> ListaUnidades()
        {
            // Inactive units are included, because IsAtiva is copied but not filtered.
            // IdUnidadeBasica and FatorDeConversaoParaKg are passed through as stored, without
            // loading the base unit or converting anything.
            return (from unidade in Db.GetTable<UnidadeDeMedidaEntity>()
                    orderby unidade.Abreviatura
                    select new UnidadeDeMedidaDTO
                    {
                        Id = unidade.Id,
                        TimeStamp = unidade.TimeStamp,
                        Abreviatura = unidade.Abreviatura,
                        AbreviaturaNF = unidade.AbreviaturaNF,
                        FatorDeConversaoParaKg = unidade.FatorDeConversaoParaKg,
                        IdUnidadeBasica = unidade.IdUnidadeBasica,
                        IsAtiva = unidade.IsAtiva,
                        Multiplo = unidade.Multiplo
                    }).ToList();
        }
    }
}
