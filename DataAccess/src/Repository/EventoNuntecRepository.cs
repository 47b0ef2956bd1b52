using DataAccess.Entity;
using Domain.interfaces;
using Domain.Nuntec;

namespace DataAccess.Repository
{
    /// <summary>
    /// The log of events received from the Nuntec integration; events are only ever added.
    /// </summary>
    public class EventoNuntecRepository : RepositoryBase, IEventoNuntecRepository
    {
        public void SalvaEvento(EventoNuntecBO eventoNuntec)
        {
            var entity = new EventoNuntecEntity
            {
                DataEHora = eventoNuntec.DataEHora,
                Origem = eventoNuntec.Origem,
                Dados = eventoNuntec.Dados,
                Excecoes = eventoNuntec.Excecoes
            };
            entity.PropertyChanged += eventoNuntec.EntityChanged;
            Db.GetTable<EventoNuntecEntity>().InsertOnSubmit(entity);
        }
    }
}
