/*
 * Reads and writes livestock sites through the tables of Db. Consulta and Salva work with the
 * plain business object built by Query. ListaLocais and ConsultaLocal use QueryDTO, which adds the
 * company name, the capacity unit abbreviation and the site's cost centre. Salva and Exclui only
 * queue an insert, update or delete on the table, and nothing is written until the pending changes
 * are submitted.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Livestock locations.
    /// </summary>
    public class LocalDePecuariaRepository : RepositoryBase, ILocalDePecuariaRepository
    {
        /// <summary>
        /// Maps each stored row to a LocalDePecuariaBO field by field. Because it stays IQueryable,
        /// the filter Consulta adds becomes part of the query instead of running over loaded rows.
        /// </summary>
        private IQueryable<LocalDePecuariaBO> Query
        {
            get
            {
                return from e in Db.GetTable<LocalDePecuariaEntity>()
                       select new LocalDePecuariaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdEmpresa = e.IdEmpresa,
                           IdItemDeEstoque = e.IdItemDeEstoque,
                           IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                           IdUnidadeDeMedidaDaCapacidade = e.IdUnidadeDeMedidaDaCapacidade,
                           Nome = e.Nome,
                           Ativo = e.Ativo,
                           Capacidade = e.Capacidade
                       };
            }
        }

        /// <summary>
        /// Null when there is no such local de pecuária.
        /// </summary>
        public LocalDePecuariaBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Exclui(int id)
        {
            // DeleteOnSubmit takes the entity itself, so the row is read first. An id with no row
            // throws instead of silently doing nothing.
            var table = Db.GetTable<LocalDePecuariaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de local de pecuária não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(LocalDePecuariaBO bo)
        {
            var table = Db.GetTable<LocalDePecuariaEntity>();

            // An Id of 0 marks a site not stored yet, so a new entity is queued for insert. Any
            // other Id must match a stored row, or the method throws before anything is queued.
            if (bo.Id == 0)
            {
                var entity = new LocalDePecuariaEntity(); adapta(bo, entity);
                // The handler is attached only after adapta has copied the values, so those copies
                // are not reported back to the BO. Only changes the entity reports afterwards
                // reach bo.EntityChanged.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de local de pecuária não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every editable field from the BO to the entity. Id is never copied, so an update
        /// keeps the row it was loaded as.
        /// </summary>
        private void adapta(LocalDePecuariaBO bo, LocalDePecuariaEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdItemDeEstoque = bo.IdItemDeEstoque;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdUnidadeDeMedidaDaCapacidade = bo.IdUnidadeDeMedidaDaCapacidade;
            entity.Nome = bo.Nome;
            entity.Ativo = bo.Ativo;
            entity.Capacidade = bo.Capacidade;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        private IQueryable<LocalDePecuariaDTO> QueryDTO
        {
            get
            {
                // The company is an inner join, so a site whose IdEmpresa matches no company is
                // left out of every list and look-up. The capacity unit and cost centre are left
                // joins. Only cost centres whose Origem marks a livestock site are matched, on
                // IdOrigem equal to the site's Id, and a site with two such centres yields two
                // rows.
                return from e in Db.GetTable<LocalDePecuariaEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on e.IdEmpresa equals empresa.Id
                       join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on e.IdUnidadeDeMedidaDaCapacidade equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join centro in Db.GetTable<CentroDeCustoEntity>().Where(c => c.Origem == "Local de pecuária") on e.Id equals centro.IdOrigem into centros
                       from centro in centros.DefaultIfEmpty()
                       select new LocalDePecuariaDTO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           IdEmpresa = e.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           IdItemDeEstoque = e.IdItemDeEstoque,
                           IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                           IdCentroDeCusto = centro == null ? 0 : centro.Id,
                           NomeDoCentroDeCusto = centro.Nome,
                           IdUnidadeDeMedidaDaCapacidade = e.IdUnidadeDeMedidaDaCapacidade,
                           AbreviaturaDaUnidadeDeMedidaDaCapacidade = unidade.Abreviatura,
                           Ativo = e.Ativo,
                           Capacidade = e.Capacidade
                       };
            }
        }

        /// <summary>
        /// Every livestock site with its company, capacity unit and cost centre, by name.
        /// </summary>
        public List<LocalDePecuariaDTO> ListaLocais()
        {
            return QueryDTO.OrderBy(l => l.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such site.
        /// </summary>
        public LocalDePecuariaDTO ConsultaLocal(int idLocalDePecuaria)
        {
            // Filters the joined query by id. If the cost-centre join yields several rows for the
            // site, only the first is returned.
            return QueryDTO.FirstOrDefault(l => l.Id == idLocalDePecuaria);
        }
    }
}
