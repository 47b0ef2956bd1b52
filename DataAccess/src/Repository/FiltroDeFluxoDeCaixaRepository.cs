using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Saved filters of the cash-flow screens.
    /// </summary>
    public class FiltroDeFluxoDeCaixaRepository : RepositoryBase
    {
        /// <summary>
        /// Every saved filter with the name of the user who last saved it, by name.
        /// </summary>
        public List<FiltroDeFluxoDeCaixaProxy> ListaFiltrosProxy()
        {
            return (from filtro in Db.GetTable<FiltroDeFluxoDeCaixaEntity>()
                    join usuario in Db.GetTable<UsuarioEntity>() on filtro.IdUsuario equals usuario.Id into usuarios
                    from usuario in usuarios.DefaultIfEmpty()
                    orderby filtro.Nome
                    select new FiltroDeFluxoDeCaixaProxy
                    {
                        Id = filtro.Id,
                        Nome = filtro.Nome,
                        DataAlteracao = filtro.DataAlteracao,
                        NomeDoUsuario = usuario.Nome
                    }).ToList();
        }

        /// <summary>
        /// Saves the choices under the filter's name: a filter of that name is replaced, with its
        /// companies, business units and checking accounts; the user and the time are recorded.
        /// The projected cash flow's filter takes this path too. Submits at once, since the items
        /// need the filter's Id.
        /// </summary>
        public void SalvaFiltro(FiltroFluxoDeCaixaDTO filtro, int idUsuario)
        {
            if (string.IsNullOrWhiteSpace(filtro.Nome)) throw new Exception("Informe o nome do filtro!");

            var filtros = Db.GetTable<FiltroDeFluxoDeCaixaEntity>();
            var itens = Db.GetTable<ItemDeFiltroDeFluxoDeCaixa>();
            var entity = filtros.FirstOrDefault(f => f.Nome == filtro.Nome);
            if (entity == null)
            {
                entity = new FiltroDeFluxoDeCaixaEntity { Nome = filtro.Nome };
                filtros.InsertOnSubmit(entity);
            }
            else
            {
                var id = entity.Id;
                itens.DeleteAllOnSubmit(itens.Where(i => i.IdFiltro == id).ToList());
            }
            entity.IdUsuario = idUsuario;
            entity.DataAlteracao = DateTime.Now;
            entity.ConsiderarOrdensDeCompra = filtro.ConsiderarOrdensDeCompra;
            entity.ConsiderarServicosAFaturar = filtro.ConsiderarServicosAFaturar;
            entity.ConsiderarContasAPagarVencidas = filtro.ConsiderarContasAPagarVencidas;
            entity.ConsiderarContasAReceberVencidas = filtro.ConsiderarContasAReceberVencidas;
            entity.CriterioVencimento = filtro.CriterioVencimento;
            Db.SubmitChanges();

            var novos = (filtro.IdsEmpresas ?? new List<int>()).Distinct().Select(id => new ItemDeFiltroDeFluxoDeCaixa { IdFiltro = entity.Id, Classe = ItemDeFiltroDeFluxoDeCaixa.CLASSE_EMPRESA, IdObjeto = id })
                .Concat((filtro.IdsUnidadesDeNegocio ?? new List<int>()).Distinct().Select(id => new ItemDeFiltroDeFluxoDeCaixa { IdFiltro = entity.Id, Classe = ItemDeFiltroDeFluxoDeCaixa.CLASSE_UNIDADE_DE_NEGOCIO, IdObjeto = id }))
                .Concat((filtro.IdsContasCorrentes ?? new List<int>()).Distinct().Select(id => new ItemDeFiltroDeFluxoDeCaixa { IdFiltro = entity.Id, Classe = ItemDeFiltroDeFluxoDeCaixa.CLASSE_CONTA_CORRENTE, IdObjeto = id }))
                .ToList();
            itens.InsertAllOnSubmit(novos);
            Db.SubmitChanges();
        }
    }
}
