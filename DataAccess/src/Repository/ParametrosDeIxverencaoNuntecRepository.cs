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
    public class ParametrosDeIxverencaoNuntecRepository : RepositoryBase, IParametrosDeIxverencaoNuntecRepository
    {
        /// <summary>
        /// The stored settings; empty settings (integration off) when none were saved.
        /// </summary>
        public ParametrosDeIxverencaoNuntecBO ConsultaParametros()
        {
            var entity = Db.GetTable<ParametrosDeIxverencaoNuntecEntity>().OrderBy(p => p.Id).FirstOrDefault();
            if (entity == null) return new ParametrosDeIxverencaoNuntecBO();
            return new ParametrosDeIxverencaoNuntecBO
            {
                IsIxverencaoAtiva = entity.IsIxverencaoAtiva,
                EnderecoDoServidor = entity.EnderecoDoServidor,
                NomeDoUsuario = entity.NomeDoUsuario,
                Senha = entity.Senha,
                IdContaContabilConsumo = entity.IdContaContabilConsumo,
                IdCentroDeCustosConsumo = entity.IdCentroDeCustosConsumo,
                DataEHoraDoUltimoAbastecimento = entity.DataEHoraDoUltimoAbastecimento
            };
        }

        public void SalvaParametros(ParametrosDeIxverencaoNuntecBO parametros)
        {
            var table = Db.GetTable<ParametrosDeIxverencaoNuntecEntity>();
            var entity = table.OrderBy(p => p.Id).FirstOrDefault();
            if (entity == null)
            {
                entity = new ParametrosDeIxverencaoNuntecEntity();
                table.InsertOnSubmit(entity);
            }
            entity.IsIxverencaoAtiva = parametros.IsIxverencaoAtiva;
            entity.EnderecoDoServidor = parametros.EnderecoDoServidor;
            entity.NomeDoUsuario = parametros.NomeDoUsuario;
            entity.Senha = parametros.Senha;
            entity.IdContaContabilConsumo = parametros.IdContaContabilConsumo;
            entity.IdCentroDeCustosConsumo = parametros.IdCentroDeCustosConsumo;
            entity.DataEHoraDoUltimoAbastecimento = parametros.DataEHoraDoUltimoAbastecimento;
        }
    }
}
