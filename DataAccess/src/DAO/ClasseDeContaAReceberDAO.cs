using DataAccess.Context;
using DataAccess.Entity;
using System.Linq;

namespace DataAccess.DAO
{
    public class ClasseDeContaAReceberDAO : GenericDAO<ClasseDeContaAReceberEntity>
    {
        /// <summary>
        /// False when another class (any Id but the given one) already has this name, compared
        /// without surrounding spaces and case.
        /// </summary>
        public static bool IsUniqueClasseDeContaAReceberNome(ClasseDeContaAReceberEntity classe)
        {
            var nome = (classe.Nome ?? "").Trim().ToUpper();
            return !WorkingUnit.GetDb().GetTable<ClasseDeContaAReceberEntity>().Any(c => c.Id != classe.Id && c.Nome.Trim().ToUpper() == nome);
        }
    }
}
