/*
 * Builds complete transport bill records, either one bill by id or a set of bills by id. Both
 * public methods pass a filtered query to Monta. Monta runs that query joined with the sender, the
 * addressee and the start and end municipalities. It then loads the plain invoices, electronic
 * invoices and value components of all returned bills in three more queries and attaches them to
 * each bill by its id. Results come ordered by issue date and then by bill number.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the electronic transport bills (CT-e) with their sender, addressee and the
    /// municipalities where the service starts and ends.
    /// </summary>
    public class CTeReader : BasicReader
    {
        /// <summary>
        /// Runs the whole Monta projection, including its child queries, and returns the one match.
        /// It returns null when no bill has that id, and also when the bill's sender or addressee
        /// row is absent, because those are inner joins.
        /// </summary>
        public CTeDTO ConsultaCTe(int idCTe)
        {
            return Monta(Db.GetTable<CTeEntity>().Where(c => c.Id == idCTe)).FirstOrDefault();
        }

        public List<CTeDTO> ListaCTes(IEnumerable<int> ids)
        {
            // A null id set counts as empty, which matches no bill and gives an empty list.
            // Duplicate ids do not duplicate bills, because the ids only filter the bill table.
            var lista = (ids ?? Enumerable.Empty<int>()).ToList();
            return Monta(Db.GetTable<CTeEntity>().Where(c => lista.Contains(c.Id)));
        }

        private List<CTeDTO> Monta(IQueryable<CTeEntity> query)
        {
            // Sender and addressee are inner joins, so a bill without a matching row for either
            // one is left out. The municipalities are left joins through DefaultIfEmpty, so a
            // missing one gives null and the bill stays. ToList runs the query here, so the ids
            // below come only from the bills actually kept.
            var ctes = (from cte in query
                        join remetente in Db.GetTable<ClienteFornecedorEntity>() on cte.IdRemetente equals remetente.Id
                        join destinatario in Db.GetTable<ClienteFornecedorEntity>() on cte.IdDestinatario equals destinatario.Id
                        join inicio in Db.GetTable<MunicipioEntity>() on cte.IdMunicipioInicio equals inicio.Id into inicios
                        from inicio in inicios.DefaultIfEmpty()
                        join fim in Db.GetTable<MunicipioEntity>() on cte.IdMunicipioFim equals fim.Id into fins
                        from fim in fins.DefaultIfEmpty()
                        orderby cte.DataDeEmissao, cte.NumeroDoCTe
                        select new { cte, remetente, destinatario, inicio, fim }).ToList();

            var ids = ctes.Select(c => c.cte.Id).ToList();
            // Each child table is read once for all bills and grouped by bill id. Ordering by Id
            // before ToLookup keeps each bill's entries in Id order, because a lookup keeps the
            // source order inside each group.
            var nfs = Db.GetTable<NFDeCTeEntity>().Where(n => ids.Contains(n.IdCTe)).OrderBy(n => n.Id).ToList().ToLookup(n => n.IdCTe);
            var nfes = Db.GetTable<NFeDeCTeEntity>().Where(n => ids.Contains(n.IdCTe)).OrderBy(n => n.Id).ToList().ToLookup(n => n.IdCTe);
            var componentes = Db.GetTable<ComponenteDeValorDeCTeEntity>().Where(v => ids.Contains(v.IdCTe)).OrderBy(v => v.Id).ToList().ToLookup(v => v.IdCTe);

            // Indexing a lookup with a bill id it lacks returns an empty sequence, so Componentes,
            // NFs and NFes are empty lists, never null, for a bill without entries. The transport
            // units of each invoice are set to new empty lists rather than read. MunicipioInicio
            // and MunicipioFim are null when the left join found nothing.
            return ctes.Select(c => new CTeDTO
            {
                Id = c.cte.Id,
                TimeStamp = c.cte.TimeStamp,
                IdEmpresa = c.cte.IdEmpresa,
                IdInscricaoEstadual = c.cte.IdInscricaoEstadual,
                TipoDeTomador = c.cte.TipoDeTomador,
                SituacaoCTe = c.cte.SituacaoCTe,
                NumeroReciboSefaz = c.cte.NumeroReciboSefaz,
                ChaveDeAcesso = c.cte.ChaveDeAcesso,
                NumeroProtocoloAutorizacao = c.cte.NumeroProtocoloAutorizacao,
                InfoAdicionaisFisco = c.cte.InfoAdicionaisFisco,
                InfoComplementaresContribuinte = c.cte.InfoComplementaresContribuinte,
                ArquivoXml = c.cte.ArquivoXml,
                Identificacao = new CTeDTO.IdentificacaoDTO
                {
                    Ambiente = c.cte.Ambiente,
                    CodigoDoCTe = c.cte.CodigoDoCTe,
                    DataDeEmissao = c.cte.DataDeEmissao,
                    DigitoVerificadorDoCTe = c.cte.DigitoVerificadorDoCTe,
                    IdCfop = c.cte.IdCfop,
                    IdNaturezaOperacao = c.cte.IdNaturezaOperacao,
                    Modal = c.cte.Modal,
                    NumeroDoCTe = c.cte.NumeroDoCTe,
                    SerieDoCTe = c.cte.SerieDoCTe,
                    TipoDeCTe = c.cte.TipoDeCTe,
                    TipoDeServico = c.cte.TipoDeServico
                },
                Icms = new CTeDTO.IcmsDTO
                {
                    Cst = c.cte.CstIcms,
                    ValorBcIcms = c.cte.ValorBcIcms,
                    AliquotaIcms = c.cte.AliquotaIcms,
                    ValorIcms = c.cte.ValorIcms
                },
                Carga = new CTeDTO.CargaDTO
                {
                    ProdutoPredominante = c.cte.ProdutoPredominante,
                    ValorTotal = c.cte.ValorTotalDaCarga
                },
                ValoresDaPrestacaoDeServico = new CTeDTO.ValoresDaPrestacaoDeServicoDTO
                {
                    ValorTotalPrestacaoServico = c.cte.ValorTotalPrestacaoServico,
                    ValorAReceber = c.cte.ValorAReceber,
                    Componentes = componentes[c.cte.Id].Select(v => new CTeDTO.ComponenteDeValorDTO { Id = v.Id, IdCTe = v.IdCTe, Nome = v.Nome, Valor = v.Valor }).ToList()
                },
                Documentos = new CTeDTO.DocumentosDTO
                {
                    NFs = nfs[c.cte.Id].Select(n => new CTeDTO.NFDTO { Id = n.Id, IdCTe = n.IdCTe, NumeroDoRomaneio = n.NumeroDoRomaneio, NumeroDoPedido = n.NumeroDoPedido, ModeloDaNF = n.ModeloDaNF, Serie = n.Serie, Numero = n.Numero, DataDeEmissao = n.DataDeEmissao, ValorBcIcms = n.ValorBcIcms, ValorIcms = n.ValorIcms, ValorBcIcmsSt = n.ValorBcIcmsSt, ValorIcmsSt = n.ValorIcmsSt, ValorTotalDosProdutos = n.ValorTotalDosProdutos, ValorTotalDaNota = n.ValorTotalDaNota, CfopPredominante = n.CfopPredominante, PesoTotalEmKg = n.PesoTotalEmKg, PinSuframa = n.PinSuframa, DataPrevistaDeEntrega = n.DataPrevistaDeEntrega, UnidadesDeTransporte = new List<CTeDTO.UnidadeDeTransporteDeNFDTO>() }).ToList(),
                    NFes = nfes[c.cte.Id].Select(n => new CTeDTO.NFeDTO { Id = n.Id, IdCTe = n.IdCTe, ChaveDeAcesso = n.ChaveDeAcesso, PinSuframa = n.PinSuframa, DataPrevistaDeEntrega = n.DataPrevistaDeEntrega, UnidadesDeTransporte = new List<CTeDTO.UnidadeDeTransporteDeNFeDTO>() }).ToList()
                },
                Remetente = new CTeDTO.RemetenteDTO { Id = c.remetente.Id, Nome = c.remetente.Nome, NomeFantasia = c.remetente.NomeFantasia, Cnpj = c.remetente.Cnpj, Cpf = c.remetente.Cpf },
                Destinatario = new CTeDTO.DestinatarioDTO { Id = c.destinatario.Id, Nome = c.destinatario.Nome, Cnpj = c.destinatario.Cnpj, Cpf = c.destinatario.Cpf },
                MunicipioInicio = c.inicio == null ? null : new CTeDTO.MunicipioDTO { Id = c.inicio.Id, CodigoIbge = c.inicio.CodigoIBGE },
                MunicipioFim = c.fim == null ? null : new CTeDTO.MunicipioDTO { Id = c.fim.Id, CodigoIbge = c.fim.CodigoIBGE }
            }).ToList();
        }
    }
}
