/*
 * Reads the operators through one ordered query that adds the names of their farm and of their
 * employee record. The list and the single lookup share that query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the operators of farm machinery with the names of their farm and employee.
    /// </summary>
    public class OperadorReader : BasicReader
    {
        private IQueryable<OperadorDTO> QueryOperadores
        {
            get
            {
                // Both joins are left joins, so an operator with no farm or no employee record, or
                // with one that is missing, still appears with a null name. The employee name
                // comes from ClienteFornecedorEntity. The ordering is part of the query, so every
                // caller gets rows by name.
                return from operador in Db.GetTable<OperadorEntity>()
                       join fazenda in Db.GetTable<Fazenda>() on operador.IdFazenda equals fazenda.Id into fazendas
                       from fazenda in fazendas.DefaultIfEmpty()
                       join funcionario in Db.GetTable<ClienteFornecedorEntity>() on operador.IdFuncionario equals funcionario.Id into funcionarios
                       from funcionario in funcionarios.DefaultIfEmpty()
                       orderby operador.Nome
                       select new OperadorDTO
                       {
                           Id = operador.Id,
                           TimeStamp = operador.TimeStamp,
                           Nome = operador.Nome,
                           Funcao = operador.Funcao,
                           IsAtivo = operador.IsAtivo,
                           IdFazenda = operador.IdFazenda,
                           NomeDaFazenda = fazenda.Nome,
                           IdFuncionario = operador.IdFuncionario,
                           NomeDoFuncionario = funcionario.Nome,
                           CodigoNuntec = operador.CodigoNuntec
                       };
            }
        }

        /// <summary>
        /// All operators, ordered by name.
        /// </summary>
        public List<OperadorDTO> ListaOperadores()
        {
            // Runs the shared query, which is already ordered by operator name.
            return QueryOperadores.ToList();
        }

        /// <summary>
        /// The operator with the given Id, or null.
        /// </summary>
        public OperadorDTO ConsultaOperador(int idOperador)
        {
            // The filter is added to the shared query and runs in the database. The result is null
            // when no operator has this id.
            return QueryOperadores.FirstOrDefault(operador => operador.Id == idOperador);
        }
    }
}
