/*
 * QueryOrdens builds one deferred query per fleet order, computing totals, exception count, latest
 * attachment time and supplier rebates. Both ListaOrdens overloads narrow that query, read it, and
 * pass the list to normalizado, which fills the DTO and calls Normaliza. The customer listing
 * reads only customers that have at least one fleet order.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The fleet system's work orders read into this system, with their customer and supplier
    /// names and the number of exceptions (pendencies) found for them.
    /// </summary>
    public class OrdensDeServicosFrotasReader : BasicReader
    {
        /// <summary>
        /// Each get builds a new deferred query, so callers can add filters that run in the
        /// database. The customer is an inner join, so an order whose customer row is missing drops
        /// out. The supplier is a left join.
        /// </summary>
        private IQueryable<OrdensDeServicosFrotasDTO.Ordem> QueryOrdens
        {
            get
            {
                return from ordem in Db.GetTable<OrdemDeServicoFrotasEntity>()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCliente equals cliente.Id
                       join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                       from fornecedor in fornecedores.DefaultIfEmpty()
                       select new OrdensDeServicosFrotasDTO.Ordem
                       {
                           IdOrdemDeServico = ordem.Id,
                           NumeroDaOS = ordem.Numero,
                           Medicao = ordem.Medicao,
                           NumeroDoOrcamento = ordem.NumeroDoOrcamento,
                           DataDaEntrada = ordem.DataDaEntrada,
                           IdCliente = ordem.IdCliente,
                           IdFornecedor = ordem.IdFornecedor,
                           SituacaoOS = ordem.Situacao,
                           PlacaOuIdentificacao = ordem.PlacaOuIdentificacao,
                           ValorBrutoOS = (ordem.ValorBrutoPecas ?? 0m) + (ordem.ValorBrutoServicos ?? 0m),
                           ValorLiquidoOS = (ordem.ValorLiquidoPecas ?? 0m) + (ordem.ValorLiquidoServicos ?? 0m),
                           NumeroDePendencias = Db.GetTable<ExcecaoFrotasEntity>().Where(e => e.NumeroDaOS == ordem.Numero && Db.GetTable<LeituraFrotasEntity>().Any(l => l.Id == e.IdLeitura && l.IdCliente == ordem.IdCliente)).Count(),
                           DataEHoraDaAnexacao = Db.GetTable<ArquivoEntity>().Where(a => a.Origem == "Ordem de Serviço DORNEVO" && a.IdOrigem == ordem.Id).Max(a => (System.DateTime?)a.ArquivadoEm),
                           PercentagemDeRebatePecas = fornecedor == null ? 0m : fornecedor.PercentagemDeRebateMateriais,
                           PercentagemDeRebateServicos = fornecedor == null ? 0m : fornecedor.PercentagemDeRebateServicos,
                           NomeFantasiaDoCliente = cliente.NomeFantasia,
                           NomeDoFornecedor = fornecedor.Nome,
                           NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                           CnpjDoFornecedor = fornecedor.Cnpj
                       };
            }
        }

        /// <summary>
        /// Each filter is added only when its flag is set, so a filter with no flags returns every
        /// order.
        /// </summary>
        public OrdensDeServicosFrotasDTO ListaOrdens(FiltroDeOrdensDeServicosFrotasDTO filtro)
        {
            var ordens = QueryOrdens;
            if (filtro.IsFiltrarNumeroDaOS) ordens = ordens.Where(o => o.NumeroDaOS == filtro.NumeroDaOS);
            if (filtro.IsFiltrarClientes) ordens = ordens.Where(o => filtro.IdsClientes.Contains(o.IdCliente));
            // When suppliers are filtered, orders without a supplier are excluded.
            if (filtro.IsFiltrarFornecedores) ordens = ordens.Where(o => o.IdFornecedor.HasValue && filtro.IdsFornecedores.Contains(o.IdFornecedor.Value));
            if (filtro.IsFiltrarDataDeEntrada && filtro.PeriodoDeEntrada != null)
            {
                var periodo = filtro.PeriodoDeEntrada;
                // The period dates are cut to whole days. The end bound is midnight after the
                // final date and is exclusive.
                if (periodo.ConsiderarDataInicial) ordens = ordens.Where(o => o.DataDaEntrada >= periodo.DataInicial.Date);
                if (periodo.ConsiderarDataFinal) ordens = ordens.Where(o => o.DataDaEntrada < periodo.DataFinal.Date.AddDays(1));
            }
            // The pendency test uses the computed count. If both options are off, no order passes.
            // If both are on, every order passes.
            if (filtro.IsFiltrarPendencias)
                ordens = ordens.Where(o => (filtro.IsConsiderarOrdensComPendencias && o.NumeroDePendencias > 0) || (filtro.IsConsiderarOrdensSemPendencias && o.NumeroDePendencias == 0));

            // Sorting is by OS number and then by measurement, so the measurements of one OS stay
            // together.
            return normalizado(ordens.OrderBy(o => o.NumeroDaOS).ThenBy(o => o.Medicao).ToList());
        }

        public OrdensDeServicosFrotasDTO ListaOrdens(List<int> idsOrdens)
        {
            // Ids that match no order are ignored. Sorting here is by OS number alone.
            return normalizado(QueryOrdens.Where(o => idsOrdens.Contains(o.IdOrdemDeServico)).OrderBy(o => o.NumeroDaOS).ToList());
        }

        /// <summary>
        /// Only customers with at least one fleet order are listed, sorted by trade name.
        /// </summary>
        public List<GenericoVO> ListaClientesRelacionadosAOrdensDeServicosDORNEVO()
        {
            return (from cliente in Db.GetTable<ClienteFornecedorEntity>()
                    where Db.GetTable<OrdemDeServicoFrotasEntity>().Any(o => o.IdCliente == cliente.Id)
                    orderby cliente.NomeFantasia
                    select new GenericoVO { Id = cliente.Id, Nome = cliente.NomeFantasia }).ToList();
        }

        /// <summary>
        /// The list is wrapped in the DTO, and Normaliza runs before the DTO is returned.
        /// </summary>
        private static OrdensDeServicosFrotasDTO normalizado(List<OrdensDeServicosFrotasDTO.Ordem> ordens)
        {
            var dto = new OrdensDeServicosFrotasDTO { Ordens = ordens };
            dto.Normaliza();
            return dto;
        }
    }
}
