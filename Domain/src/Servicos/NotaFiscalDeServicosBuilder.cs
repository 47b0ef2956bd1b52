/*
 * Builds service invoice DTOs from a parameter DTO and a repository. Private properties load the
 * company, ISS service, revenue account, business unit, municipality, document model and CFOP on
 * first use and keep them in fields, so one builder serves one parameter set. BuildNota returns a
 * single invoice prefilled only from company and parameter data. CriaNotas loads the selected
 * billable items, keeps them in parameter order and groups them into invoices, either one per item
 * or one per payer and due date. Each invoice then gets items, merged revenue lines, an optional
 * administration fee item, reimbursements, totals, a description text and its tax list, in that
 * order.
 */
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using Infra.Service;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Domain.Servicos
{
    /// <summary>
    /// Cached lookups are never reset, so a builder reused with other parameters would keep the
    /// first company, model and CFOP it loaded.
    /// </summary>
    public class NotaFiscalDeServicosBuilder
    {
        /// <summary>
        /// Used for every lookup and also assigned to loaded objects whose own Repositorio is null.
        /// </summary>
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Read by every lazy property and by CriaNotas; this class never changes it.
        /// </summary>
        private readonly ParametrosParaNotasFiscaisDeServicosDTO parametros;

        /// <summary>
        /// A null field means "not loaded yet", so an optional lookup that found nothing is queried
        /// again on the next access.
        /// </summary>
        private EmpresaBO empresa;
        private ServicoISSBO servicoISS;
        private ContaContabilBO contaDeReceita;
        private UnidadeDeNegocioBO unidadeDeNegocio;
        private MunicipioBO municipioDePrestacao;
        private ModeloDeDocumentoBO modelo;
        private CfopBO cfop;

        /// <summary>
        /// A missing company throws, so any build path stops at its first use of Empresa when
        /// IdEmpresa is unknown.
        /// </summary>
        private EmpresaBO Empresa 
        {
            get 
            {
                if (empresa != null) return empresa;
                empresa = repositorio.Empresas.ConsultaEmpresa(parametros.IdEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                // Keeps a repository the object already carries and only fills in a missing one;
                // the other properties use the same pattern.
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        /// <summary>
        /// Optional: null when no IdServicoISS is given or nothing is found, which is why callers
        /// read it with ?. and leave the ISS code fields null.
        /// </summary>
        private ServicoISSBO ServicoISS 
        {
            get 
            {
                if (servicoISS != null) return servicoISS;
                servicoISS = parametros.IdServicoISS == null ? null : repositorio.ServicosISS.Consulta(parametros.IdServicoISS.Value);
                if (servicoISS != null)
                    servicoISS.Repositorio = servicoISS.Repositorio ?? repositorio;
                return servicoISS;
            } 
        }

        /// <summary>
        /// A null result is not cached, so BuildNota, which reads this property up to three times,
        /// queries again each time the account is not found.
        /// </summary>
        private ContaContabilBO ContaDeReceita
        {
            get
            {
                if (contaDeReceita != null) return contaDeReceita;
                contaDeReceita = repositorio.ContasContabeis.ConsultaConta(parametros.IdContaDeReceita);
                if (contaDeReceita != null)
                    contaDeReceita.Repositorio = contaDeReceita.Repositorio ?? repositorio;
                return contaDeReceita;
            }

        }

        private UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                // Without a business unit id no query runs and the revenue line keeps a null unit
                // name.
                if (parametros.IdUnidadeDeNegocio == null) return null;
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(parametros.IdUnidadeDeNegocio.Value);
                if (unidadeDeNegocio != null)
                    unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }

        }

        /// <summary>
        /// When no municipality id is set, 0 is passed to the query; a null result raises the
        /// exception.
        /// </summary>
        private MunicipioBO MunicipioDePrestacao
        {
            get
            {
                if (municipioDePrestacao != null) return municipioDePrestacao;
                municipioDePrestacao = repositorio.Municipios.ConsultaMunicipio(parametros.IdMunicipioDePrestacao.GetValueOrDefault());
                if (municipioDePrestacao == null) throw new Exception("Município de prestação do serviço não encontrado!");
                municipioDePrestacao.Repositorio = municipioDePrestacao.Repositorio ?? repositorio;
                return municipioDePrestacao;
            }
        }

        private ModeloDeDocumentoBO Modelo
        {
            get
            {
                if (modelo != null) return modelo;
                // The result decides which description builder criaNota calls: null gives the
                // plain item list, a model gives the template text.
                if (parametros.IdModeloDeDocumento == null) return null;
                modelo = repositorio.ModelosDeDocumentos.Consulta(parametros.IdModeloDeDocumento.Value);
                modelo.Repositorio = modelo.Repositorio ?? repositorio;
                return modelo;
            }

        }

        private CfopBO Cfop
        {
            get
            {
                if (cfop != null) return cfop;
                // Without an explicit CFOP the first entry of the NFSe-usable list is taken; First
                // throws if that list is empty.
                cfop = parametros.IdCfop == null ? repositorio.Cfops.ListaCfopsUtilizaveisEmNFSe().First() : repositorio.Cfops.Consulta(parametros.IdCfop.Value);
                cfop.Repositorio = cfop.Repositorio ?? repositorio;
                return cfop;
            }
        }

        /// <summary>
        /// Nothing is loaded here; lookup errors only appear when a build method first reads a
        /// property.
        /// </summary>
        public NotaFiscalDeServicosBuilder(IRepositorio repositorio, ParametrosParaNotasFiscaisDeServicosDTO parametros)
        {
            this.repositorio = repositorio;
            this.parametros = parametros;
        }

        /// <summary>
        /// Produces an invoice with no client, no items and no billable items: the service
        /// municipality comes from the company's headquarters address rather than
        /// MunicipioDePrestacao, and the due date falls back to today when the parameters give
        /// none.
        /// </summary>
        public NotaFiscalDeServicosDTO BuildNota()
        {
            var nota = new NotaFiscalDeServicosDTO { CnpjDaEmpresa = Empresa.CnpjCpf };
            
            nota.CodigoCnae = ServicoISS?.CodigoCnae;
            nota.CodigoDoIbgeDoMunicipioDePrestacao = Empresa.EnderecoDaSede.Municipio.CodigoIBGE;
            nota.CodigoDoServicoISS = ServicoISS?.Codigo;
            nota.CodigoMunicipalDoServico = ServicoISS?.CodigoMunicipal;
            nota.DataDeEmissao = DateTime.Today.Date;
            nota.DataDeReferencia = DateTime.Today.Date;
            nota.DataDeVencimento = parametros.DataDeVencimento ?? DateTime.Today;
            nota.DescricaoDoServicoISS = ServicoISS?.Descricao;
            nota.DiscriminacaoDosServicos = string.Empty;
            nota.IdCfop = Cfop.Id;
            nota.IdEmpresa = Empresa.Id;
            nota.IdRegimeTributacaoMunicipal = Empresa.IdRegimeTributacaoMunicipal;
            // Unlike criaNota, which leaves the id null, this stores 0 when there is no ISS
            // service.
            nota.IdServicoISS = ServicoISS?.Id ?? 0;
            nota.IncentivadorCultural = Empresa.IncentivadorCultural;
            nota.Itens = new BindingList<NotaFiscalDeServicosDTO.Item>();
            nota.ModoDeDescricaoDosServicos = parametros.ModoDeDescricaoDosServicos;
            nota.NaturezaTributacaoMunicipal = Empresa.NaturezaTributacaoMunicipal;
            nota.NomeDaEmpresa = Empresa.Nome;
            nota.NomeDoMunicipioDePrestacao = Empresa.EnderecoDaSede.Municipio.Nome + " - " + Empresa.EnderecoDaSede.Municipio.Estado.Sigla;
            nota.OptanteSimplesNacional = Empresa.OptanteSimplesNacional;
            nota.Reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>();
            // One revenue line is always created from the parameter ids even when the account or
            // unit was not found; only the display names become null.
            nota.Receitas = new ExtendedBindingList<NotaFiscalDeServicosDTO.Receita>
            {
                new NotaFiscalDeServicosDTO.Receita()
                {
                    IdContaContabil = parametros.IdContaDeReceita,
                    IdUnidadeDeNegocio = parametros.IdUnidadeDeNegocio,
                    NomeDaContaContabil = ContaDeReceita == null ? null : string.Format("{0} - {1}", ContaDeReceita.CodigoReduzido, ContaDeReceita.Nome),
                    NomeDaUnidadeDeNegocio = UnidadeDeNegocio == null ? null : string.Format("{0} - {1}", UnidadeDeNegocio.Id, UnidadeDeNegocio.Nome)
                }
            };
            // A company without a series gets "1"; here the series text is used whole, with no
            // splitting.
            nota.Serie = Empresa.SerieNFServicos ?? "1";
            // criaImpostos reads IdEmpresa and NaturezaTributacaoMunicipal from the nota, so this
            // must stay after those fields are assigned.
            nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(criaImpostos(nota));

            return nota;
        }

        public List<NotaFiscalDeServicosDTO> CriaNotas()
        {
            // Cria cache de impostos para melhorar performance
            repositorio.Impostos.CriaPool(parametros.IdEmpresa);

            // Consulta os faturáveis
            var todosFaturaveis = repositorio.Faturaveis.Lista(parametros.IdsFaturaveis).ToDictionary(f => f.Id);
            repositorio.Associa(todosFaturaveis.Values); // Otimiza a consulta de faturáveis associando informações

            // Remove faturáveis que não foram selecionados, podem haver faturáveis que foram removidos da pré-nota de serviço
            var faturaveis = new List<FaturavelBO>();
            // The parameter list drives order and filtering. Removing each key after use means a
            // repeated id is added once: ids [5, 7, 5] give items 5 and 7. Ids the repository did
            // not return are skipped silently.
            foreach (var p in parametros.Faturaveis)
            {
                if (!todosFaturaveis.ContainsKey(p.Id)) continue;
                faturaveis.Add(todosFaturaveis[p.Id]);
                todosFaturaveis.Remove(p.Id);
            }

            // The preference flag chooses grouping; both paths hand each group to criaNota.
            var notas = parametros.Preferencias.IsConsolidarNotasDoMesmoSacado ? criaNotasConsolidadas(faturaveis) : criaNotasNaoConsolidadas(faturaveis);

            return notas;
        }

        private List<NotaFiscalDeServicosDTO> criaNotasConsolidadas(IEnumerable<FaturavelBO> faturaveis)
        {
            var notas = new List<NotaFiscalDeServicosDTO>();

            // The anonymous-type key compares by value, so items of the same payer with the same
            // due date share one invoice, while the same payer with two due dates gives two
            // invoices. Groups keep the order in which their keys first appear.
            var porCliente = faturaveis.ToLookup(f => new { f.IdSacado, f.DataDeVencimento });
            foreach (var faturaveisDoCliente in porCliente)
            {
                var nota = criaNota(faturaveisDoCliente.ToList());
                notas.Add(nota);
            }

            return notas;
        }

        /// <summary>
        /// Each item becomes its own invoice, in the order of the filtered list.
        /// </summary>
        private List<NotaFiscalDeServicosDTO> criaNotasNaoConsolidadas(List<FaturavelBO> faturaveis)
        {
            var notas = new List<NotaFiscalDeServicosDTO>();

            foreach (var faturavel in faturaveis)
            {
                var nota = criaNota(new List<FaturavelBO> { faturavel });
                notas.Add(nota);
            }

            return notas;
        }

        /// <summary>
        /// Builds one invoice from a non-empty group; both callers guarantee at least one item, as
        /// First would throw on an empty list.
        /// </summary>
        private NotaFiscalDeServicosDTO criaNota(List<FaturavelBO> faturaveis)
        {
            // In consolidated mode all items share payer and due date, so the first item's payer,
            // due date and origin stand for the whole invoice.
            var faturavel = faturaveis.First();

            // Past due dates are moved to today; the client e-mail is filled only when the payer
            // has automatic NFSe sending; CNPJ or CPF is filled by person type. For the series,
            // when editing is enabled or the company has no series, the whole series or "1" is
            // used; otherwise the text is split on separators and the first part kept, e.g. "2,3"
            // gives "2".
            var nota = new NotaFiscalDeServicosDTO
            {
                // Informações do cliente
                BairroDoCliente = faturavel.Sacado.Bairro,
                CepDoCliente = faturavel.Sacado.Cep,
                ClientePessoaJuridica = faturavel.Sacado.Juridica,
                CnpjDoCliente = faturavel.Sacado.IsPessoaJuridica ? new FormatadorDeCnpjCpf().Formata(faturavel.Sacado.Cnpj) : null,
                CpfDoCliente = faturavel.Sacado.IsPessoaFisica ? new FormatadorDeCnpjCpf().Formata(faturavel.Sacado.Cpf) : null,

                // Informações da empresa
                CnpjDaEmpresa = Empresa.CnpjCpf,

                // Informações do município de prestação do serviço
                CodigoDoIbgeDoMunicipioDePrestacao = MunicipioDePrestacao.CodigoIBGE,

                // Informações do município do cliente
                CodigoDoIbgeDoMunicipioDoCliente = faturavel.Sacado.Municipio.CodigoIBGE,

                // Informações do serviço prestado
                CodigoCnae = ServicoISS?.CodigoCnae,
                CodigoDoServicoISS = ServicoISS?.Codigo,
                CodigoMunicipalDoServico = ServicoISS?.CodigoMunicipal,
                ComplementoDoEnderecoDoCliente = faturavel.Sacado.Complemento,
                DataDeEmissao = DateTime.Today.Date,
                DataDeReferencia = DateTime.Today.Date,
                DataDeVencimento = faturavel.DataDeVencimento >= DateTime.Today ? faturavel.DataDeVencimento : DateTime.Today,
                DescricaoDoServicoISS = ServicoISS?.Descricao,
                DiscriminacaoDosServicos = string.Empty,
                EmailDoCliente = faturavel.Sacado.IsEnvioAutomaticoNFSe ? faturavel.Sacado.Email : null,
                EnderecoDoCliente = faturavel.Sacado.Logradouro,
                EstadoDoCliente = faturavel.Sacado.Municipio.Estado.Sigla,
                IdCfop = Cfop.Id,
                IdCliente = faturavel.Sacado.Id,
                IdEmpresa = Empresa.Id,
                IdRegimeTributacaoMunicipal = Empresa.IdRegimeTributacaoMunicipal,
                IdServicoISS = ServicoISS?.Id,
                Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(),
                IncentivadorCultural = Empresa.IncentivadorCultural,
                InscricaoEstadualDoCliente = faturavel.Sacado.InscricaoEstadual,
                InscricaoMunicipalDoCliente = faturavel.Sacado.InscricaoMunicipal,
                Itens = new BindingList<NotaFiscalDeServicosDTO.Item>(),
                ModoDeDescricaoDosServicos = "Tabela",
                MunicipioDoCliente = faturavel.Sacado.Municipio.Nome,
                NaturezaTributacaoMunicipal = parametros == null ? Empresa.NaturezaTributacaoMunicipal : parametros.NaturezaTributacaoMunicipal,
                NomeDaEmpresa = Empresa.Nome,
                NomeDoCliente = faturavel.Sacado.Nome,
                NomeDoMunicipioDePrestacao = MunicipioDePrestacao.Nome + " - " + MunicipioDePrestacao.Estado.Sigla,
                NomeFantasiaDoCliente = faturavel.Sacado.NomeFantasia,
                NumeroDoEnderecoDoCliente = faturavel.Sacado.Numero,
                OptanteSimplesNacional = Empresa.OptanteSimplesNacional,
                Receitas = new ExtendedBindingList<NotaFiscalDeServicosDTO.Receita>(),
                Reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>(),
                DescricaoResumida = (faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal") ? "TAXA ADMINISTRATIVA" : null,
                Serie = parametros.Preferencias.IsEditarNotas || Empresa.SerieNFServicos == null ? (Empresa.SerieNFServicos ?? "1") : Empresa.SerieNFServicos.Split(new[] { ',', ';', '/', '-', '-' }).First(),
            };

            // Reimbursements are built only for the Gif platform. This reads the field, not the
            // property, and relies on the Empresa accesses in the initializer above having already
            // loaded it.
            nota.Reembolsos = empresa.PlataformaNFSe == PlataformaNFSeVO.Gif ? criaReembolsos(faturaveis) : new List<NotaFiscalDeServicosDTO.Reembolso>();

            // Cria os itens da nota e a receita correspondete
            foreach (var faturavelCorrente in faturaveis)
            {
                // Every billable item becomes exactly one invoice item, in group order.
                var item = criaItem(faturavelCorrente);
                nota.Itens.Add(item);

                var receita = criaReceita(faturavelCorrente);
                // Revenue lines with the same account, unit and contract are merged: values 50 and
                // 30 for account 10 with no unit or contract give one line of 80.
                var receitaDuplicada = nota.Receitas.FirstOrDefault(r => r.IdContaContabil == receita.IdContaContabil && r.IdUnidadeDeNegocio == receita.IdUnidadeDeNegocio && r.IdContrato == receita.IdContrato);
                if (receitaDuplicada == null) nota.Receitas.Add(receita);
                else receitaDuplicada.Valor += receita.Valor;
            }

            // Cria item de taxa de administração
            if (faturavel.Sacado.TaxaDeAdministracao > 0)
            {
                // Added after the loop, so the fee appears as an item but gets no revenue line; it
                // only applies when the first item's payer has a positive rate.
                var item = criaItemDaTaxaDeAdministracao(faturavel.Sacado, faturaveis);
                nota.Itens.Add(item);
            }
            // With any reimbursement, the services total is 0 and the invoice total equals the
            // reimbursements, e.g. reimbursements 290 give services 0 and total 290. Without
            // reimbursements the services total is the sum of all items, including the fee item.
            nota.ValorDoReembolso = nota.Reembolsos.Sum(r => r.ValorLiquido);
            nota.ValorTotalDosServicos = nota.ValorDoReembolso == 0 ? nota.Itens.Sum(i => i.Valor) : 0;
            nota.ValorTotalDaNota = nota.ValorTotalDosServicos + nota.ValorDoReembolso;

            // Runs after items and totals exist, since the plain version lists nota.Itens and the
            // template version reads nota.NomeDoCliente.
            nota.DiscriminacaoDosServicos = Modelo == null ? criaDiscriminacaoDosServicos(nota.Itens) : criaDiscriminacaoDosServicos(nota, faturavel.Sacado, faturaveis);

            // Cria os impostos
            nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(criaImpostos(nota));

            return nota;
        }

        /// <summary>
        /// Zero service and contract ids are stored as null; the item value is the adjusted total,
        /// not ValorTotal.
        /// </summary>
        private NotaFiscalDeServicosDTO.Item criaItem(FaturavelBO faturavel)
        {
            var item = new NotaFiscalDeServicosDTO.Item
            {
                IdServico = faturavel.IdServico == 0 ? null : faturavel.IdServico,
                Valor = faturavel.ValorTotalAjustado,
                Quantidade = faturavel.Quantidade,
                UnidadeDeMedida = faturavel.UnidadeDeMedida,
                ValorUnitario = faturavel.ValorUnitario,
                IdFaturavel = faturavel.Id,
                IdContrato = faturavel.IdContrato == 0 ? null : faturavel.IdContrato,
                Descricao = faturavel.Descricao
            };
            return item;
        }

        /// <summary>
        /// The fee uses the unadjusted ValorTotal of all items. decimal.Round defaults to banker's
        /// rounding: totals 1000 and 234.56 at 5% give 61.728, rounded to 61.73.
        /// </summary>
        private NotaFiscalDeServicosDTO.Item criaItemDaTaxaDeAdministracao(ClienteFornecedorBO cliente, IEnumerable<FaturavelBO> faturaveis)
        {
            var item = new NotaFiscalDeServicosDTO.Item
            {
                Valor = decimal.Round(faturaveis.Sum(f => f.ValorTotal) * (cliente.TaxaDeAdministracao / 100), 2),
                Descricao = "Taxa de administração",
            };
            return item;
        }

        private List<NotaFiscalDeServicosDTO.Reembolso> criaReembolsos(IEnumerable<FaturavelBO> faturaveis)
        {
            // The join keeps only items whose id is among the selected parameter ids; Distinct
            // stops a repeated id from duplicating an item. Only "Ordem de serviço" items count,
            // and missing parts or services values count as 0.
            var faturaveisDeOrdemDeServico = faturaveis
                .Join(parametros.Faturaveis.Select(p => p.Id).Distinct(), f => f.Id, f1 => f1, (f, f1) => new { f, f1 })
                .Where(a => a.f.Origem == "Ordem de serviço")
                .Select(a => new { ValorPecas = a.f.ValorMateriais.GetValueOrDefault(), ValorServicos = a.f.ValorServicos.GetValueOrDefault(), ValorAjuste = a.f.ValorAjuste });

            var faturaveisDeOrdemDeServicoList = faturaveisDeOrdemDeServico.ToList();

            // Invoices without service-order items get an empty list, so their reimbursement total
            // is 0.
            if (!faturaveisDeOrdemDeServicoList.Any()) return new List<NotaFiscalDeServicosDTO.Reembolso>();

            decimal notaValorPecas = faturaveisDeOrdemDeServicoList.Sum(f => f.ValorPecas);
            decimal notaValorServicos = faturaveisDeOrdemDeServicoList.Sum(f => f.ValorServicos);
            decimal notaValorServicosDescontos = faturaveisDeOrdemDeServicoList.Sum(f => f.ValorAjuste);

            decimal notaSoma = notaValorPecas + notaValorServicos;
            // The zero-sum guard avoids dividing by zero; both shares then become 0 and the
            // adjustment is spread by neither.
            decimal notaPercentualDePecas = notaSoma == 0 ? 0 : notaValorPecas / notaSoma;
            decimal notaPercentualDeServicos = notaSoma == 0 ? 0 : notaValorServicos / notaSoma;

            var reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>();
            // Only a positive parts total creates a "PEÇAS" reimbursement; a zero or negative
            // value is left out entirely.
            if (notaValorPecas > 0)
            {
                var reembolso = new NotaFiscalDeServicosDTO.Reembolso
                {
                    Descricao = "PEÇAS",
                    ValorDoReembolso = notaValorPecas + decimal.Round(notaPercentualDePecas * notaValorServicosDescontos, 2),
                };
                reembolsos.Add(reembolso);
            }

            // Same rule for services: only a positive total creates a "SERVIÇOS" reimbursement.
            if (notaValorServicos > 0)
            {
                var reembolso = new NotaFiscalDeServicosDTO.Reembolso
                {
                    Descricao = "SERVIÇOS",
                    ValorDoReembolso = notaValorServicos + decimal.Round(notaPercentualDeServicos * notaValorServicosDescontos, 2),
                };
                reembolsos.Add(reembolso);
            }

            decimal notaValorDosReembolsos = reembolsos.Sum(r => r.ValorDoReembolso);
            decimal notaResto = notaSoma + notaValorServicosDescontos - notaValorDosReembolsos;
            // Rounding each share to 2 places can leave the parts a cent or so off the total of
            // parts plus services plus adjustments. The difference goes to the last reimbursement
            // so the sum matches exactly. The list is empty when both parts and services are zero
            // or less, and then it is returned as is. Example: parts 100, services 200, adjustment -10. The shares are 1/3
            // and 2/3, giving 100 - 3.33 = 96.67 and 200 - 6.67 = 193.33. These sum to 290.00, so
            // the remainder is 0.
            if (!reembolsos.Any()) return reembolsos;
            reembolsos.Last().ValorDoReembolso += notaResto;

            // The net value is set equal to the gross after the rounding correction; criaNota sums
            // ValorLiquido for the invoice total.
            foreach (var reembolso in reembolsos)
            {
                reembolso.ValorLiquido = reembolso.ValorDoReembolso;
            }

            return reembolsos;
        }

        /// <summary>
        /// The item's own account is used when its id is positive; otherwise the account comes from
        /// its origin, and a null result throws.
        /// </summary>
        private NotaFiscalDeServicosDTO.Receita criaReceita(FaturavelBO faturavel)
        {
            var contaContabil = faturavel.IdContaDeReceita > 0 ? faturavel.ContaDeReceita : consultaContaDeReceitaPorOrigem(faturavel);
            if (contaContabil == null) throw new Exception("Conta contábil não encontrada!");
            // A business unit is looked up only when the account requires one, first from the item
            // and otherwise from the origin; it may still end up null.
            var unidadeDeNegocio = contaContabil.ExigeUnidadeDeNegocios ? (faturavel.IdUnidadeDeNegocio > 0 ? faturavel.UnidadeDeNegocio : consultaUnidadeDeNegocioPorOrigem(faturavel)) : null;

            var receita = new NotaFiscalDeServicosDTO.Receita
            {
                IdContaContabil = contaContabil.Id,
                NomeDaContaContabil = string.Format("{0} - {1}", contaContabil.CodigoReduzido, contaContabil.Nome),
                IdUnidadeDeNegocio = unidadeDeNegocio == null ? null : unidadeDeNegocio.Id,
                NomeDaUnidadeDeNegocio = unidadeDeNegocio == null ? null : string.Format("{0} - {1}", unidadeDeNegocio.Id, unidadeDeNegocio.Nome),
                IdContrato = faturavel.IdContrato == 0 ? null : faturavel.IdContrato,
                NumeroDoContrato = faturavel.IdContrato == 0 ? null : faturavel.Contrato?.NumeroContrato,
                Valor = faturavel.ValorTotalAjustado
            };
            return receita;
        }

        /// <summary>
        /// The taxation nature is looked up on the company municipality's platform. When the
        /// platform or the nature is not found, the invoice counts as taxed and ISS stays in the
        /// list.
        /// </summary>
        private List<NotaFiscalDeServicosDTO.Imposto> criaImpostos(NotaFiscalDeServicosDTO nota)
        {
            var municipio = MunicipioNFSeVO.Municipio(Empresa.MunicipioNFSe);
            var naturezaDeTributacao = municipio.Plataforma?.NaturezasDeTributacaoMunicipal.FirstOrDefault(n => n.Codigo == nota.NaturezaTributacaoMunicipal);
            var tributada = naturezaDeTributacao?.IsTributada ?? true;

            var impostos = repositorio.Impostos.ListaImpostos(nota.IdEmpresa);
            var itensNota = new List<NotaFiscalDeServicosDTO.Imposto>();
            foreach (var imposto in impostos)
            {
                // && binds tighter than ||, so a tax is skipped when inactive or when both rate
                // and retention are zero; rate 0 with retention 1.5 is kept.
                if (!imposto.Ativo || imposto.Aliquota == 0 && imposto.Retencao == 0) continue;
                // ISS is dropped only when the taxation nature is known and marked as not taxed.
                if (imposto.Nome == "ISS" && !tributada) continue;
                var itemNota = new NotaFiscalDeServicosDTO.Imposto
                {
                    TipoDeNota = "Serviços",
                    IdImposto = imposto.Id,
                    NomeDoImposto = imposto.Nome,
                    Aliquota = imposto.Aliquota,
                    PercentagemRetencao = imposto.Retencao,
                    ValorMinimoRetencao = imposto.ValorMinimoRetencao,
                    AliquotaFormacaoDePreco = imposto.AliquotaFormacaoDePreco,
                };
                itensNota.Add(itemNota);
            }
            return itensNota;
        }

        /// <summary>
        /// Writes one line per item, prefixed by quantity and unit when quantity is positive.
        /// Quantity 2.5 with unit "h" gives "2.5 h Consultoria"; the fee item has no quantity set,
        /// so only its description is written.
        /// </summary>
        private string criaDiscriminacaoDosServicos(IEnumerable<NotaFiscalDeServicosDTO.Item> itens)
        {
            if (itens == null) return string.Empty;
            var builder = new StringBuilder();
            foreach (var item in itens)
            {
                if (item.Quantidade > 0)
                {
                    var quantidade = item.Quantidade.ToString("0.##");
                    var unidadeDeMedida = item.UnidadeDeMedida ?? string.Empty;
                    builder.Append(quantidade + " " + unidadeDeMedida + " ");
                }
                builder.AppendLine(item.Descricao);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Every placeholder in the model text adds its own checks and throws with a user message
        /// before any text is built. The checks run in order, so the first failing rule decides the
        /// message.
        /// </summary>
        private string criaDiscriminacaoDosServicos(NotaFiscalDeServicosDTO nota, ClienteFornecedorBO cliente, IEnumerable<FaturavelBO> faturaveis)
        {
            // Valida
            if (faturaveis == null || !faturaveis.Any()) throw new Exception("Nenhum serviço a faturar selecionado!");
            // Either fee placeholder requires a non-zero administration rate on the payer.
            if ((Modelo.Texto.Contains("[Percentagem Taxa De Administracao]") || Modelo.Texto.Contains("[Valor Taxa De Administracao]")) && cliente.TaxaDeAdministracao == 0)
                throw new Exception("O modelo " + Modelo.Nome + " requer que a taxa de administração seja previamente informada no cadastro do cliente!");
            // Department, unit and cost-center placeholders need every item to carry a name and
            // all names to be equal, because only the first item's name is written into the text.
            if (Modelo.Texto.Contains("[Nome do Departamento]"))
            {
                var existeSemDepartamento = faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDoDepartamento)).Any();
                if (existeSemDepartamento) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a departamentos!");
                var quantidadeDeDepartamentos = faturaveis.Select(f => f.NomeDoDepartamento).Distinct().Count();
                if (quantidadeDeDepartamentos > 1) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas um departamento!");
            }
            if (Modelo.Texto.Contains("[Nome da Unidade]"))
            {
                var existeSemUnidade = faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDaUnidade)).Any();
                if (existeSemUnidade) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a unidades!");
                var quantidadeDeUnidades = faturaveis.Select(f => f.NomeDaUnidade).Distinct().Count();
                if (quantidadeDeUnidades > 1) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas uma unidade!");
            }
            if (Modelo.Texto.Contains("[Nome do Centro de Custos]"))
            {
                var existeSemCentro = faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDoCentroDeCustos)).Any();
                if (existeSemCentro) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a centros de custos!");
                var quantidadeDeCentros = faturaveis.Select(f => f.NomeDoCentroDeCustos).Distinct().Count();
                if (quantidadeDeCentros > 1) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas um centro de custos!");
            }

            // Números das OSs
            var numerosDasOSs = faturaveis.Where(f => f.OrdemDeServico != null).Select(f => f.OrdemDeServico.NumeroDaOS.ToString()).Distinct().ToSeparatedString(" / ");

            // Lista de placas
            var placas = faturaveis.Where(f => !string.IsNullOrEmpty(f.PlacaOuIdentificacao)).Select(f => f.PlacaOuIdentificacao).Distinct().ToList();
            // Empty plates are skipped and repeats removed before joining with ", ".
            string placasDosVeiculos = placas.ToSeparatedString(", ");

            // Número das dotações orçamentárias
            var dotacoes = string.Empty;
            // Dotation and commitment-note numbers are gathered only when their placeholder is
            // present; otherwise they stay empty strings.
            if (Modelo.Texto.Contains("[Números das Dotações Orçamentárias]"))
            {
                var existeSemDotacao = faturaveis.Any(f => string.IsNullOrEmpty(f.NumeroDaDotacao));
                if (existeSemDotacao) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar que possuam o número da respectiva dotação orçamentária!");
                var dotacoesList = faturaveis.Select(f => f.NumeroDaDotacao).Distinct().ToList();
                dotacoes = dotacoesList.ToSeparatedString(" / ");
            }

            // Número das notas de empenho
            var notasDeEmpenho = string.Empty;
            if (Modelo.Texto.Contains("[Números das Notas de Empenho]"))
            {
                var existeSemNota = faturaveis.Any(f => string.IsNullOrEmpty(f.NumeroDaNotaDeEmpenho));
                if (existeSemNota) throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar que possuam o número da respectiva nota de empenho!");
                var notasList = faturaveis.Select(f => f.NumeroDaNotaDeEmpenho).Distinct().ToList();
                notasDeEmpenho = notasList.ToSeparatedString(" / ");
            }

            // The grand total includes each item's adjustment, unlike the fee base in
            // criaItemDaTaxaDeAdministracao.
            var valorTotal = faturaveis.Sum(f => f.ValorTotal + f.ValorAjuste);
            // Each adjustment goes to one side: items with materials add theirs to parts, and
            // items without materials but with a services value add theirs to services. Item 1
            // (materials 100, adjustment -10) and item 2 (services 200, adjustment -5) give parts
            // 90 and services 195.
            var valorPecas = faturaveis.Sum(f => f.ValorMateriais.GetValueOrDefault()) + faturaveis.Where(f => f.ValorMateriais > 0).Sum(f => f.ValorAjuste);
            var valorServicos = faturaveis.Sum(f => f.ValorServicos.GetValueOrDefault()) + faturaveis.Where(f => (!f.ValorMateriais.HasValue || f.ValorMateriais == 0) && f.ValorServicos.HasValue).Sum(f => f.ValorAjuste);
            var valorPecasEServicos = valorPecas + valorServicos;
            // The vehicle count is the summed quantity of items whose origin is "Taxa de
            // administração".
            var valorDeVeiculos = faturaveis.Where(f => f.Origem == "Taxa de administração").Select(f => f.Quantidade).Sum(); //quantidade veículos
            // The fee here uses adjusted parts plus services: 285 at 5% gives 14.25.
            var valorDaTaxa = decimal.Round(valorPecasEServicos * (cliente.TaxaDeAdministracao / 100), 2);

            // Cria a descrição
            var descricao = Modelo.Texto.Replace("\n", Environment.NewLine);
            // Each Replace is a plain text substitution, so a placeholder missing from the model
            // changes nothing, and amounts use the current culture's separators.
            descricao = descricao.Replace("[Nome do Sacado]", nota.NomeDoCliente);
            descricao = descricao.Replace("[Valor Total]", valorTotal.ToString("#,##0.00"));
            descricao = descricao.Replace("[Valor Total das Peças]", valorPecas.ToString("#,##0.00"));
            descricao = descricao.Replace("[Valor Total dos Servicos]", valorServicos.ToString("#,##0.00"));
            descricao = descricao.Replace("[Percentagem Taxa De Administracao]", cliente.TaxaDeAdministracao.ToString("##0.00"));
            descricao = descricao.Replace("[Valor Taxa De Administracao]", valorDaTaxa.ToString("#,##0.00"));
            // First is safe because the item list was validated as non-empty; the checks above
            // ensure this name matches all items whenever the placeholder is present.
            descricao = descricao.Replace("[Nome do Departamento]", faturaveis.First().NomeDoDepartamento);
            descricao = descricao.Replace("[Nome da Unidade]", faturaveis.First().NomeDaUnidade);
            descricao = descricao.Replace("[Nome do Centro de Custos]", faturaveis.First().NomeDoCentroDeCustos);
            descricao = descricao.Replace("[Números das Ordens de Serviços]", numerosDasOSs);
            descricao = descricao.Replace("[Números das Dotações Orçamentárias]", dotacoes);
            descricao = descricao.Replace("[Números das Notas de Empenho]", notasDeEmpenho);
            descricao = descricao.Replace("[Número de Veículos]", valorDeVeiculos.ToString("#,##0"));
            descricao = descricao.Replace("[Placas dos Veículos]", placasDosVeiculos);
            // Item descriptions are joined with CRLF in selection order, without removing
            // duplicates.
            descricao = descricao.Replace("[Descrição]", faturaveis.Select(f => f.Descricao).ToSeparatedString("\r\n"));

            return descricao;
        }

        private ContaContabilBO consultaContaDeReceitaPorOrigem (FaturavelBO faturavel)
        {
            // Only rebate origins map to a configured account; any other origin returns null,
            // which makes criaReceita throw.
            if (faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal") return repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_GESTAO_DE_FROTAS");
            return null;
        }

        private UnidadeDeNegocioBO consultaUnidadeDeNegocioPorOrigem(FaturavelBO faturavel)
        {
            // For rebate origins the unit comes from the item's Cliente; other origins give no
            // unit.
            if (faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal") return faturavel.Cliente.UnidadeDeNegocio;
            return null;
        }
    }
}
