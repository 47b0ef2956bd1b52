/*
 * Turns an approved payment authorization and the paying company's bank account into a remittance
 * object for a bank payment file: a file header, batches of up to four kinds, and a file trailer.
 * BuildRemessa validates the authorization and resolves the bank descriptor into the banco field.
 * It then calls the private batch builders in a fixed order, passing each one a consecutive batch
 * number, a payment form code and the subset of items it handles. Each builder fills its own batch
 * header, detail segments and batch trailer. The file trailer and the final amount check read
 * those batch trailers and segment values back. The builders rely on banco having been set by
 * BuildRemessa first, so they only give meaningful results when called from it.
 */
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using Domain.interfaces;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Financeiro
{
    /// <summary>
    /// Keeps the repository for its whole life and the bank descriptor for one build; banco is
    /// overwritten at the start of every BuildRemessa call, so its value always belongs to the most
    /// recent build.
    /// </summary>
    public class RemessaDePagamentosBuilder
    {
        /// <summary>
        /// Used only to read the system parameter that supplies the salary payment type code in the
        /// deposit and Pix batch headers.
        /// </summary>
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Stays null until BuildRemessa assigns it; the batch builders read its Codigo and
        /// VersaoDoLayoutDoLoteDePagamentos without checking for null.
        /// </summary>
        private BancoVO banco;

        /// <summary>
        /// Stores the repository as given and sets no other state, so banco is still null until the
        /// first build.
        /// </summary>
        public RemessaDePagamentosBuilder(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Returns a fully built remittance or throws a plain Exception with a user-facing message.
        /// The item checks all run before any batch is built, so a rejected authorization never
        /// reaches the batch builders or the repository. The company's stored file counter is only
        /// read here, never written.
        /// </summary>
        public RemessaDePagamentosDTO BuildRemessa(ContaCorrenteBO contaCorrente, AutorizacaoDePagamentoBO autorizacao)
        {
            // The bank descriptor is kept in a field because the batch builders read its code and
            // layout versions; it must be set before any of them runs.
            banco = Constants.Constants.Bancos.Banco(contaCorrente.Banco.Codigo);
            // When the lookup yields null, the build stops with the bank's name in the message
            // before any item check runs.
            if (banco == null)
                throw new Exception("Ainda não há suporte a geração de arquivos de pagamentos para o banco " + contaCorrente.Banco.Nome + "!");

            // An authorization with no items is rejected up front, which also keeps the later
            // calls to First() from failing on an empty list.
            if (!autorizacao.Itens.Any())
                throw new Exception("Não há títulos para compor a remessa!");

            // Example: ten items, of which four are deposits, three are bills and two are Pix with
            // key, give 9 valid items and 1 invalid one, so the authorization is rejected before
            // any batch exists.
            var totalDeItens = autorizacao.Itens.Count;
            // Every item must fall into one of the four supported payment kinds; the difference
            // from the full item count is the number of items the bank file cannot carry.
            var totalDeItensValidos = autorizacao.DepositosEmContaCorrente.Count + autorizacao.TitulosEmCobranca.Count + autorizacao.TransferenciasPixComChave.Count + autorizacao.TransferenciasPixSemChave.Count;
            var totalDeItensInvalidos = totalDeItens - totalDeItensValidos;
            if (totalDeItensInvalidos > 0)
                throw new Exception("A autorização possui títulos com forma de cobrança incompatível com remessa bancária!\nOs tipos compatíveis são Boleto, Depósito e Pix!");

            // Pix transfers may not share an authorization with deposits or bank slips, so a Pix
            // batch is always built from an authorization that holds only Pix items.
            var autorizacaoComTransferenciasPix = autorizacao.TransferenciasPixComChave.Any() || autorizacao.TransferenciasPixSemChave.Any();
            if (autorizacaoComTransferenciasPix)
            {
                // This is reached only when at least one Pix list has items. Pix with and without
                // key may be mixed freely; only deposits or bills next to them are refused.
                var comDepositoOuBoleto = autorizacao.DepositosEmContaCorrente.Any() || autorizacao.TitulosEmCobranca.Any();
                if (comDepositoOuBoleto)
                    throw new Exception("Para esta operação as transferências Pix devem compor uma autorização à parte que contenha apenas essa forma de pagamento!");
            }

            // The company head-office address feeds every batch header, so a missing address is
            // rejected before any batch is built.
            if (contaCorrente.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa pagadora não cadastrado!");

            // Banco do Brasil needs the payment agreement code in the headers, so it is checked
            // before any record is built.
            if (banco == Constants.Constants.Bancos.BancoDoBrasil && string.IsNullOrEmpty(contaCorrente.CodigoDoConvenioDePagamentos))
                throw new Exception("Código do convênio não informado no cadastro da conta corrente!");

            // In the file header the agency and account check digits are cut from the raw strings
            // with Right(1), and the account number with RemoveRight(1). The batch headers instead
            // read the account's ready-split properties. With an account number stored as 123456,
            // this header gets 12345 and digit 6. The file number is the stored counter plus one.
            // Company and bank names are truncated to 30 characters, and the registration keeps
            // only its digits.
            var remessa = new RemessaDePagamentosDTO()
            {
                Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    VersaoDoLayout = banco.VersaoDoLayoutDoArquivoDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.CodigoAgencia.Right(1),
                    NumeroDaContaCorrente = contaCorrente.Numero.RemoveRight(1).ToLong(),
                    DigitoVerificadorDaConta = contaCorrente.Numero.Right(1),
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    NomeDoBanco = contaCorrente.Banco.Nome.Truncate(30),
                    CodigoRemessaRetorno = 1,
                    DataEHoraDaGeracao = DateTime.Now,
                    NumeroDoArquivo = contaCorrente.NumeroDoArquivoDePagamentos + 1,
                    DensidadeDeGravacao = 0,
                },
                LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>(),
            };

            // Batch numbers are handed out in the order the batches are built, starting at 1, so a
            // batch only takes a number when it has items; the order of the blocks below fixes the
            // numbering.
            var numeroDoLote = 0;
            // Example: deposits only to other banks, plus bills in the paying bank and in other
            // banks, give TED = 1, own-bank bills = 2 and other-bank bills = 3. Deposits to the
            // paying bank would take 1 and push each later batch up by one. A deposit item found
            // in neither subset is written to no batch, and the total check at the end then fails.
            if (autorizacao.DepositosEmContaCorrente.Any())
            {
                // Deposits are split into same-bank credits and transfers to other banks, each in
                // its own batch with its own payment form code.
                if (autorizacao.DepositosEmContaCorrenteDoProprioBanco.Any())
                    remessa.LoteDeDepositosProprioBanco = criaLoteDeDepositosEmContaCorrente(++numeroDoLote, FormaDePagamentoItauVO.CreditoEmContaCorrenteProprioBanco.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.DepositosEmContaCorrenteDoProprioBanco);
                // The other-bank batch is built after the same-bank one, so it takes batch 2 when
                // both exist and batch 1 when it is alone.
                if (autorizacao.DepositosEmContaCorrenteDeOutrosBancos.Any())
                    remessa.LoteDeTed = criaLoteDeDepositosEmContaCorrente(++numeroDoLote, FormaDePagamentoItauVO.TedOutroTitular.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.DepositosEmContaCorrenteDeOutrosBancos);
            }
            
            // Both Pix batches use the same payment form code; they differ in whether the supplier
            // is reached by key or by account data.
            if (autorizacao.TransferenciasPixComChave.Any())
                remessa.LoteDePixComChave = criaLoteDeTransferenciasPixComChave(++numeroDoLote, FormaDePagamentoItauVO.PixTransferencia.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TransferenciasPixComChave);

            // Keyless Pix comes after keyed Pix. Because Pix cannot share an authorization with
            // deposits or bills, a remittance that has both Pix kinds numbers them 1 and 2.
            if (autorizacao.TransferenciasPixSemChave.Any())
                remessa.LoteDePixSemChave = criaLoteDeTransferenciasPixSemChave(++numeroDoLote, FormaDePagamentoItauVO.PixTransferencia.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TransferenciasPixSemChave);

            // Bills go into the LotesDeTitulos list rather than into named properties, own-bank
            // batch first. Both batches use the same builder and differ only in payment form code
            // and items.
            if (autorizacao.TitulosEmCobranca.Any())
            {
                if (autorizacao.TitulosEmCobrancaNoProprioBanco.Any())
                    remessa.LotesDeTitulos.Add(criaLoteDeTitulosEmCobranca(++numeroDoLote, FormaDePagamentoItauVO.TitulosProprioBanco.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TitulosEmCobrancaNoProprioBanco));
                if (autorizacao.TitulosEmCobrancaEmOutrosBancos.Any())
                    remessa.LotesDeTitulos.Add(criaLoteDeTitulosEmCobranca(++numeroDoLote, FormaDePagamentoItauVO.TitulosOutrosBancos.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TitulosEmCobrancaEmOutrosBancos));
            }


            // Example: a TED batch for 3 suppliers has 3 × 2 + 2 = 8 records, and one bill batch
            // of 4 items for a bank other than the two special ones has 4 + 2 = 6. That gives
            // QuantidadeDeLotes 2 and QuantidadeDeRegistros 8 + 6 + 2 = 16. The lot code 9999 and
            // record type 9 are fixed values in this record.
            remessa.Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo()
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = 9999,
                TipoDeRegistro = 9,
                QuantidadeDeLotes = (remessa.LoteDeDepositosProprioBanco == null ? 0 : 1) + (remessa.LoteDeTed == null ? 0 : 1)  + remessa.LotesDeTitulos.Count + (remessa.LoteDePixComChave == null ? 0 : 1) + (remessa.LoteDePixSemChave == null ? 0 : 1),
                QuantidadeDeRegistros = (remessa.LoteDeDepositosProprioBanco == null ? 0 : remessa.LoteDeDepositosProprioBanco.Rodape.QuantidadeDeRegistros) + (remessa.LoteDeTed == null ? 0 : remessa.LoteDeTed.Rodape.QuantidadeDeRegistros) + remessa.LotesDeTitulos.Sum(l => l.Rodape.QuantidadeDeRegistros) + (remessa.LoteDePixComChave == null ? 0 : remessa.LoteDePixComChave.Rodape.QuantidadeDeRegistros) + (remessa.LoteDePixSemChave == null ? 0 : remessa.LoteDePixSemChave.Rodape.QuantidadeDeRegistros) + 2,
                QuantidadeDeContasParaConciliacao = 0,
            };

            // The remittance value is summed from what was actually written into each batch, so
            // any item dropped or grouped differently shows up as a mismatch against the approved
            // amount below.
            var valorDaRemessa = 
                remessa.LotesDeTitulos.Sum(l => l.Rodape.ValorDosPagamentos) +
                (remessa.LoteDeDepositosProprioBanco == null ? 0 : remessa.LoteDeDepositosProprioBanco.Rodape.ValorDosPagamentos) +
                (remessa.LoteDeTed == null ? 0 : remessa.LoteDeTed.Rodape.ValorDosPagamentos) +
                (remessa.LoteDePixComChave == null ? 0 : remessa.LoteDePixComChave.Transferencias.Sum(t => t.SegmentoA.ValorDoPagamento)) +
                (remessa.LoteDePixSemChave == null ? 0 : remessa.LoteDePixSemChave.Transferencias.Sum(t => t.SegmentoA.ValorDoPagamento));

            // This is the final guard: the remittance is returned only when its total equals the
            // authorized amount exactly, otherwise the caller gets both values formatted as
            // currency.
            if (valorDaRemessa != autorizacao.ValorAutorizado)
            {
                // The message lists both totals with two decimals, using the separators of the
                // current culture. Example: approval of 1500.00 against batches adding up to
                // 1450.00 puts both figures in the message, and no remittance is returned.
                var msg = new System.Text.StringBuilder();
                msg.AppendLine("O valor da remessa não confere com o valor autorizado!");
                msg.AppendLine();
                msg.AppendLine($"Valor da remessa: R$ {valorDaRemessa:#,##0.00}");
                msg.AppendLine($"Valor autorizado: R$ {autorizacao.ValorAutorizado:#,##0.00}");
                throw new Exception(msg.ToString());
            }

            // Reached only when every check passed. Batch properties for kinds with no items stay
            // null, and LotesDeTitulos is an empty list when there are no bills.
            return remessa;
        }

        /// <summary>
        /// Builds one deposit batch: a header from the paying account and head office, one A and
        /// one B segment per supplier, then a trailer whose count and total come from the segments
        /// just built. BuildRemessa calls it at most twice, once for same-bank deposits and once
        /// for other banks, each time with its own batch number and payment form code. An empty
        /// item sequence makes First throw, but BuildRemessa only passes non-empty subsets.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeDepositos criaLoteDeDepositosEmContaCorrente(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            // Only the first item decides whether the whole batch is a salary payment, so the
            // batch is assumed to come from a single origin.
            var pagamentoDeSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            // The parameter is read on every call, even when the batch is not a salary batch or
            // the bank is the BancoDoBrasil constant; in those cases its value is ignored.
            var codigoDePagamentoDeSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");

            // TipoDePagamento is decided in this order: the BancoDoBrasil constant always gives
            // 98, otherwise a salary batch gets the configured parameter, and anything else gets
            // 20. Example: a payroll batch on another bank takes the parameter value, while the
            // same batch on the BancoDoBrasil bank still takes 98. Address fields come from the
            // head office checked in BuildRemessa and are truncated to 30, 15 and 20 characters.
            var lote = new RemessaDePagamentosDTO.LoteDeDepositos()
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo ? 98 : pagamentoDeSalario ? codigoDePagamentoDeSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = string.Empty,
                    Historico = string.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla,
                },
            };

            // Items are grouped by supplier so each supplier receives a single deposit carrying
            // the sum of its authorized amounts.
            var itensPorFornecedor = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);
            // Record numbers restart at 1 in every batch and advance by two per supplier, A then
            // B.
            lote.Depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();
            var numeroDoRegistro = 0;
            // The lookup keeps suppliers in the order they first appear. Example: items for
            // supplier 7 (100.00), supplier 9 (50.00) and supplier 7 again (30.00) give two
            // deposits. Supplier 7 gets 130.00 with records 1 and 2, then supplier 9 gets 50.00
            // with records 3 and 4.
            foreach (var itensDeUmFornecedor in itensPorFornecedor)
            {
                // Supplier data is read from the group's first item only, so every item in a group
                // is expected to carry the same supplier.
                var fornecedor = itensDeUmFornecedor.First().ContaAPagar.Fornecedor;
                // A supplier with no registered bank account stops the whole remittance; when
                // several are registered, the first one is used.
                if (fornecedor.ContasCorrentes == null || !fornecedor.ContasCorrentes.Any())
                    throw new Exception($"O fornecedor {fornecedor.Nome} não possui conta corrente cadastrada!");

                var contaCorrenteDoFornecedor = fornecedor.ContasCorrentes.First();

                // Segment A carries the payment. The clearing code is 0 when the payment form code
                // equals 1 and 18 otherwise. The currency tag is REA only when the paying bank is
                // the Itau constant. The payer document number joins authorization id and supplier
                // id with a slash, e.g. 42/7. Segment B repeats the supplier's registration and
                // address, sums the group's principal, discounts, interest and fines, and takes
                // the earliest due date in the group.
                var deposito = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito()
                {
                    SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA()
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++numeroDoRegistro,
                        Segmento = "A",
                        TipoDeMovimento = 0,
                        CodigoDaInstrucao = 0,
                        CodigoDaCamaraCentralizadora = formaDePagamento == 1 ? 0 : 18,
                        CodigoDoBancoFavorecido = contaCorrenteDoFornecedor.Banco.Codigo.ToInt(),
                        CodigoDaAgenciaFavorecida = contaCorrenteDoFornecedor.CodigoAgenciaSemDigitoVerificador,
                        DigitoVerificadorDaAgenciaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaAgencia,
                        NumeroDaContaFavorecida = contaCorrenteDoFornecedor.NumeroContaSemDigitoVerificador,
                        DigitoVerificadorDaContaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaConta,
                        DigitoVerificadorDaAgenciaContaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaAgenciaConta,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                        NomeDoFavorecido = fornecedor.Nome,
                        NumeroDoDocumentoDoPagador = $"{itensDeUmFornecedor.First().IdAutorizacao}/{itensDeUmFornecedor.First().ContaAPagar.IdFornecedor}",
                        DataDePagamento = dataDePagamento,
                        TipoDeMoeda = (contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo) ? "REA" : "BRL",
                        QuantidadeDeMoeda = 0,
                        ValorDoPagamento = itensDeUmFornecedor.Sum(i => i.ValorAutorizado),
                        CodigoDaFinalidade = 5,
                        AvisoAoFavorecido = 0,
                    },
                    SegmentoB = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoB()
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++numeroDoRegistro,
                        Segmento = "B",
                        TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                        EnderecoDoFavorecido = fornecedor.Logradouro.Truncate(30),
                        NumeroDoLocal = fornecedor.Numero.ToInt(),
                        ComplementoDoEndereco = fornecedor.Complemento.Truncate(15),
                        Bairro = fornecedor.Bairro.Truncate(15),
                        NomeDaCidade = fornecedor.Municipio.Nome.Truncate(20),
                        Cep = fornecedor.Cep.ToInt(),
                        SiglaDoEstado = fornecedor.Municipio.Estado.Sigla,
                        Email = fornecedor.EmailNotificacaoPagamentos,
                        DataDeVencimento = itensDeUmFornecedor.Min(i => i.ContaAPagar.DataVencimento),
                        ValorDoDocumento = itensDeUmFornecedor.Sum(i => i.ContaAPagar.ValorPrincipal),
                        ValorDoAbatimento = 0,
                        ValorDoDesconto = itensDeUmFornecedor.Sum(i => i.ContaAPagar.ValorDosDescontos),
                        ValorDaMora = itensDeUmFornecedor.Sum(i => i.ContaAPagar.ValorDosJurosProvisionados),
                        ValorDaMulta = itensDeUmFornecedor.Sum(i => i.ContaAPagar.ValorDaMulta),
                        CodigoDoDocumentoDoFavorecido = string.Empty,
                        AvisoAoFavorecido = 0,
                    },
                };
                lote.Depositos.Add(deposito);
            }

            // Example: three suppliers give 3 × 2 + 2 = 8 records. ValorDosPagamentos sums the
            // segment A values, and this is the figure BuildRemessa adds to the remittance total.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote()
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = lote.Depositos.Count * 2 + 2,
                ValorDosPagamentos = lote.Depositos.Sum(d => d.SegmentoA.ValorDoPagamento),
            };
            return lote;
        }
        /// <summary>
        /// Builds a Pix batch in which each supplier is reached by its registered key: the same
        /// header as the deposit batch, one A and one B segment per supplier, then a trailer. The
        /// payee bank code comes from the supplier's Pix data rather than from its accounts, so no
        /// bank account is needed here.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTransferenciasPix criaLoteDeTransferenciasPixComChave(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            // Only the first item decides whether the whole batch is a salary payment, so the
            // batch is assumed to come from a single origin.
            var pagamentoDeSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            // As in the deposit batch, this value is used only when the bank is not the
            // BancoDoBrasil constant and the first item comes from payroll.
            var codigoDePagamentoDeSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");

            // Filled field for field like the deposit batch header, including the TipoDePagamento
            // order. A change to the header layout has to be repeated in each of the four
            // builders.
            var lote = new RemessaDePagamentosDTO.LoteDeTransferenciasPix()
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo ? 98 : pagamentoDeSalario ? codigoDePagamentoDeSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = string.Empty,
                    Historico = string.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla,
                },
            };

            // Items are grouped by supplier so each supplier receives one Pix transfer for the sum
            // of its authorized amounts.
            var itensPorFornecedor = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);
            // Grouping follows supplier id in order of first appearance; record numbers restart at
            // 1 and rise by two per supplier.
            lote.Transferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();
            var numeroDoRegistro = 0;
            foreach (var itensDeUmFornecedor in itensPorFornecedor)
            {
                // The three checks below run per supplier, so the first supplier with incomplete
                // Pix data aborts the build before later suppliers are looked at.
                var fornecedor = itensDeUmFornecedor.First().ContaAPagar.Fornecedor;
                // The key, the key type and the target bank must all be present; any one missing
                // stops the whole remittance.
                if (string.IsNullOrWhiteSpace(fornecedor.DadosPix.Chave))
                    throw new Exception($"O fornecedor {fornecedor.Nome} não possui chave pix cadastrada!");
                if (string.IsNullOrWhiteSpace(fornecedor.DadosPix.TipoDeChave))
                    throw new Exception($"Tipo de chave pix não informada para o fornecedor {fornecedor.Nome}!");
                // Presence of the bank is checked through IdBanco, while segment A reads the code
                // through DadosPix.Banco.
                if (!fornecedor.DadosPix.IdBanco.HasValue)
                    throw new Exception($"Banco para envio do pix não informado para o fornecedor {fornecedor.Nome}!");

                // Created empty and filled one segment at a time. Both segments share codigoDoLote
                // and take consecutive record numbers.
                var transferencia = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix();
                // Every supplier in this batch gets clearing code 9 and transfer type "04". The
                // amount is the sum of the group's authorized values, e.g. 100.00 and 30.00 for
                // one supplier give 130.00.
                transferencia.SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 3,
                    NumeroDoRegistro = ++numeroDoRegistro,
                    Segmento = "A",
                    TipoDeMovimento = 0,
                    CodigoDaCamaraCentralizadora = 9,
                    CodigoDoBancoFavorecido = fornecedor.DadosPix.Banco.Codigo.ToInt(),
                    NomeDoFavorecido = fornecedor.Nome,
                    NumeroDoDocumentoDoPagador = $"{itensDeUmFornecedor.First().IdAutorizacao}/{itensDeUmFornecedor.First().ContaAPagar.IdFornecedor}",
                    DataDePagamento = dataDePagamento,
                    TipoDeMoeda = (contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo) ? "REA" : "BRL",
                    TipoDeTransferencia = "04",
                    ValorDoPagamento = itensDeUmFornecedor.Sum(i => i.ValorAutorizado),
                    InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDaFinalidade = 5,
                    AvisoAoFavorecido = 0,
                };
                // The transaction id is the Base64 form of a new random GUID's 16 bytes: 24
                // characters ending in "==". Rebuilding the same authorization therefore yields
                // different ids. Only the part of the stored key before the first semicolon is
                // sent, so a key stored as "abc;def" goes out as "abc" and a key without a
                // semicolon goes out whole.
                transferencia.SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 3,
                    NumeroDoRegistro = ++numeroDoRegistro,
                    Segmento = "B",
                    TipoDeChave = fornecedor.DadosPix.TipoDeChave,
                    TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                    InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                    UidTransacao = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                    InformacaoEntreUsuarios = null,
                    ChavePix = fornecedor.DadosPix.Chave.Split(';').First()
                };
                lote.Transferencias.Add(transferencia);
            }


            // Example: four suppliers give 4 × 2 + 2 = 10 records whatever the bank; only the
            // keyless Pix trailer counts differently for the Itau constant.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote()
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = lote.Transferencias.Count * 2 + 2,
                ValorDosPagamentos = lote.Transferencias.Sum(d => d.SegmentoA.ValorDoPagamento),
            };
            return lote;
        }

        /// <summary>
        /// Builds a Pix batch in which suppliers are reached by bank account instead of key. Header
        /// and grouping match the keyed builder, but segment A takes bank, agency and account from
        /// the supplier's first registered account, and the transfer type from tipoDeTransferencia.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTransferenciasPix criaLoteDeTransferenciasPixSemChave(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            // Only the first item decides whether the whole batch is a salary payment, so the
            // batch is assumed to come from a single origin.
            var pagamentoDeSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            var codigoDePagamentoDeSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");

            // This builder receives the same Pix payment form code as the keyed one, so only the
            // segments tell the two batches apart.
            var lote = new RemessaDePagamentosDTO.LoteDeTransferenciasPix()
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo ? 98 : pagamentoDeSalario ? codigoDePagamentoDeSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = string.Empty,
                    Historico = string.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla,
                },
            };

            // Items are grouped by supplier so each supplier receives one transfer for the sum of
            // its authorized amounts.
            var itensPorFornecedor = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);
            lote.Transferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();
            var numeroDoRegistro = 0;
            // Each supplier group yields one transfer. With suppliers 7, 9, 7 in item order,
            // supplier 7 gets records 1 and 2 and supplier 9 gets records 3 and 4.
            foreach (var itensDeUmFornecedor in itensPorFornecedor)
            {
                var fornecedor = itensDeUmFornecedor.First().ContaAPagar.Fornecedor;
                // Pix without a key routes by the supplier's bank account, so a registered account
                // is required; the first one is used.
                if (fornecedor.ContasCorrentes == null || !fornecedor.ContasCorrentes.Any())
                    throw new Exception($"O fornecedor {fornecedor.Nome} não possui conta corrente cadastrada!");

                var contaCorrenteDoFornecedor = fornecedor.ContasCorrentes.First();

                // Segment A sends the account details and a transfer type taken from the account
                // kind: a "Poupança" account gives "03" and a blank kind gives "01". Segment B
                // sends two spaces as key type and an empty key, because no key is used, plus a
                // fresh random transaction id.
                var transferencia = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix()
                {
                    SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA()
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++numeroDoRegistro,
                        Segmento = "A",
                        TipoDeMovimento = 0,
                        CodigoDaCamaraCentralizadora = 9,
                        CodigoDoBancoFavorecido = contaCorrenteDoFornecedor.Banco.Codigo.ToInt(),
                        CodigoDaAgenciaFavorecida = contaCorrenteDoFornecedor.CodigoAgenciaSemDigitoVerificador,
                        DigitoVerificadorDaAgenciaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaAgencia,
                        NumeroDaContaFavorecida = contaCorrenteDoFornecedor.NumeroContaSemDigitoVerificador,
                        DigitoVerificadorDaContaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaConta,
                        DigitoVerificadorDaAgenciaContaFavorecida = contaCorrenteDoFornecedor.DigitoVerificadorDaAgenciaConta,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                        NomeDoFavorecido = fornecedor.Nome,
                        NumeroDoDocumentoDoPagador = $"{itensDeUmFornecedor.First().IdAutorizacao}/{itensDeUmFornecedor.First().ContaAPagar.IdFornecedor}",
                        DataDePagamento = dataDePagamento,
                        TipoDeMoeda = (contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo) ? "REA" : "BRL",
                        TipoDeTransferencia = tipoDeTransferencia(contaCorrenteDoFornecedor.TipoDeConta),
                        ValorDoPagamento = itensDeUmFornecedor.Sum(i => i.ValorAutorizado),
                        CodigoDaFinalidade = 5,
                        AvisoAoFavorecido = 0,
                    },
                    SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB()
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++numeroDoRegistro,
                        Segmento = "B",
                        TipoDeChave = new string(' ', 2),
                        TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.RemoveNonNumericChars(),
                        UidTransacao = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                        InformacaoEntreUsuarios = null,
                        ChavePix = string.Empty
                    },
                };
                lote.Transferencias.Add(transferencia);
            }

            // Example with three transfers: for the Itau constant the count is 3 + 2 = 5, and for
            // any other bank it is 3 × 2 + 2 = 8. Segments are built the same way for every bank;
            // only this count differs.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote()
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                // Itau: header lote + lote + trailer lote
                QuantidadeDeRegistros = (contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo) ? (lote.Transferencias.Count + 2) : (lote.Transferencias.Count * 2 + 2),
                ValorDosPagamentos = lote.Transferencias.Sum(d => d.SegmentoA.ValorDoPagamento),
            };
            return lote;
        }

        /// <summary>
        /// Builds a bill batch with one J segment per authorization item rather than per supplier,
        /// then a trailer. It does not read the salary parameter, so TipoDePagamento is 98 for the
        /// BancoDoBrasil constant and 20 otherwise.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTitulos criaLoteDeTitulosEmCobranca(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            var lote = new RemessaDePagamentosDTO.LoteDeTitulos()
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo ? 98 : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.RemoveNonNumericChars(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = string.Empty,
                    Historico = string.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla,
                },
            };

            // The counter rises by one per bill, so records run 1, 2, 3 with no B segments.
            var numeroDoRegistro = 0;
            lote.TitulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();
            // Bills are not grouped: each payable item becomes its own J segment, because each
            // carries its own barcode.
            foreach (var item in itens)
            {
                // A bill without a barcode cannot be paid through the file, so it stops the whole
                // remittance.
                if (string.IsNullOrEmpty(item.ContaAPagar.CodigoDeBarras))
                    throw new Exception($"Título {item.ContaAPagar.Id} sem código de barras!");

                // Incremented only after the barcode check, so a bill that passes always gets the
                // next number in sequence.
                numeroDoRegistro++;
                // Nominal and paid values are both the item's authorized value, with zero
                // discounts and surcharges. SeuNumero joins authorization id and payable id, e.g.
                // 42/315. The registration type is written as the string "2" or "1". The
                // registration number is passed as stored, without the digit-only stripping the
                // other batches apply. No final beneficiary is sent.
                var titulo = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca()
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 3,
                    NumeroDoRegistro = numeroDoRegistro,
                    Segmento = "J",
                    TipoDeMovimento = 0,
                    CodigoDaInstrucao = 0,
                    NomeDoFavorecido = item.ContaAPagar.Fornecedor.Nome,
                    DataDeVencimento = item.ContaAPagar.DataVencimento,
                    ValorNominalDoTitulo = item.ValorAutorizado,
                    ValorDosDescontos = 0,
                    ValorDosAcrescimos = 0,
                    DataDePagamento = dataDePagamento,
                    ValorDoPagamento = item.ValorAutorizado,
                    SeuNumero = $"{item.IdAutorizacao}/{item.IdContaAPagar}",
                    CodigoDeBarras = item.ContaAPagar.CodigoDeBarras,
                    CodigoDaMoeda = 9,
                    TipoDeInscricaoDoFavorecido = item.ContaAPagar.Fornecedor.IsPessoaJuridica ? "2" : "1",
                    InscricaoDoFavorecido = item.ContaAPagar.Fornecedor.CnpjCpf,
                    TipoDeInscricaoDoBeneficiarioFinal = "0",
                    InscricaoDoBeneficiarioFinal = null,
                    NomeDoBeneficiarioFinal = null,
                };
                lote.TitulosEmCobranca.Add(titulo);
            }

            // Only one J segment per bill is built for every bank, but the count is doubled for
            // the BancoDoBrasil and Itau constants. Example: 4 bills give 4 × 2 + 2 = 10 there and
            // 4 + 2 = 6 for other banks. The total is the sum of authorized values, which
            // BuildRemessa compares with the approved amount.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote()
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = ((contaCorrente.Banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo) || (contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo)) ? (lote.TitulosEmCobranca.Count * 2 + 2) : lote.TitulosEmCobranca.Count + 2,
                ValorDosPagamentos = lote.TitulosEmCobranca.Sum(d => d.ValorDoPagamento),
            };
            return lote;
        }

        /// <summary>
        /// Maps the supplier's account kind to a transfer type; a blank or unrecognized kind falls
        /// back to "01", so only "Poupança" and "Salário" change the result.
        /// </summary>
        private string tipoDeTransferencia(string tipoDeContaCorrenteDeFornecedor)
        {
            // 01 - Crédito em conta corrente; 03 – Crédito em Conta Poupança; PG – Pagamento de Salário.

            if (string.IsNullOrWhiteSpace(tipoDeContaCorrenteDeFornecedor))
                return "01";
            else if (tipoDeContaCorrenteDeFornecedor == "Corrente")
                return "01";
            else if (tipoDeContaCorrenteDeFornecedor == "Poupança")
                return "03";
            else if (tipoDeContaCorrenteDeFornecedor == "Salário")
                return "PG";
            else
                return "01";
        }
    }
}
