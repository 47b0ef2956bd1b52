/*
 * Loads service sheets (folhas de serviços) with their items and derives each sheet's status and
 * total; it also saves and deletes sheets through DAOs. All three loading paths share the same
 * post-processing: items are wrapped in a BindingList, then atribuiSituacao runs, then
 * calculaValores.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.DAO;
using Domain.entity;
using Infra;

namespace BusinessObjects.manager
{
    public class FolhaDeServicosManager
    {
        public List<DataTransfer.DTO.ResumoDeFolhaDeServicosDTO> ListaResumo()
        {
            var folhas = new FolhaDeServicosDAO().ListaResumo();
            return folhas;
        }

        public List<FolhaDeServicos> Lista(int idEmpresa, int ano, int mes)
        {
            var folhas = new FolhaDeServicosDAO().Lista(idEmpresa, ano, mes);

            // Items for all sheets are fetched in one query and grouped by IdFolhaDeServicos. A
            // sheet without items gets a fresh empty BindingList, so the later steps always see a
            // list.
            var ids = folhas.Select(folha => folha.Id).ToList();
            var itens = new ItemDeFolhaDeServicosDAO().Lista(ids).ToLookup(item => item.IdFolhaDeServicos);

            foreach (var folha in folhas)
            {
                folha.Itens = itens.Contains(folha.Id) ? new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>(itens[folha.Id].ToList()) : new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>();
                atribuiSituacao(folha);
                calculaValores(folha);
            }

            return folhas;
        }

        /// <summary>
        /// Same assembly as the month overload, but driven by the given ids; ids the DAO does not
        /// return are simply absent from the result.
        /// </summary>
        public List<FolhaDeServicos> Lista(List<int> idsFolhas)
        {
            var folhas = new FolhaDeServicosDAO().Lista(idsFolhas);

            var itens = new ItemDeFolhaDeServicosDAO().Lista(idsFolhas).ToLookup(item => item.IdFolhaDeServicos);

            foreach (var folha in folhas)
            {
                folha.Itens = itens.Contains(folha.Id) ? new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>(itens[folha.Id].ToList()) : new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>();
                atribuiSituacao(folha);
                calculaValores(folha);
            }

            return folhas;
        }

        public FolhaDeServicos Consulta(int idFolha)
        {
            var folha = new FolhaDeServicosDAO().Consulta(idFolha);
            var itens = new ItemDeFolhaDeServicosDAO().Lista(idFolha);
            folha.Itens = new System.ComponentModel.BindingList<ItemDeFolhaDeServicos>(itens);
            atribuiSituacao(folha);
            calculaValores(folha);
            return folha;
        }

        public FolhaDeServicos SalvaFolhaDeServicos(FolhaDeServicos folha)
        {
            // Items are saved after the sheet and receive folha.Id as their parent key.
            new FolhaDeServicosDAO().Salva(folha);
            new ItemDeFolhaDeServicosDAO().Salva(folha.Itens, folha.Id);
            return folha;
        }

        public void Exclui(FolhaDeServicos nota)
        {
            DataAccess.DAO.DAO<FolhaDeServicos>.Delete(nota);
        }

        private void calculaValores(FolhaDeServicos folha)
        {
            // Sums Valor over every item, total rows included. Items of 100 and 50 give 150, and
            // an empty list gives 0.
            folha.ValorTotal = folha.Itens.Select(item => item.Valor).Sum();
        }

        /// <summary>
        /// A status already stored on the sheet is kept. Otherwise three non-total items that are
        /// all "Faturado" or "Compensado" give "Faturado", while two of three fall through. A sheet
        /// with no non-total items never becomes "Faturado". Next, any item marked "Faturamento
        /// autorizado", total rows included, sets that status; all remaining cases become
        /// "Aguardando autorização".
        /// </summary>
        private void atribuiSituacao(FolhaDeServicos folha)
        {
            if (folha.Situacao != null)
                return;

            var qtItens = folha.Itens.Where(i => !i.IsTotal).Count();
            // Like qtItens this count leaves out total rows, so a billed or compensated total row
            // is not counted.
            var qtFaturados = folha.Itens.Where(i => !i.IsTotal && (i.Situacao == "Faturado" || i.Situacao == "Compensado")).Count();

            if (qtItens > 0 && qtFaturados == qtItens)
            {
                folha.Situacao = "Faturado";
                return;
            }

            var tiposFaturamentoAutorizado = folha.Itens.Where(i => i.Situacao == "Faturamento autorizado");

            if (tiposFaturamentoAutorizado.Any())
            {
                folha.Situacao = "Faturamento autorizado";
                return;
            }

            folha.Situacao = "Aguardando autorização";

        }
    }
}
