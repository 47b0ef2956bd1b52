/*
 * Reads drivers through one shared projection, which each lookup narrows before it runs in the
 * database.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class CondutorReader : BasicReader
    {
        public List<CondutorDTO> ListaCondutores()
        {
            return QueryCondutores.OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such driver; the same holds for the lookups by name and CPF.
        /// </summary>
        public CondutorDTO ConsultaCondutor(int idCondutor)
        {
            return QueryCondutores.FirstOrDefault(c => c.Id == idCondutor);
        }

        public CondutorDTO ConsultaCondutorPeloNome(string nome)
        {
            // The name and CPF lookups use exact equality and return only the first match, so any
            // further row with the same value is never returned.
            return QueryCondutores.FirstOrDefault(c => c.Nome == nome);
        }

        public CondutorDTO ConsultaCondutorPeloCpf(string cpf)
        {
            return QueryCondutores.FirstOrDefault(c => c.Cpf == cpf);
        }

        /// <summary>
        /// Maps only the driver's own columns; a new column must be added here before any caller
        /// can see it.
        /// </summary>
        IQueryable<CondutorDTO> QueryCondutores
        {
            get
            {
                return from condutor in Db.GetTable<CondutorEntity>()
                       select new CondutorDTO
                       {
                           Id = condutor.Id,
                           TimeStamp = condutor.TimeStamp,
                           IdFornecedor = condutor.IdFornecedor,
                           IsAtivo = condutor.IsAtivo,
                           Cpf = condutor.Cpf,
                           Nome = condutor.Nome
                       };
            }
        }
    }
}
