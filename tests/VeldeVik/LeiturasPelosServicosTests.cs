/*
 * Two read-side tests seed rows, call a read through the service layer and check what comes back.
 * The livestock test parses the JSON held in the API response's Dados. The sales test reads the
 * DTO returned by VendasService. In both, seeding runs in a single NoBanco call before the service
 * is called.
 */
using System;
using System.IO;
using System.Text;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.Vendas;
using Newtonsoft.Json.Linq;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// What the readers give back, read through the services: the cost centre of
    /// each animal's location and the accounts of a sales invoice's items.
    /// </summary>
    [Collection("MariaDB")]
    public class LeiturasPelosServicosTests
    {
        [Fact]
        public void ODesempenhoPorAnimalTemOCentroDeCustoDoLocalDoUltimoMovimento()
        {
            var idCentro = Ambiente.NoBanco(db =>
            {
                // Two locations, one animal; the animal is moved to the first location and then to
                // the second.
                var locais = new[] { new LocalDePecuariaEntity { IdEmpresa = 1, Nome = "PASTO 19A", Ativo = true }, new LocalDePecuariaEntity { IdEmpresa = 1, Nome = "PASTO 19B", Ativo = true } };
                var animal = new AnimalEntity { Codigo = "BOI-19-1", Categoria = "BOI" };
                db.GetTable<LocalDePecuariaEntity>().InsertAllOnSubmit(locais);
                db.GetTable<AnimalEntity>().InsertOnSubmit(animal);
                db.SubmitChanges();
                // Origem "Local de pecuária" together with IdOrigem ties each cost centre to its
                // location.
                var centros = new[] { new CentroDeCustoEntity { Nome = "PASTO 19A", Ativo = true, Origem = "Local de pecuária", IdOrigem = locais[0].Id }, new CentroDeCustoEntity { Nome = "PASTO 19B", Ativo = true, Origem = "Local de pecuária", IdOrigem = locais[1].Id } };
                // Both movement dates fall inside the July 2031 range that is queried, and the
                // later one, 5 July, is at location 19B.
                var movimentos = new[] { new MovimentoDeRebanhoEntity { Data = new DateTime(2031, 7, 1), IdLocal = locais[0].Id, IdTipoDeMovimento = 2 }, new MovimentoDeRebanhoEntity { Data = new DateTime(2031, 7, 5), IdLocal = locais[1].Id, IdTipoDeMovimento = 10 } };
                db.GetTable<CentroDeCustoEntity>().InsertAllOnSubmit(centros);
                db.GetTable<MovimentoDeRebanhoEntity>().InsertAllOnSubmit(movimentos);
                db.SubmitChanges();
                foreach (var movimento in movimentos)
                    db.GetTable<ItemDeMovimentoDeRebanhoEntity>().InsertOnSubmit(new ItemDeMovimentoDeRebanhoEntity { IdMovimento = movimento.Id, IdAnimal = animal.Id, Peso = 300m, Valor = 3000m });
                // The second centre is the one expected, since it belongs to the location of the
                // last movement.
                return centros[1].Id;
            });

            var resposta = new global::VeldeVik.services.PecuariaAPIService().ListaDesempenhoPorAnimal(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes("{\"DataInicial\":\"2031-07-01T00:00:00\",\"DataFinal\":\"2031-07-31T00:00:00\"}")));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            var dados = JObject.Parse(resposta.Dados);
            // Only the later location's centre may appear, even though the animal also passed
            // through 19A within the period.
            Assert.Equal(new[] { idCentro }, dados["IdsCentrosDeCustos"].ToObject<int[]>());
            // The per-centre counts are keyed by the centre id written as a string.
            Assert.Equal(1, (int)dados["NumerosDeAnimaisPorCentroDeCusto"][idCentro.ToString()]);
        }

        [Fact]
        public void ANotaFiscalDeSaidaLidaTrazAsContasDosItens()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA CONTAS 19", Natureza = "JURIDICA", Ativa = true };
                var contas = new[] { new ContaContabilEntity { CodigoReduzido = 19101, Classificacao = "3.1.91", Nome = "RECEITA 19", Natureza = "C", Grau = 3, Ativa = true }, new ContaContabilEntity { CodigoReduzido = 19102, Classificacao = "1.1.92", Nome = "CLIENTES 19", Natureza = "D", Grau = 3, Ativa = true } };
                var unidade = new UnidadeDeNegocioEntity { Nome = "FAZENDA 19" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.SubmitChanges();

                // Saved as the service saves a sales invoice: through its repository.
                var repositorio = new Repositorio();
                // The repository is set on the business object before items are added and the
                // object is saved.
                var nota = new NotaFiscalDeSaidaBO { IdEmpresa = empresa.Id, NumeroNotaFiscal = "1901", DataDeEmissao = new DateTime(2026, 3, 10), TipoDeNotaFiscal = 1, ValorLiquido = 100m, Repositorio = repositorio };
                // The credit codification carries both an account and a business unit; the debit
                // codification carries an account only.
                nota.AdicionaItem(new NotaFiscalDeSaidaBO.Item { Quantidade = 1m, ValorTotal = 100m, ValorLiquido = 100m,
                    CodificacaoDoCredito = new CodificacaoContabilBO { IdContaContabil = contas[0].Id, IdUnidadeDeNegocio = unidade.Id },
                    CodificacaoDoDebito = new CodificacaoContabilBO { IdContaContabil = contas[1].Id } });
                repositorio.NotasFiscaisDeSaida.Salva(nota);
                // Salva queues the invoice; SubmitChanges writes it, and nota.Id is read only
                // after that.
                repositorio.SubmitChanges();
                return new[] { nota.Id, contas[0].Id, unidade.Id, contas[1].Id };
            });

            var item = new global::VeldeVik.services.VendasService().ConsultaNotaFiscalDeSaida(SessaoDeTestes.Id, ids[0]).Itens[0];

            // The null-conditional reads turn a missing codification into null, which fails the
            // equality instead of throwing.
            Assert.Equal(new int?[] { ids[1], ids[2], ids[3] }, new int?[] { item.CodificacaoDoCredito?.IdContaContabil, item.CodificacaoDoCredito?.IdUnidadeDeNegocio, item.CodificacaoDoDebito?.IdContaContabil });
        }
    }
}
