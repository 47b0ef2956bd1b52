/*
 * Lists transport bills for a filter of period, companies and series, or only those bills that no
 * manifest carries. Filtra builds the filtered bill query. Lista then runs it joined with the
 * company, sender, addressee, start and end municipalities with their states, and the manifest. It
 * merges plain and electronic invoices, loaded in two more queries, into one list of notes per
 * bill. Both public methods wrap the rows in a CTesDTO and call its Normaliza before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the electronic transport bills (CT-e) issued in a period by the chosen companies and
    /// series, with their company, sender, addressee and manifest (MDF-e).
    /// </summary>
    public class CTesReader : BasicReader
    {
        public CTesDTO ListaCTes(FiltroDeCTesDTO filtro)
        {
            return Normalizado(new CTesDTO { CTes = Lista(Filtra(filtro)) });
        }

        /// <summary> The bills of the filter that no manifest carries yet. </summary>
        public CTesDTO ListaCTesSemMDFe(FiltroDeCTesDTO filtro)
        {
            // The manifest test is added to the filtered query before Lista's joins run, so it
            // checks the bill's own IdMDFe column.
            return Normalizado(new CTesDTO { CTes = Lista(Filtra(filtro).Where(c => c.IdMDFe == null)) });
        }

        private static CTesDTO Normalizado(CTesDTO dto)
        {
            dto.Normaliza();
            return dto;
        }

        /// <summary>
        /// A null filter returns every bill. Each part of the filter narrows the query only when it
        /// is set, and nothing runs until Lista enumerates the query.
        /// </summary>
        private IQueryable<CTeEntity> Filtra(FiltroDeCTesDTO filtro)
        {
            var query = Db.GetTable<CTeEntity>().AsQueryable();
            if (filtro == null)
                return query;
            if (filtro.Periodo != null)
            {
                var inicio = filtro.Periodo.DataInicial.Date;
                // The day after the final date is used as an exclusive bound, so whole days are
                // kept. For example, a period from day 1 at 15:00 to day 3 at 08:00 keeps bills
                // from day 1 at 00:00 up to, but not including, day 4 at 00:00.
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                query = query.Where(c => c.DataDeEmissao >= inicio && c.DataDeEmissao < fim);
            }
            if (!filtro.IsIncluirQualquerEmpresa)
            {
                // When the filter does not allow any company, a null company list counts as empty
                // and then no bill passes.
                var idsEmpresas = (filtro.IdsEmpresas ?? Enumerable.Empty<int>()).ToList();
                query = query.Where(c => idsEmpresas.Contains(c.IdEmpresa));
            }
            if (!string.IsNullOrWhiteSpace(filtro.Series))
            {
                // Commas, semicolons and spaces all separate series, and empty pieces are dropped,
                // so "1, 2;;3" gives "1", "2" and "3". Each piece must equal the bill's series as
                // a whole string. A blank Series skips this filter.
                var series = filtro.Series.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                query = query.Where(c => series.Contains(c.SerieDoCTe));
            }
            return query;
        }

        private List<CTesDTO.CTeDTO> Lista(IQueryable<CTeEntity> query)
        {
            // Company, sender and addressee are inner joins, so a bill that lacks any of them is
            // dropped. Municipalities, states and manifest are left joins, so their fields are
            // null when absent. The state joins key on the left-joined municipality, so a missing
            // municipality also leaves its state null.
            var ctes = (from cte in query
                        join empresa in Db.GetTable<EmpresaEntity>() on cte.IdEmpresa equals empresa.Id
                        join remetente in Db.GetTable<ClienteFornecedorEntity>() on cte.IdRemetente equals remetente.Id
                        join destinatario in Db.GetTable<ClienteFornecedorEntity>() on cte.IdDestinatario equals destinatario.Id
                        join inicio in Db.GetTable<MunicipioEntity>() on cte.IdMunicipioInicio equals inicio.Id into inicios
                        from inicio in inicios.DefaultIfEmpty()
                        join ufInicio in Db.GetTable<UnidadeDaFederacaoEntity>() on inicio.IdEstado equals ufInicio.Id into ufsInicio
                        from ufInicio in ufsInicio.DefaultIfEmpty()
                        join fim in Db.GetTable<MunicipioEntity>() on cte.IdMunicipioFim equals fim.Id into fins
                        from fim in fins.DefaultIfEmpty()
                        join ufFim in Db.GetTable<UnidadeDaFederacaoEntity>() on fim.IdEstado equals ufFim.Id into ufsFim
                        from ufFim in ufsFim.DefaultIfEmpty()
                        join mdfe in Db.GetTable<MDFeEntity>() on cte.IdMDFe equals mdfe.Id into mdfes
                        from mdfe in mdfes.DefaultIfEmpty()
                        orderby cte.DataDeEmissao, cte.NumeroDoCTe
                        select new
                        {
                            // IdMDFe is cast to int? so that a bill without a joined manifest gets
                            // null. The value comes from the manifest row, not from the bill's own
                            // column, so a bill whose manifest row is absent shows no manifest.
                            cte,
                            NomeDaEmpresa = empresa.Nome,
                            remetente = new CTesDTO.ClienteDTO { Id = remetente.Id, Nome = remetente.Nome, Cnpj = remetente.Cnpj, Cpf = remetente.Cpf },
                            destinatario = new CTesDTO.ClienteDTO { Id = destinatario.Id, Nome = destinatario.Nome, Cnpj = destinatario.Cnpj, Cpf = destinatario.Cpf },
                            NomeDoMunicipioInicio = inicio.Nome,
                            SiglaDaUFInicio = ufInicio.Sigla,
                            NomeDoMunicipioFim = fim.Nome,
                            SiglaDaUFFim = ufFim.Sigla,
                            IdMDFe = (int?)mdfe.Id,
                            SerieDoMDFe = mdfe.SerieDoManifesto,
                            NumeroDoMDFe = mdfe.NumeroDoManifesto
                        }).ToList();

            var ids = ctes.Select(c => c.cte.Id).ToList();
            var nfs = Db.GetTable<NFDeCTeEntity>().Where(n => ids.Contains(n.IdCTe)).OrderBy(n => n.Id)
                .Select(n => new { n.IdCTe, n.Numero, n.Serie, n.PesoTotalEmKg }).ToList();
            // Electronic invoices become notes only when their key has exactly 44 characters.
            // Within each bill, plain invoices come before electronic ones. Plain invoices carry
            // their weight in kg as the quantity, and electronic ones carry 0. A key whose
            // characters 22 to 24 are 001 and 25 to 33 are 000012345 gives series 1 and number
            // 12345.
            var nfes = Db.GetTable<NFeDeCTeEntity>().Where(n => ids.Contains(n.IdCTe)).OrderBy(n => n.Id)
                .Select(n => new { n.IdCTe, n.ChaveDeAcesso }).ToList();
            // The series and number of an electronic invoice are read from their positions in its
            // 44-digit access key.
            var notas = nfs.Select(n => new { n.IdCTe, n.Numero, n.Serie, Quantidade = n.PesoTotalEmKg })
                .Concat(nfes.Where(n => n.ChaveDeAcesso != null && n.ChaveDeAcesso.Length == 44)
                    .Select(n => new { n.IdCTe, Numero = n.ChaveDeAcesso.Substring(25, 9).TrimStart('0'), Serie = n.ChaveDeAcesso.Substring(22, 3).TrimStart('0'), Quantidade = 0m }))
                .ToLookup(n => n.IdCTe);

            // A bill with no notes gets an empty NotasFiscais list. Every note of a bill repeats
            // the bill's predominant product as its description and the bill's addressee as its
            // client.
            return ctes.Select(c => new CTesDTO.CTeDTO
            {
                IdCTe = c.cte.Id,
                IdEmpresa = c.cte.IdEmpresa,
                DataDeEmissao = c.cte.DataDeEmissao,
                SerieDoCTe = c.cte.SerieDoCTe,
                NumeroDoCTe = c.cte.NumeroDoCTe,
                SituacaoCTe = c.cte.SituacaoCTe,
                IdRemetente = c.cte.IdRemetente,
                IdDestinatario = c.cte.IdDestinatario,
                NomeDoMunicipioInicio = c.NomeDoMunicipioInicio,
                NomeDoMunicipioFim = c.NomeDoMunicipioFim,
                SiglaDaUFInicio = c.SiglaDaUFInicio,
                SiglaDaUFFim = c.SiglaDaUFFim,
                ValorTotalPrestacaoServico = c.cte.ValorTotalPrestacaoServico,
                ProdutoPredominante = c.cte.ProdutoPredominante,
                IdMDFe = c.IdMDFe,
                MDFe = c.IdMDFe.HasValue ? new CTesDTO.MDFeDTO { Id = c.IdMDFe.Value, Serie = c.SerieDoMDFe, Numero = c.NumeroDoMDFe } : null,
                NotasFiscais = notas[c.cte.Id].Select(n => new CTesDTO.NotaFiscalDTO
                {
                    IdCTe = c.cte.Id,
                    Numero = n.Numero,
                    Serie = n.Serie,
                    DescricaoDoProdutoPredominante = c.cte.ProdutoPredominante,
                    Quantidade = n.Quantidade,
                    IdCliente = c.cte.IdDestinatario
                }).ToList(),
                Empresa = new CTesDTO.EmpresaDTO { Id = c.cte.IdEmpresa, Nome = c.NomeDaEmpresa },
                Remetente = c.remetente,
                Destinatario = c.destinatario
            }).ToList();
        }
    }
}
