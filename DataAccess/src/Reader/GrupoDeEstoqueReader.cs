/*
 * Loads every stock group row into DTOs ordered by name, carrying the linked account, budget and
 * cost ids as stored.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the stock groups (GrupoDeEstoque), by name.
    /// </summary>
    public class GrupoDeEstoqueReader : BasicReader
    {
        public List<GrupoDeEstoqueDTO> ListaGrupos()
        {
            // Inactive groups are listed too, since nothing filters on Ativo. The list is built
            // here, so an empty table returns an empty list.
            return (from grupo in Db.GetTable<GrupoDeEstoqueEntity>()
                    orderby grupo.Nome
                    select new GrupoDeEstoqueDTO
                    {
                        Id = grupo.Id,
                        TimeStamp = grupo.TimeStamp,
                        Nome = grupo.Nome,
                        Classe = grupo.Classe,
                        Ativo = grupo.Ativo,
                        IdContaContabil = grupo.IdContaContabil,
                        IdContaMercadoriasAReceber = grupo.IdContaMercadoriasAReceber,
                        IdContaOrcamento = grupo.IdContaOrcamento,
                        IdCustoDespesa = grupo.IdCustoDespesa
                    }).ToList();
        }
    }
}
