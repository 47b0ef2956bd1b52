/*
 * Reads and saves a default invoice together with its discounts, and deletes invoices.
 */
using DataAccess.DAO;
using Domain.entity;
using System.ComponentModel;

namespace BusinessObjects.manager
{
    public class FaturaPadraoManager
    {
        public FaturaPadrao Consulta(int idFaturaPadrao) 
        {
            var fatura = new FaturaPadraoDAO().Consulta(idFaturaPadrao);
            var descontos = new DescontoEmFaturaPadraoDAO().Lista(idFaturaPadrao);
            // The discounts are wrapped in a BindingList so that bound controls see additions and
            // removals.
            fatura.Descontos = new BindingList<DescontoEmFaturaPadrao>(descontos);
            return fatura;
        }

        public FaturaPadrao Salva(FaturaPadrao fatura)
        {
            // The invoice is saved first, so its discounts are saved under the Id found on the
            // returned invoice.
            fatura = new FaturaPadraoDAO().Salva(fatura);
            new DescontoEmFaturaPadraoDAO().Salva(fatura.Descontos, fatura.Id);
            return fatura;
        }

        public void Exclui(FaturaPadrao grupo)
        {
            DAO<FaturaPadrao>.Delete(grupo);
        }
    }
}
