using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The levels of the chart of accounts and the digits of each. Deleting queues the write for
    /// the caller's SubmitChanges.
    /// </summary>
    public class GrauDeContaContabilRepository : RepositoryBase, IGrauDeContaContabilRepository
    {
        /// <summary>
        /// The deepest level; 0 when none is set up.
        /// </summary>
        public int ConsultaMaiorGrau()
        {
            return Db.GetTable<GrauDeContaContabil>().Select(g => (int?)g.Grau).Max() ?? 0;
        }

        public void ExcluiGrau(int idGrau)
        {
            var table = Db.GetTable<GrauDeContaContabil>();
            var entity = table.FirstOrDefault(g => g.Id == idGrau);
            if (entity == null) throw new Exception("Grau não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public List<GrauDeContaContabilDTO> ListaGraus()
        {
            return Db.GetTable<GrauDeContaContabil>().OrderBy(g => g.Grau)
                .Select(g => new GrauDeContaContabilDTO { Id = g.Id, Timestamp = g.TimeStamp, Grau = g.Grau, Digitos = g.Digitos })
                .ToList();
        }
    }
}
