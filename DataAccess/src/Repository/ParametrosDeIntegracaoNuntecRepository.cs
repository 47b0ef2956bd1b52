/*
 * Keeps the Nuntec integration settings in one row, the one with the lowest Id. Reading and saving
 * both pick that row, so they agree even when extra rows exist.
 */
using DataAccess.Entity;
using Domain.Nuntec;
using Domain.interfaces;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The settings of the Nuntec fuel integration, kept in one row. Saving queues the write for
    /// the caller's SubmitChanges.
    /// </summary>
    public class ParametrosDeIntegracaoNuntecRepository : RepositoryBase, IParametrosDeIntegracaoNuntecRepository
    {
        /// <summary>
        /// The stored settings; empty settings (integration off) when none were saved.
        /// </summary>
        public ParametrosDeIntegracaoNuntecBO ConsultaParametros()
        {
            // Ordering by Id keeps the choice of row stable when more than one is stored.
            var entity = Db.GetTable<ParametrosDeIntegracaoNuntecEntity>().OrderBy(p => p.Id).FirstOrDefault();
            if (entity == null) return new ParametrosDeIntegracaoNuntecBO();
            return new ParametrosDeIntegracaoNuntecBO
            {
                IsIntegracaoAtiva = entity.IsIntegracaoAtiva,
                EnderecoDoServidor = entity.EnderecoDoServidor,
                NomeDoUsuario = entity.NomeDoUsuario,
                Senha = entity.Senha,
                IdContaContabilConsumo = entity.IdContaContabilConsumo,
                IdCentroDeCustosConsumo = entity.IdCentroDeCustosConsumo,
                DataEHoraDoUltimoAbastecimento = entity.DataEHoraDoUltimoAbastecimento
            };
        }

        public void SalvaParametros(ParametrosDeIntegracaoNuntecBO parametros)
        {
            var table = Db.GetTable<ParametrosDeIntegracaoNuntecEntity>();
            var entity = table.OrderBy(p => p.Id).FirstOrDefault();
            // The first save creates the row; later saves overwrite it.
            if (entity == null)
            {
                entity = new ParametrosDeIntegracaoNuntecEntity();
                table.InsertOnSubmit(entity);
            }
            // Every field is copied from the BO, including the password and the last supply date
            // and time, so a caller that fills in only some settings overwrites the rest with
            // whatever the BO holds.
            entity.IsIntegracaoAtiva = parametros.IsIntegracaoAtiva;
            entity.EnderecoDoServidor = parametros.EnderecoDoServidor;
            entity.NomeDoUsuario = parametros.NomeDoUsuario;
            entity.Senha = parametros.Senha;
            entity.IdContaContabilConsumo = parametros.IdContaContabilConsumo;
            entity.IdCentroDeCustosConsumo = parametros.IdCentroDeCustosConsumo;
            entity.DataEHoraDoUltimoAbastecimento = parametros.DataEHoraDoUltimoAbastecimento;
        }
    }
}
