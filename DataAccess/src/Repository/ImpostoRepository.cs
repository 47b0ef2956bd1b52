/*
 * Reads a company's taxes. CriaPool loads one company's taxes into memory; after that,
 * ConsultaImposto answers from the pool and falls back to the database for ids not in it, such as
 * another company's tax.
 */
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The taxes of each company. After CriaPool the company's taxes answer from memory.
    /// </summary>
    public class ImpostoRepository : RepositoryBase, IImpostoRepository
    {
        /// <summary>
        /// Null until CriaPool runs. It holds a single company's taxes, and each CriaPool call
        /// replaces it.
        /// </summary>
        private Dictionary<int, ImpostoBO> pool;

        private IQueryable<ImpostoBO> Query
        {
            get
            {
                return from e in Db.GetTable<Imposto>()
                       select new ImpostoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Ativo = e.Ativo,
                           Aliquota = e.Aliquota,
                           Retencao = e.Retencao,
                           ValorMinimoRetencao = e.ValorMinimoRetencao,
                           IdContaContabilRetencao = e.IdContaContabilRetencao,
                           IdContaContabilDebito = e.IdContaContabilDebito,
                           IdContaContabilCredito = e.IdContaContabilCredito,
                           Protegido = e.Protegido,
                           IdEmpresa = e.IdEmpresa,
                           AliquotaFormacaoDePreco = e.AliquotaFormacaoDePreco
                       };
            }
        }

        /// <summary>
        /// Null when there is no such tax.
        /// </summary>
        public ImpostoBO ConsultaImposto(int idImposto)
        {
            if (pool != null)
            {
                ImpostoBO encontrado;
                // A miss falls through to the query below instead of returning null.
                if (pool.TryGetValue(idImposto, out encontrado)) return encontrado;
            }
            return Query.FirstOrDefault(i => i.Id == idImposto);
        }

        public void CriaPool(int idEmpresa)
        {
            // A snapshot: taxes saved after this call are not reflected in the pool.
            pool = Query.Where(i => i.IdEmpresa == idEmpresa).ToDictionary(i => i.Id);
        }

        public List<ImpostoBO> ListaImpostos(int idEmpresa)
        {
            // Always reads from the database, sorted by name, whatever the pool holds.
            return Query.Where(i => i.IdEmpresa == idEmpresa).OrderBy(i => i.Nome).ToList();
        }
    }
}
