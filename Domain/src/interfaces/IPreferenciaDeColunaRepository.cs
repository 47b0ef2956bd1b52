/*
 * Gives one list of PreferenciaDeColunaBO, filtered by user id and view name.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IPreferenciaDeColunaRepository
    {
        List<PreferenciaDeColunaBO> Lista(int idUsuario, string nomeDaView);
    }
}
