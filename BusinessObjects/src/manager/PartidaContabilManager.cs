/*
 * Loads one accounting entry by id, throwing when it is absent, replaces its TipoDeVinculo and
 * IdVinculo (null allowed), and commits through the WorkingUnit data context.
 */
using DataAccess.DAO;
using Domain.entity;

namespace BusinessObjects.manager
{
    public class PartidaContabilManager
    {
        public PartidaContabil AlteraVinculo(int idPartida, string tipoDeVinculo, int? idVinculo)
        {
            var partida = new PartidaContabilDAO().Consulta(idPartida);

            if (partida == null)
                throw new System.Exception($"Partida contábil {idPartida} não encontrada!");

            partida.TipoDeVinculo = tipoDeVinculo;
            partida.IdVinculo = idVinculo;

            DataAccess.Context.WorkingUnit.GetDb().SubmitChanges();

            return partida;
        }
    }
}
