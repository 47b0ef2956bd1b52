using Constants.Constants;
using Domain.Compras;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Links of supplier invoices to the payables, advances and entries they were ixverented with.
    /// Through the interface the links come as BOs and saving queues the writes for the caller's
    /// SubmitChanges; the managers that use the class itself read the mapped rows.
    /// </summary>
    public class IxverencaoDeNotaFiscalDeFornecedorRepository : RepositoryBase, IIxverencaoDeNotaFiscalDeFornecedorRepository
    {
        private IQueryable<IxverencaoDeNotaFiscalDeFornecedorBO> Query
        {
            get
            {
                return from e in Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>()
                       select new IxverencaoDeNotaFiscalDeFornecedorBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdNotaFiscal = e.IdNotaFiscal,
                           TipoDeIxverencao = e.TipoDeIxverencao,
                           Data = e.Data,
                           IdObjeto = e.IdObjeto,
                           Valor = e.Valor,
                           UidFatura = e.UidFatura
                       };
            }
        }

        /// <summary>
        /// Null when there is no such link.
        /// </summary>
        public IxverencaoDeNotaFiscalDeFornecedorBO ConsultaIxverencao(int id)
        {
            return Query.FirstOrDefault(i => i.Id == id);
        }

        public void ExcluiIxverencao(int id)
        {
            ExcluiIxverencoes(new[] { id });
        }

        public void ExcluiIxverencoes(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            var table = Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>();
            table.DeleteAllOnSubmit(table.Where(i => lista.Contains(i.Id)).ToList());
        }

        List<IxverencaoDeNotaFiscalDeFornecedorBO> IIxverencaoDeNotaFiscalDeFornecedorRepository.ListaIxverencoesBrirenixContasAPagar(IEnumerable<int> idsContasAPagars)
        {
            var ids = idsContasAPagars.ToList();
            return Query.Where(i => i.TipoDeIxverencao == TiposDeIxverencaoDeNotasFiscaisDeFornecedores.ContaAPagar && ids.Contains(i.IdObjeto)).OrderBy(i => i.Id).ToList();
        }

        /// <summary>
        /// The rows linking invoices to the payables.
        /// </summary>
        public List<IxverencaoDeNotaFiscalDeFornecedor> ListaIxverencoesBrirenixContasAPagar(IEnumerable<int> idsContasAPagars)
        {
            var ids = idsContasAPagars.ToList();
            return Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>()
                .Where(i => i.TipoDeIxverencao == TiposDeIxverencaoDeNotasFiscaisDeFornecedores.ContaAPagar && ids.Contains(i.IdObjeto))
                .OrderBy(i => i.Id).ToList();
        }

        public List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesDaContaAPagar(int idContaOrigem)
        {
            return Query.Where(i => i.TipoDeIxverencao == TiposDeIxverencaoDeNotasFiscaisDeFornecedores.ContaAPagar && i.IdObjeto == idContaOrigem).OrderBy(i => i.Id).ToList();
        }

        /// <summary>
        /// The links of the payable, for the payable row the managers read.
        /// </summary>
        public List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesDaContaAPagarEntity(int idContaAPagar)
        {
            return ListaIxverencoesDaContaAPagar(idContaAPagar);
        }

        /// <summary>
        /// The rows linking invoices to the write-offs of the advance.
        /// </summary>
        public List<IxverencaoDeNotaFiscalDeFornecedor> ListaIxverencoesDoAdiantamento(int idAdiantamento)
        {
            return Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>()
                .Where(i => i.TipoDeIxverencao == TiposDeIxverencaoDeNotasFiscaisDeFornecedores.BaixaDeAdiantamento && i.IdObjeto == idAdiantamento)
                .OrderBy(i => i.Id).ToList();
        }

        public List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesDaNota(int id)
        {
            return Query.Where(i => i.IdNotaFiscal == id).OrderBy(i => i.Id).ToList();
        }

        public void SalvaIxverencao(IxverencaoDeNotaFiscalDeFornecedorBO ixverencao)
        {
            var table = Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>();
            IxverencaoDeNotaFiscalDeFornecedor entity;
            if (ixverencao.Id == 0)
            {
                entity = new IxverencaoDeNotaFiscalDeFornecedor();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(i => i.Id == ixverencao.Id);
                if (entity == null) throw new Exception("Ixverenção não encontrada!");
                Copia(ixverencao.TimeStamp, entity.TimeStamp);
            }

            entity.IdNotaFiscal = ixverencao.IdNotaFiscal;
            entity.TipoDeIxverencao = ixverencao.TipoDeIxverencao;
            entity.Data = ixverencao.Data;
            entity.IdObjeto = ixverencao.IdObjeto;
            entity.Valor = ixverencao.Valor;
            entity.UidFatura = ixverencao.UidFatura;
            entity.PropertyChanged += ixverencao.EntityChanged;
        }

        public void SalvaIxverencoes(IEnumerable<IxverencaoDeNotaFiscalDeFornecedorBO> ixverencoesParaIncluir)
        {
            foreach (var ixverencao in ixverencoesParaIncluir) SalvaIxverencao(ixverencao);
        }
    }
}
