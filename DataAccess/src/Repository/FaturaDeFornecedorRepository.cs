using Constants.Constants;
using DataAccess.Entity;
using Domain.Compras;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Supplier bills. A bill is tied to payables through the invoice links (integrations) that
    /// carry its Uid. Saving queues the write for the caller's SubmitChanges.
    /// </summary>
    public class FaturaDeFornecedorRepository : RepositoryBase, IFaturaDeFornecedorRepository
    {
        /// <summary>
        /// The bill of an invoice linked to the payable, or null when none is.
        /// </summary>
        public FaturaDeFornecedorBO ConsultaFaturaDaContaAPagar(int idContaAPagar)
        {
            var contaAPagar = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar;
            var uids = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                .Where(i => i.TipoDeIntegracao == contaAPagar && i.IdObjeto == idContaAPagar && i.UidFatura != null)
                .Select(i => i.UidFatura.Value);
            return Db.GetTable<FaturaDeFornecedorEntity>()
                .Where(f => uids.Contains(f.Uid))
                .OrderBy(f => f.Id)
                .Select(f => new FaturaDeFornecedorBO
                {
                    Id = f.Id,
                    TimeStamp = f.TimeStamp,
                    Uid = f.Uid,
                    IdFornecedor = f.IdFornecedor,
                    DataDeEntrada = f.DataDeEntrada,
                    Valor = f.Valor
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// The sum of the links made under the bill; 0 when there is none.
        /// </summary>
        public decimal ConsultaValorTotalDasIntegracoesDaFatura(Guid uid)
        {
            return Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>().Where(i => i.UidFatura == uid).Sum(i => (decimal?)i.Valor) ?? 0;
        }

        public void Salva(FaturaDeFornecedorBO fatura)
        {
            var table = Db.GetTable<FaturaDeFornecedorEntity>();
            FaturaDeFornecedorEntity entity;
            if (fatura.Id == 0)
            {
                entity = new FaturaDeFornecedorEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(f => f.Id == fatura.Id);
                if (entity == null) throw new Exception("Fatura do fornecedor não encontrada!");
            }
            entity.Uid = fatura.Uid;
            entity.IdFornecedor = fatura.IdFornecedor;
            entity.DataDeEntrada = fatura.DataDeEntrada;
            entity.Valor = fatura.Valor;
            Copia(fatura.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += fatura.EntityChanged;
        }
    }
}
