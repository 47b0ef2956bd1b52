/*
 * Checks values that transfer objects derive from their own fields, and the factory's proportional
 * split. The objects are a grain contract with its negotiated value and balance, an accounting
 * classification scaled to a new total, an entry's debit and credit lines, an instalment rule's
 * flags and a manifest's issuer type. Each test builds its objects in memory and asserts only on
 * computed properties, so none of them needs the database fixture.
 */
using System.Collections.Generic;
using Constants.Constants;
using Constants.Enumeration;
using Constants.VO;
using DataTransfer.DTO;
using DataTransfer.Factory;
using Xunit;

namespace Tests.DataTransfer
{
    public class ValoresCalculadosTests
    {
        [Fact]
        public void AGrainContractAtAPriceToBeFixedHasNoValueYet()
        {
            // Worked numbers: value 30000 × 120.50 = 60250.00; balance 30000 − 12000 delivered −
            // 3000 in transit = 15000, and 15000 of 30000 is 50.00 percent, so volume in transit
            // counts as no longer to deliver.
            var contrato = new ContratoDeVendaDeGraosDTO { Tipo = TipoDeContratoDeVendaDeGraos.PrecoFixo, VolumeNegociado = 30000, VolumeEntregue = 12000, VolumeEmTransito = 3000, PrecoDeVenda = 120.50M };

            Assert.Equal(60250.00M, contrato.ValorNegociado);
            Assert.Equal(15000, contrato.SaldoAEntregar);
            Assert.Equal(50.00M, contrato.SaldoAEntregarEmPercentagem);

            // Switching the type to a price to be fixed makes the negotiated value null and the
            // price text the "A fixar" label, even though the sale price is still set.
            contrato.Tipo = TipoDeContratoDeVendaDeGraos.PrecoAFixar;
            Assert.Null(contrato.ValorNegociado);
            Assert.Equal("A fixar", contrato.TextoPreco);
        }

        [Fact]
        public void AValueIsSpreadOverAClassificationInProportionAndTheRoundingGoesToTheLastItem()
        {
            // Three equal items of 100 each make a base of 300 whose proportions are 1/3 apiece.
            var baseDaClassificacao = new ClassificacaoContabilDTO
            {
                IdEmpresa = 1,
                Itens = new List<ClassificacaoContabilDTO.Item>
                {
                    new ClassificacaoContabilDTO.Item { IdContaContabil = 10, Valor = 100 },
                    new ClassificacaoContabilDTO.Item { IdContaContabil = 11, Valor = 100 },
                    new ClassificacaoContabilDTO.Item { IdContaContabil = 12, Valor = 100 }
                }
            };

            // Spreading 10.00 over three equal shares gives 3.333… each; the first two round to
            // 3.33, and the last takes 10.00 − 6.66 = 3.34, so the total stays exact.
            var classificacao = new ClassificacaoContabilFactory().Cria(baseDaClassificacao, 10.00M);

            Assert.Equal(new[] { 3.33M, 3.33M, 3.34M }, classificacao.Itens.ConvertAll(i => i.Valor));
            Assert.Equal(10.00M, classificacao.ValorTotal);
            // The last item keeps its account, so the rounding remainder lands on account 12 and
            // accounts are not reordered.
            Assert.Equal(12, classificacao.Itens[2].IdContaContabil);
            // The base still totals 300, so building the scaled classification leaves the given
            // one unchanged.
            Assert.Equal(300M, baseDaClassificacao.ValorTotal);
        }

        [Fact]
        public void AnEntrySplitsItsLinesIntoDebitsAndCredits()
        {
            // Lines with only a debit value count as debits and the one with only a credit as a
            // credit; 70 + 30 debited balance the 100 credited.
            var lancamento = new LancamentoContabilDTO();
            lancamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 1, ValorDebito = 70 });
            lancamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 2, ValorDebito = 30 });
            lancamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 3, ValorCredito = 100 });

            Assert.Equal(2, lancamento.Debitos.Count);
            Assert.Equal(3, Assert.Single(lancamento.Creditos).IdContaContabil);
        }

        /// <summary>
        /// Each row pairs a non-working-day treatment and a remainder adjustment with the flags
        /// expected; neither row keeps non-working days, and the two remainder flags are opposites
        /// in both rows.
        /// </summary>
        [Theory]
        [InlineData(FormasDeTratamentoDeDiasNaoUteisEnum.Antecipar, FormasDeAjusteDeRestoDeDivisaoEnum.AjustarPrimeiraParcela, true, false, true)]
        [InlineData(FormasDeTratamentoDeDiasNaoUteisEnum.Postecipar, FormasDeAjusteDeRestoDeDivisaoEnum.AjustarUltimaParcela, false, true, false)]
        public void AnInstalmentRuleReportsHowItTreatsNonWorkingDaysAndRemainders(FormasDeTratamentoDeDiasNaoUteisEnum dias, FormasDeAjusteDeRestoDeDivisaoEnum resto, bool antecipa, bool posterga, bool restoNaPrimeira)
        {
            var regra = new RegraDeParcelamentoDTO { FormaDeTratamentoDeDiasNaoUteis = dias, FormaDeAjusteDeRestoDeDivisao = resto };

            Assert.Equal(antecipa, regra.IsAnteciparDiasNaoUteis);
            Assert.Equal(posterga, regra.IsPosteciparDiasNaoUteis);
            Assert.False(regra.IsManterDiasNaoUteis);
            Assert.Equal(restoNaPrimeira, regra.IsAjustarRestoNaPrimeiraParcela);
            Assert.Equal(!restoNaPrimeira, regra.IsAjustarRestoNaUltimaParcela);
        }

        [Fact]
        public void AManifestOfAGlobalizedCTeIssuerHasTheStandardCodeThreeAndCarriesThirdPartyCargo()
        {
            // Issuer type 3 must map to the globalized CT-e service provider as the very same
            // instance, and a manifest with that issuer reads as carrying third-party cargo, not
            // its own.
            var mdfe = new MDFeDTO { TipoDoEmitente = 3 };

            Assert.Same(TipoDeEmitenteDeMDFeVO.PrestadorDeServicoCTeGlobalizado, TipoDeEmitenteDeMDFeVO.Indicador(3));
            Assert.True(mdfe.IsCargaDeTerceiros);
            Assert.False(mdfe.IsCargaPropria);
        }
    }
}
