/*
 * Moves an advance balance from one supplier advance account to another in two steps. Transfere
 * checks the origin balance on the transfer date and returns a pair of unsaved movements. The
 * first is a credit "Baixa" on the origin, and the second is a matching debit on the destination;
 * both share the same date, timestamp, history, crop year and user. Contabiliza then turns such a
 * pair into two balanced accounting entries. It routes them through a mutual-loan contract's
 * accounts when the two accounts belong to different companies and an active contract exists, and
 * otherwise through the parametrized transfers account. Both methods use the repository taken from
 * the origin account.
 */
using Domain.ContabilidadeGerencial;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace Domain.Financeiro
{
    public class TransferenciaDeAdiantamentoAFornecedorBO : BasicBO
    {
        /// <summary>
        /// These fields are set once in the constructor and shared by Transfere and Contabiliza.
        /// </summary>
        readonly ContaDeAdiantamentoBO contaDeOrigem;
        readonly ContaDeAdiantamentoBO contaDeDestino;
        readonly DateTime data;
        readonly decimal valor;

        public TransferenciaDeAdiantamentoAFornecedorBO(ContaDeAdiantamentoBO contaDeOrigem, ContaDeAdiantamentoBO contaDeDestino, DateTime data, decimal valor)
        {
            this.contaDeOrigem = contaDeOrigem;
            this.contaDeDestino = contaDeDestino;
            this.data = data;
            this.valor = valor;
            // The origin account must not be null here, because its Repositorio becomes the one
            // used for every query and for every object created later.
            repositorio = contaDeOrigem.Repositorio;
        }

        public List<AdiantamentoAFornecedorBO> Transfere()
        {
            //verifica o saldo suficiente
            decimal saldoDoAdiantamento = repositorio.ContasDeAdiantamento.ConsultaSaldo(contaDeOrigem.Id, data);
            // The check is strict. With a balance of 100, a transfer of 100 proceeds, while 100.01
            // throws.
            if (saldoDoAdiantamento < valor)
                throw new Exception("Saldo insuficiente!");

            //adiantamentos
            List<AdiantamentoAFornecedorBO> listadeAdiantamentos = new List<AdiantamentoAFornecedorBO>();

            //ano agricola
            AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.ConsultaAno(data);

            // The crop year is looked up by the transfer date, and the transfer stops with an
            // exception when none matches.
            if (anoAgricola == null)
                throw new Exception("Ano não cadastrado!");
            anoAgricola.Repositorio = repositorio;

            //adiantamento de origem
            AdiantamentoAFornecedorBO adiantamentoOrigem = new AdiantamentoAFornecedorBO
            {
                Data = data,
                DataEHora = DateTime.Now,
                Historico = ("TRANSFERÊNCIA DE ADIANTAMENTO DE " + contaDeOrigem.Fornecedor.Nome + " PARA " + contaDeDestino.Fornecedor.Nome).Truncate(150).ToUpper(),
                IdAnoAgricola = anoAgricola.Id,
                IdContaDeAdiantamento = contaDeOrigem.Id,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Natureza = "CREDITO",
                Repositorio = repositorio,
                Tipo = "Baixa",
                Valor = valor,
                ValorCredito = valor,
            };

            listadeAdiantamentos.Add(adiantamentoOrigem);

            //adiantamento de destino
            AdiantamentoAFornecedorBO adiantamentoDestino = new AdiantamentoAFornecedorBO
            {
                Data = adiantamentoOrigem.Data,
                DataEHora = adiantamentoOrigem.DataEHora,
                Historico = adiantamentoOrigem.Historico,
                IdAnoAgricola = adiantamentoOrigem.IdAnoAgricola,
                IdContaDeAdiantamento = contaDeDestino.Id,
                IdUsuario = adiantamentoOrigem.IdUsuario,
                Natureza = "DEBITO",
                Repositorio = repositorio,
                Tipo = "Outros",
                Valor = valor,
                ValorDebito = valor
            };

            listadeAdiantamentos.Add(adiantamentoDestino);

            return listadeAdiantamentos;
        }

        /// <summary>
        /// Builds two entries, each with one debit and one credit of the same value. The first uses
        /// baixa.Data and baixa.Id under the origin company, and the second uses the destination
        /// movement's data under its company. Both movements must have a non-null
        /// ContaDeAdiantamento. IdOrigem takes whatever Id each movement holds when this runs.
        /// </summary>
        public List<LancamentoContabilBO> Contabiliza(AdiantamentoAFornecedorBO baixa, AdiantamentoAFornecedorBO adiantamentoDestino)
        {
            List<LancamentoContabilBO> retorno = new List<LancamentoContabilBO>();

            //verifica se o contrato de mútuo existe
            ContratoDeMutuoBO contratoDeMutuo =
                contaDeOrigem.IdEmpresa == contaDeDestino.IdEmpresa ?
                null : repositorio.ContratosDeMutuo.ConsultaContrato(contaDeOrigem.IdEmpresa, contaDeDestino.IdEmpresa);

            if (contratoDeMutuo != null)
                contratoDeMutuo.Repositorio = repositorio;
            const string nomeDaContaContabilDeParametrizacao = "CONTA_CONTABIL_TRANSFERENCIAS";
            ContaContabilBO contaParametrizada = repositorio.ContasContabeis.ConsultaContaParametrizada(nomeDaContaContabilDeParametrizacao);
            // The parametrized account is required even when an active contract will supply both
            // counter accounts.
            if (contaParametrizada == null)
            {
                throw new Exception("Conta contábil de transferências não encontrada!");
            }

            //baixa de origem
            //débito na conta do cedente, crédito na conta do titular da baixa
            LancamentoContabilBO lancamentoContabilBaixaDeOrigem = new LancamentoContabilBO
            {
                DataReferencia = baixa.Data,
                Historico = baixa.Historico,
                IdAnoAgricola = baixa.IdAnoAgricola,
                IdEmpresa = baixa.ContaDeAdiantamento.IdEmpresa,
                IdOrigem = baixa.Id,
                NumeroDocumento = baixa.NumeroDocumento,
                Origem = "Adiantamento",
                Repositorio = repositorio,
                Valor = baixa.Valor,
            };
            //débito do cedente
            LancamentoContabilBO.Partida partidaDebitoNaParametrizada = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contratoDeMutuo != null && contratoDeMutuo.Ativo? contratoDeMutuo.IdContaContabilCedente : contaParametrizada.Id,
                ValorDebito = baixa.Valor
            };
            lancamentoContabilBaixaDeOrigem.AdicionaPartida(partidaDebitoNaParametrizada);
            //crédito do titular da baixa
            LancamentoContabilBO.Partida partidaCreditoNoTitularNaBaixa = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = baixa.ContaDeAdiantamento.IdTitular,
                IdContaContabil = baixa.ContaDeAdiantamento.IdContaContabil,
                ValorCredito = baixa.Valor
            };
            lancamentoContabilBaixaDeOrigem.AdicionaPartida(partidaCreditoNoTitularNaBaixa);
            retorno.Add(lancamentoContabilBaixaDeOrigem);

            //adicionamento de destino
            //débito no titular do adiantamento de destino, crédito na conta do favorecido
            LancamentoContabilBO lancamentoContabilAdiantamentoDeDestino = new LancamentoContabilBO
            {
                DataReferencia = adiantamentoDestino.Data,
                Historico = adiantamentoDestino.Historico,
                IdAnoAgricola = adiantamentoDestino.IdAnoAgricola,
                IdEmpresa = adiantamentoDestino.ContaDeAdiantamento.IdEmpresa,
                IdOrigem = adiantamentoDestino.Id,
                NumeroDocumento = adiantamentoDestino.NumeroDocumento,
                Origem = "Adiantamento",
                Repositorio = repositorio,
                Valor = adiantamentoDestino.Valor,
            };
            //débito no titular
            LancamentoContabilBO.Partida partidaDebitoNoTitularNoAdiantamento = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = adiantamentoDestino.ContaDeAdiantamento.IdTitular,
                IdContaContabil = adiantamentoDestino.ContaDeAdiantamento.IdContaContabil,
                ValorDebito = adiantamentoDestino.Valor
            };
            lancamentoContabilAdiantamentoDeDestino.AdicionaPartida(partidaDebitoNoTitularNoAdiantamento);
            //crédito no favorecido no adiantamento
            LancamentoContabilBO.Partida partidaCreditoNaParametrizadaNoAdiantamento = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contratoDeMutuo != null && contratoDeMutuo.Ativo ? contratoDeMutuo.IdContaContabilFavorecido : contaParametrizada.Id,
                ValorCredito = adiantamentoDestino.Valor
            };
            lancamentoContabilAdiantamentoDeDestino.AdicionaPartida(partidaCreditoNaParametrizadaNoAdiantamento);
            retorno.Add(lancamentoContabilAdiantamentoDeDestino);

            return retorno;
        }
    }
}
