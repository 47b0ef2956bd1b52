using DataAccess.Context;
using DataAccess.Entity;
using System.Linq;

namespace DataAccess.DAO
{
    public class ClasseDeContaAPagarDAO : GenericDAO<ClasseDeContaAPagarEntity>
    {
        /// <summary>
        /// False when another class (any Id but the given one) already has this name, compared
        /// without surrounding spaces and case.
        /// </summary>
        public static bool IsUniqueClasseDeContaAPagarNome(ClasseDeContaAPagarEntity classe)
        {
            var nome = (classe.Nome ?? "").Trim().ToUpper();
            return !WorkingUnit.GetDb().GetTable<ClasseDeContaAPagarEntity>().Any(c => c.Id != classe.Id && c.Nome.Trim().ToUpper() == nome);
        }
    }
}
