/*
 * Base for services, holding the IRepositorio they use in a field that subclasses and callers can
 * set.
 */
using Domain.interfaces;
namespace Domain.service {

    public abstract class BasicService {

        protected IRepositorio repositorio;

        #region Properties
        public IRepositorio Repositorio {
            get { return repositorio; }
            set { repositorio = value; }
        }
        #endregion
    }
}
