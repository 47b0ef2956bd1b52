/*
 * Declares seven nested classes under BO that derive from Constants.PropsName and add no members,
 * so each one is that base under its own name.
 */
namespace DataAccess.Entity
{
    /// <summary>
    /// The property-name constants grouped by the object whose properties they name.
    /// </summary>
    public class BO
    {
        /// <summary>
        /// global:: resolves Constants from the root namespace, so no closer type named Constants
        /// can take its place.
        /// </summary>
        public class DosagemDeMedicamentosParaRacao : global::Constants.PropsName { }
        public class EventoNuntec : global::Constants.PropsName { }
        public class FaseDeCultura : global::Constants.PropsName { }
        public class MedicamentoDosadoParaRacao : global::Constants.PropsName { }
        public class MedicamentoPrescritoParaRacao : global::Constants.PropsName { }
        public class PatogenoVeterinario : global::Constants.PropsName { }
        public class PrescricaoDeMedicamentosParaRacao : global::Constants.PropsName { }
    }
}
