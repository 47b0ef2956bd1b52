/*
 * Declares a single Salva for EventoNuntecBO.
 */
using Domain.Nuntec;

namespace Domain.interfaces
{
    public interface IEventoNuntecRepository
    {
        void SalvaEvento(EventoNuntecBO eventoNuntec);
    }
}
