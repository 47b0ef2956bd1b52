/*
 * Returns cost centers from the base reader's query, either all of them or narrowed by active
 * flag, origin, stock item, name, id or a combination of filter flags; each list method runs its
 * query at once with ToList.
 */
namespace DataAccess.Reader
{
    using DataTransfer.DTO;
    using System.Collections.Generic;
    using System.Linq;

    public class CentrosDeCustosReader : BasicReader
    {
        readonly Context.Repositorio repositorio = new Context.Repositorio();

        public List<CentroDeCustoDTO> ListaCentrosDeCustos()
        {
            return QueryCentrosDeCustos.ToList();
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustos(FiltroSelecaoDeCentrosDeCustosDTO filtro)
        {
            // Each flag pair works independently: with IsIncluirAtivos true and IsIncluirInativos
            // false only active centers pass, and with both false none pass. A Tipo other than the
            // two named texts passes whatever the productive flags say.
            var query = QueryCentrosDeCustos.Where(centroDeCusto =>
                   (filtro.IsIncluirAtivos || !centroDeCusto.Ativo)
                && (filtro.IsIncluirInativos || centroDeCusto.Ativo)
                && (filtro.IsIncluirProdutivos || centroDeCusto.Tipo != "Produtivo")
                && (filtro.IsIncluirNaoProdutivos || centroDeCusto.Tipo != "Não Produtivo")
                );

            return query.ToList();
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosAtivos()
        {
            var query = QueryCentrosDeCustos.Where(c => c.Ativo);
            return query.ToList();
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosDaOrigem(string origem)
        {
            var query = QueryCentrosDeCustos.Where(c => c.Origem == origem);
            return query.ToList();
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosDoProduto(int idItemDeEstoque)
        {
            var query = QueryCentrosDeCustos.Where(c => c.IdItemDeEstoque == idItemDeEstoque);
            return query.ToList();
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosDeNome(string nome)
        {
            // The match ignores letter case and surrounding spaces on both sides, so " abc"
            // matches "ABC".
            var query = QueryCentrosDeCustos.Where(c => c.Nome.Trim().ToUpper() == nome.Trim().ToUpper());
            return query.ToList();
        }

        public CentroDeCustoDTO ConsultaCentroDeCustos(int idCentroDeCustos)
        {
            // Gives null when no center has that id.
            return QueryCentrosDeCustos.FirstOrDefault(c => c.Id == idCentroDeCustos);
        }
    }
}
