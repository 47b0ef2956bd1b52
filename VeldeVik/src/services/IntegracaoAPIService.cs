/*
 * Serves read-only integration endpoints that return data either as JSON text inside an
 * ApiResponseDTO or as a semicolon-separated CSV stream. ListaOrigensDeIntegracao authenticates
 * with a session id through SessionController, while the other methods turn a token into a user id
 * with ValidadorDeTokenDeAutenticacao and open the work unit with InitWithoutSession. Each method
 * opens WorkingUnit, calls one reader, serialises or formats the result, and calls FinalizeWork in
 * a finally block on both success and failure. Exceptions raised inside the try blocks never reach
 * the caller: JSON methods answer IsSucesso false with the message, and CSV methods send the bare
 * message as the stream body.
 */
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using VeldeVik.localServices;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;


namespace VeldeVik.services
{
    public class IntegracaoAPIService : IIntegracaoAPIService
    {
        public ApiResponseDTO ListaOrigensDeIntegracao(string sessionId) 
        {
            // Session validation runs before the try, so a rejected session id throws straight to
            // the caller instead of becoming an IsSucesso false response, and FinalizeWork is not
            // called for that request.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Dados holds JSON text produced here by JsonConvert, so the client receives a
                // JSON document nested inside a string field and must parse it a second time.
                List<OrigemDeIntegracaoDTO> dados = new OrigemDeIntegracaoReader().ListaOrigens();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dados)
                };
            }
            catch (Exception ex) 
            {
                // Only ex.Message is kept; the exception type and stack trace are dropped from the
                // response.
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaPerfisDeUsuarios(string token)
        {
            try
            {
                // Token validation is inside the try, so an invalid or expired token comes back as
                // IsSucesso false with the validator's message. FinalizeWork in the finally still
                // runs even though InitWithoutSession was never reached.
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                // The user id returned by ValidaToken, not a session, scopes the work unit the
                // reader uses.
                WorkingUnit.InitWithoutSession(usuarioId);

                var dados = new PerfilReader().ListaPerfis();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dados)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaDespesas(string token)
        {
            try
            {
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                WorkingUnit.InitWithoutSession(usuarioId);

                // Same token, work-unit and response flow as ListaPerfisDeUsuarios; only the
                // reader changes.
                var dados = new BIDespesaReader().ListaDespesas();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dados)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaBalancosDeLavourasJson(string token)
        {
            try
            {
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                WorkingUnit.InitWithoutSession(usuarioId);

                // JSON counterpart of ListaBalancosDeLavouras: the same reader result is
                // serialised whole, with every DTO property and no column selection or formatting.
                var balancos = new BalancoDeLavouraReader().ListaBalancos();

                return new ApiResponseDTO 
                { 
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(balancos)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO 
                { 
                    IsSucesso = false, 
                    Mensagem = ex.Message 
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Stream ListaBalancosDeLavouras(string token)
        {
            try 
            {
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                WorkingUnit.InitWithoutSession(usuarioId);

                // The content type is set only after the token and the work unit succeed. If
                // ValidaToken throws first, the error text goes out with the default content type;
                // a failure after this line sends the error text labelled text/csv.
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/csv";

                var balancos = new BalancoDeLavouraReader().ListaBalancos();

                StringBuilder dadosDoCSV = new StringBuilder();

                // Header order must match the order of values in linha below; a new column has to
                // be added to both lists at the same position. Some headers are shorter than their
                // source, for example Ano is fed by AnoAgricola and Area by AreaDaLavoura.
                var cabecalho = new List<string>
                {
                    "Ano",
                    "Safra",
                    "Area",
                    "DataDePlantioInicial",
                    "DataDePlantioFinal",
                    "Talhao",
                    "Fazenda",
                    "Cultura",
                    "Variedade",
                    "Producao",
                    "Produtividade",
                    "ReceitaBruta",
                    "DeducoesDasReceitas",
                    "ReceitaLiquida",
                    "CustosVariaveis",
                    "CustosFixos",
                    "CustoTotal",
                    "MargemDeContribuicao",
                    "MargemLiquida"
                };

                // The same ";" separator is used for the header and for every data row, so all
                // lines split into the same number of fields.
                dadosDoCSV.AppendLine(cabecalho.ToSeparatedString(";"));

                foreach (var balanco in balancos)
                {
                    // Numeric properties use parameterless ToString, which follows the current
                    // thread culture, so the decimal separator depends on the server setting
                    // (1234.5 prints as 1234,5 under pt-BR). Missing plant dates become empty
                    // strings, so the row still has nineteen fields.
                    var linha = new List<string>
                    {
                        balanco.AnoAgricola,
                        balanco.Safra,
                        balanco.AreaDaLavoura.ToString(),
                        balanco.DataDePlantioInicial?.ToString("dd/MM/yyyy") ?? String.Empty,
                        balanco.DataDePlantioFinal?.ToString("dd/MM/yyyy") ?? String.Empty,
                        balanco.CodigoDoTalhao,
                        balanco.NomeDaFazenda,
                        balanco.NomeDaCultura,
                        balanco.NomeDaVariedade,
                        balanco.ProducaoDaLavoura.ToString(),
                        balanco.Produtividade.ToString(),
                        balanco.ReceitaBruta.ToString(),
                        balanco.DeducoesDasReceitas.ToString(),
                        balanco.ReceitaLiquida.ToString(),
                        balanco.CustosVariaveis.ToString(),
                        balanco.CustosFixos.ToString(),
                        balanco.CustoTotal.ToString(),
                        balanco.MargemDeContribuicao.ToString(),
                        balanco.MargemLiquida.ToString()
                    };

                    dadosDoCSV.AppendLine(linha.ToSeparatedString(";"));
                }

                var resultado = dadosDoCSV.ToString().ChangeEncodingTo(Encoding.UTF8);

                return resultado.ToMemoryStream();
            }
            catch (Exception ex) 
            {
                // On failure the caller receives only the message text, with no header line, in
                // place of the CSV body.
                return ex.Message.ToMemoryStream();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Stream ListaParcelasDeFinanciamentos(string token)
        {
            try
            {
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                WorkingUnit.InitWithoutSession(usuarioId);

                WebOperationContext.Current.OutgoingResponse.ContentType = "text/csv";

                // The filter selects everything: both include-any flags are true with empty id
                // lists, the name labels read (QUALQUER), and the due-date period spans
                // SqlDateTime.MinValue to MaxValue, 1753-01-01 to 9999-12-31, the whole range SQL
                // Server datetime can hold. Only the Parcelas of the generated report are used.
                FiltroDoRelatorioDeFinanciamentosDTO filtro = new FiltroDoRelatorioDeFinanciamentosDTO 
                {
                    IdsEmpresas = new List<int>(),
                    IdsFornecedores = new List<int>(),
                    IsIncluirQualquerEmpresa = true,
                    IsIncluirQualquerFornecedor = true,
                    NomesDasEmpresas = "(QUALQUER)",
                    NomesDosFornecedores = "(QUALQUER)",
                    PeriodoDeVencimento = new BasicPeriodoDTO((DateTime)SqlDateTime.MinValue, (DateTime)SqlDateTime.MaxValue),
                };

                var parcelas = new RelatorioDeFinanciamentosReader().GeraRelatorio(filtro).Parcelas;

                StringBuilder dadosDoCSV = new StringBuilder();

                // Header order must stay aligned with linha below, one entry per position. Dates
                // are written as dd/MM/yyyy.
                var cabecalho = new List<string>
                {
                    "CnpjDoFornecedor",
                    "CpfDoFornecedor",
                    "DataDaContratacao",
                    "DataPagamento",
                    "DataVencimento",
                    "Garantia",
                    "IdAnoAgricola",
                    "IdContaAPagar",
                    "IdContaCredito",
                    "IdContrato",
                    "IdEmpresa",
                    "IdFornecedor",
                    "IdImovelRural",
                    "IdMoeda",
                    "IdSituacaoDoCambio",
                    "IdUnidadeDeNegocio",
                    "MatriculaDoImovel",
                    "NomeDaCategoria",
                    "NomeDaEmpresa",
                    "NomeDaMoeda",
                    "NomeDaUnidadeDeNegocio",
                    "NomeDoAnoAgricola",
                    "NomeDoFornecedor",
                    "NomeDoImovel",
                    "NumeroDoContrato",
                    "NumeroParcela",
                    "Objeto",
                    "TaxaAnualDeJuros",
                    "TaxaDeCambioInicial",
                    "TipoDeRecurso",
                    "ValorDosJuros",
                    "ValorOutrosAcrescimosEDescontos",
                    "ValorPago",
                    "ValorPrincipal",
                    "ValorTomado",
                    "ValorTotalDaContaAPagar",
                    "ValorTotalDoInvestimento",
                    "ValorPrincipalEmMoedaEstrangeira",
                    "ValorDosJurosEmMoedaEstrangeira"
                };

                dadosDoCSV.AppendLine(cabecalho.ToSeparatedString(";"));

                foreach (var parcela in parcelas)
                {
                    var linha = new List<string>
                    {
                        parcela.CnpjDoFornecedor,
                        parcela.CpfDoFornecedor,
                        parcela.DataDaContratacao.ToString("dd/MM/yyyy"),
                        parcela.DataPagamento?.ToString("dd/MM/yyyy"),
                        parcela.DataVencimento.ToString("dd/MM/yyyy"),
                        parcela.Garantia,
                        parcela.IdAnoAgricola.ToString(),
                        parcela.IdContaAPagar.ToString(),
                        parcela.IdContaCredito.ToString(),
                        parcela.IdContrato.ToString(),
                        parcela.IdEmpresa.ToString(),
                        parcela.IdFornecedor.ToString(),
                        parcela.IdImovelRural.ToString(),
                        parcela.IdMoeda.ToString(),
                        parcela.IdSituacaoDoCambio.ToString(),
                        parcela.IdUnidadeDeNegocio.ToString(),
                        parcela.MatriculaDoImovel,
                        parcela.NomeDaCategoria,
                        parcela.NomeDaEmpresa,
                        parcela.NomeDaMoeda,
                        parcela.NomeDaUnidadeDeNegocio,
                        parcela.NomeDoAnoAgricola,
                        parcela.NomeDoFornecedor,
                        parcela.NomeDoImovel,
                        parcela.NumeroDoContrato,
                        parcela.NumeroParcela,
                        parcela.Objeto,
                        parcela.TaxaEfetivaDeJuros.ToString(),
                        parcela.TaxaDeCambioInicial.ToString(),
                        parcela.TipoDeRecurso,
                        parcela.ValorDosJuros.ToString(),
                        parcela.ValorOutrosAcrescimosEDescontos.ToString(),
                        parcela.ValorPago.ToString(),
                        parcela.ValorPrincipal.ToString(),
                        parcela.ValorTomado.ToString(),
                        parcela.ValorTotalDaContaAPagar.ToString(),
                        parcela.ValorTotalDoInvestimento.ToString(),
                        parcela.ValorPrincipalEmMoedaEstrangeira.ToString(),
                        parcela.ValorDosJurosEmMoedaEstrangeira.ToString()
                    };

                    dadosDoCSV.AppendLine(linha.ToSeparatedString(";"));
                }

                var resultado = dadosDoCSV.ToString().ChangeEncodingTo(Encoding.UTF8);

                return resultado.ToMemoryStream();
            }
            catch (Exception ex)
            {
                return ex.Message.ToMemoryStream();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Stream ListaOrcadoRealizado(string token, string numeroOrcamento, string versaoOrcamento)
        {
            try
            {
                var validadorToken = new ValidadorDeTokenDeAutenticacao();

                string usuarioId = validadorToken.ValidaToken(token);

                WorkingUnit.InitWithoutSession(usuarioId);

                WebOperationContext.Current.OutgoingResponse.ContentType = "text/csv";

                // Both budget number and version arrive as text from the route and are converted
                // with ToInt before the lookup.
                var orcamento = new OrcamentoReader().ConsultaOrcamentoPorNumeroEVersao(numeroOrcamento.ToInt(), versaoOrcamento.ToInt());

                // A budget that is not found raises an exception, which the catch below turns into
                // the response body.
                if (orcamento == null)
                    throw new Exception("Orçamento não encontrado.");

                // ConsultaOrcadoRealizado takes a list of budget ids, so the single budget is
                // wrapped in a one-element list.
                var idsDosOrcamentos = new List<int> { orcamento.Id };

                var orcadoRealizado = new OrcadoRealizadoReader().ConsultaOrcadoRealizado(idsDosOrcamentos, "Competência");

                // Calcula runs before any row is read, so the Orcado, Realizado, Diferenca and
                // Percentagem values written below are those present after the calculation.
                orcadoRealizado.Calcula();
                
                StringBuilder dadosDoCSV = new StringBuilder();

                var cabecalho = new List<string>
                {
                    "Conta"
                };

                // Walks up to 12 consecutive months starting at DataInicial's month, keeping
                // months that do not start after DataFinal. A budget that runs from 01/07/2023 to
                // 30/06/2024 therefore gets columns for 07/2023 to 06/2024.
                for (int i = 1; i <= 12; i++)
                {
                    var competencia = new DateTime(orcamento.DataInicial.Year, orcamento.DataInicial.Month, 1).AddMonths(i - 1);

                    if (competencia > orcamento.DataFinal)
                        continue;

                    // Each kept month adds four columns labelled from MM/yyyy, for example 07/2023
                    // Orcado, 07/2023 Realizado, 07/2023 Diferença and 07/2023 %.
                    var mesCompetencia = competencia.ToString("MM/yyyy");
                    cabecalho.Add(mesCompetencia + " Orcado");
                    cabecalho.Add(mesCompetencia + " Realizado");
                    cabecalho.Add(mesCompetencia + " Diferença");
                    cabecalho.Add(mesCompetencia + " %");
                }

                dadosDoCSV.AppendLine(cabecalho.ToSeparatedString(";"));

                foreach (var verba in orcadoRealizado.Verbas)
                {
                    // Entries with IdConta zero or negative are present in Verbas but are left out
                    // of the CSV.
                    if (verba.IdConta <= 0)
                        continue;

                    var linha = new List<string>
                    {
                        verba.DescricaoDaConta
                    };

                    // This loop repeats the header loop with the same start and the same skip
                    // condition, so every row has exactly one Conta cell plus four cells per
                    // header month.
                    for (int i = 1; i <= 12; i++)
                    {
                        var competencia = new DateTime(orcamento.DataInicial.Year, orcamento.DataInicial.Month, 1).AddMonths(i - 1);

                        if (competencia > orcamento.DataFinal)
                            continue;

                        // The property suffix is the month offset i, not the calendar month. For a
                        // budget starting 07/2023, i = 1 reads ValorOrcado01 for 07/2023 and i = 6
                        // reads ValorOrcado06 for 12/2023.
                        var propriedadeOrcado = $"ValorOrcado{i:00}";
                        // Reflection requires ValorOrcado, ValorRealizado, ValorDiferenca and
                        // PercentagemRealizada properties for each used offset, each boxed as
                        // decimal. A missing property or another type throws, and the caller
                        // receives that exception's message.
                        var valorOrcado = (decimal)verba.GetType().GetProperty(propriedadeOrcado).GetValue(verba);

                        var propriedadeRealizado = $"ValorRealizado{i:00}";
                        var valorRealizado = (decimal)verba.GetType().GetProperty(propriedadeRealizado).GetValue(verba);

                        var propriedadeDiferenca = $"ValorDiferenca{i:00}";
                        var valorDiferenca = (decimal)verba.GetType().GetProperty(propriedadeDiferenca).GetValue(verba);

                        var propriedadePorcentagem = $"PercentagemRealizada{i:00}";
                        var porcentagemRealizada = (decimal)verba.GetType().GetProperty(propriedadePorcentagem).GetValue(verba);

                        // The 0.00 format fixes two decimals but still uses the culture's decimal
                        // separator. A percentage of 87.456 is written as 87.46% or 87,46%, with
                        // the % sign appended as text.
                        linha.Add(valorOrcado.ToString("0.00"));
                        linha.Add(valorRealizado.ToString("0.00"));
                        linha.Add(valorDiferenca.ToString("0.00"));
                        linha.Add(porcentagemRealizada.ToString("0.00") + "%");
                    }
                    
                    dadosDoCSV.AppendLine(linha.ToSeparatedString(";"));
                }

                var resultado = dadosDoCSV.ToString().ChangeEncodingTo(Encoding.UTF8);

                return resultado.ToMemoryStream();
            }
            catch (Exception ex)
            {
                return ex.Message.ToMemoryStream();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
