/*
 * Reads and writes vehicle owner rows through the base's data context. Query projects each stored
 * row into a ProprietarioDeVeiculoBO, and ConsultaProprietario filters that projection by Id.
 * SalvaProprietario and ExcluiProprietarios only queue inserts, updates and deletes in the
 * context, so nothing reaches the database until the caller submits. adapta copies every field but
 * Id, and then the version bytes, from the BO onto a row, and both the insert and the update paths
 * use it.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Owners of the vehicles.
    /// </summary>
    public class ProprietarioDeVeiculoRepository : RepositoryBase, IProprietarioDeVeiculoRepository
    {
        /// <summary>
        /// A new query is built on each access. The projection runs in the database, so filters
        /// added later, as in ConsultaProprietario, become part of the same SQL query.
        /// </summary>
        private IQueryable<ProprietarioDeVeiculoBO> Query
        {
            get
            {
                return from e in Db.GetTable<ProprietarioDeVeiculoEntity>()
                       select new ProprietarioDeVeiculoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdUnidadeDaFederacao = e.IdUnidadeDaFederacao,
                           IdFornecedor = e.IdFornecedor,
                           IsAtivo = e.IsAtivo,
                           Natureza = e.Natureza,
                           Cnpj = e.Cnpj,
                           Cpf = e.Cpf,
                           Rntrc = e.Rntrc,
                           Nome = e.Nome,
                           InscricaoEstadual = e.InscricaoEstadual,
                           TipoDeProprietario = e.TipoDeProprietario
                       };
            }
        }

        /// <summary>
        /// Null when there is no such proprietário de veículo.
        /// </summary>
        public ProprietarioDeVeiculoBO ConsultaProprietario(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaProprietario(ProprietarioDeVeiculoBO bo)
        {
            var table = Db.GetTable<ProprietarioDeVeiculoEntity>();

            // Id 0 marks a BO that was never saved, so a new row is queued for insert. Any other
            // Id must match a stored row or the call throws.
            if (bo.Id == 0)
            {
                var entity = new ProprietarioDeVeiculoEntity(); adapta(bo, entity);
                // The BO subscribes only after adapta has run, so the copies made here do not
                // reach EntityChanged; only changes made to the entity later do.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de proprietário de veículo não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiProprietarios(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            var table = Db.GetTable<ProprietarioDeVeiculoEntity>();
            // Ids with no stored row are skipped without error. The ToList reads the matching rows
            // so they can be queued for deletion.
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }

        private void adapta(ProprietarioDeVeiculoBO bo, ProprietarioDeVeiculoEntity entity)
        {
            entity.IdUnidadeDaFederacao = bo.IdUnidadeDaFederacao;
            entity.IdFornecedor = bo.IdFornecedor;
            entity.IsAtivo = bo.IsAtivo;
            entity.Natureza = bo.Natureza;
            entity.Cnpj = bo.Cnpj;
            entity.Cpf = bo.Cpf;
            entity.Rntrc = bo.Rntrc;
            entity.Nome = bo.Nome;
            entity.InscricaoEstadual = bo.InscricaoEstadual;
            entity.TipoDeProprietario = bo.TipoDeProprietario;
            // Only the version bytes are copied, into the entity's existing array; nothing is
            // copied if either array is null.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
