/*
 * Reads the permission version with the highest Id, and queues inserts and deletes of versions on
 * the shared Db context, to be written when the caller submits it.
 */
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Versions of the profile permissions; the one with the highest Id is in force.
    /// </summary>
    public class VersaoDePermissaoPorFuncionalidadeRepository : RepositoryBase, IVersaoDePermissaoPorFuncionalidadeRepository
    {
        /// <summary>
        /// Null while no version was ever saved.
        /// </summary>
        public VersaoDePermissaoPorFuncionalidadeBO ConsultaUltimaVersao()
        {
            // Ordering, projection and FirstOrDefault all run in the database, so only the single
            // row with the highest Id is read into a BO.
            return Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>().OrderByDescending(v => v.Id)
                .Select(v => new VersaoDePermissaoPorFuncionalidadeBO { Id = v.Id, TimeStamp = v.TimeStamp, DataEHora = v.DataEHora, IdUsuario = v.IdUsuario })
                .FirstOrDefault();
        }

        public void IncluiVersao(VersaoDePermissaoPorFuncionalidadeBO versao)
        {
            // Only the date and time and the user are taken from the BO; its Id and TimeStamp are
            // not used when adding a version.
            var entity = new VersaoDePermissaoPorFuncionalidadeEntity { DataEHora = versao.DataEHora, IdUsuario = versao.IdUsuario };
            entity.PropertyChanged += versao.EntityChanged;
            Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>().InsertOnSubmit(entity);
        }

        public void ExcluiVersao(int idVersao)
        {
            var table = Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>();
            var entity = table.FirstOrDefault(v => v.Id == idVersao);
            // Deleting an Id with no row throws instead of being ignored.
            if (entity == null) throw new Exception("Versão de permissões não encontrada!");
            table.DeleteOnSubmit(entity);
        }
    }
}
