/*
 * Checks, for many business objects against the test database, that when an id property changes, a
 * listener reading the referenced object on that property's change notice sees the object of the
 * new id. Each test inserts two rows, points the object at the first, and LidosNoAviso reads the
 * reference once to fill the cache, subscribes to PropertyChanged, changes the id and collects the
 * ids the listener read. Insere writes through the shared WorkingUnit context, and NoBanco runs
 * each case inside Ambiente.NoBanco with a new Repositorio. The class joins the MariaDB
 * collection, so its tests share one database and do not run in parallel with the collection's
 * other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using Domain;
using Domain.Compras;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Graos;
using Domain.Imobilizado;
using Domain.IRPF;
using Domain.Obrigacoes;
using Domain.Vendas;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.Domain
{
    /// <summary>
    /// A business object caches the object its id points to; when the id changes, a listener that
    /// reads that object on the change notice gets the one of the new id, not the cached one.
    /// </summary>
    [Collection("MariaDB")]
    public class CacheDeReferenciasTests
    {
        [Fact]
        public void MunicipioEstadoIsTheNewStateOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                // Two states are inserted so their ids differ; the expected list holds only the
                // second, so a listener that read the stale cached state would add the first id
                // and fail.
                int de = Insere(new UnidadeDaFederacaoEntity { Sigla = "MT", Nome = "MATO GROSSO" }).Id, para = Insere(new UnidadeDaFederacaoEntity { Sigla = "GO", Nome = "GOIAS" }).Id;
                var municipio = new MunicipioBO { Repositorio = repositorio, IdEstado = de };
                // The object's Repositorio is set before the id so that reading Estado can load
                // the state from the database.
                Assert.Equal(new[] { para }, LidosNoAviso(municipio, nameof(MunicipioBO.Estado), () => municipio.Estado, () => municipio.IdEstado = para));
            });
        }

        [Fact]
        public void ContaCorrenteEmpresaIsTheNewCompanyOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                // Both companies are active rows of their own, distinct from company 1 that other
                // tests use.
                int de = Insere(new EmpresaEntity { Nome = "EMPRESA CACHE A", Ativa = true }).Id, para = Insere(new EmpresaEntity { Nome = "EMPRESA CACHE B", Ativa = true }).Id;
                var conta = new ContaCorrenteBO { Repositorio = repositorio, IdEmpresa = de };
                Assert.Equal(new[] { para }, LidosNoAviso(conta, nameof(ContaCorrenteBO.Empresa), () => conta.Empresa, () => conta.IdEmpresa = para));
            });
        }

        [Fact]
        public void RomaneioAndTributoSobreFolhaAnoAgricolaIsTheNewYearOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                // Two single-year agricultural years, each covering its whole calendar year.
                int de = Ano(2061).Id, para = Ano(2062).Id;
                var romaneio = new RomaneioBO { Repositorio = repositorio, IdAnoAgricola = de };
                Assert.Equal(new[] { para }, LidosNoAviso(romaneio, nameof(RomaneioBO.AnoAgricola), () => romaneio.AnoAgricola, () => romaneio.IdAnoAgricola = para));
                // The tax has no year id: its year follows from the posting date, so moving the
                // date from May 2061 to May 2062 must bring the 2062 year on the notice.
                var tributo = new TributoSobreFolhaBO { Repositorio = repositorio, DataDeLancamento = new DateTime(2061, 5, 10) };
                Assert.Equal(new[] { para }, LidosNoAviso(tributo, nameof(TributoSobreFolhaBO.AnoAgricola), () => tributo.AnoAgricola, () => tributo.DataDeLancamento = new DateTime(2062, 5, 10)));
            });
        }

        [Fact]
        public void MovimentoDeImobilizadoItemIsTheNewItemOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                int de = Item("TRATOR").Id, para = Item("COLHEITADEIRA").Id;
                // Items of fixed assets belong to company 1; only the item id changes, the rest of
                // the movement stays empty.
                var movimento = new MovimentoDeImobilizadoBO { Repositorio = repositorio, IdItem = de };
                Assert.Equal(new[] { para }, LidosNoAviso(movimento, nameof(MovimentoDeImobilizadoBO.ItemDeImobilizado), () => movimento.ItemDeImobilizado, () => movimento.IdItem = para));
            });
        }

        [Fact]
        public void ObrigacaoAgendadaUsuarioAndVeiculoProprietarioAreTheNewOnesOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                // Users need a profile, and both take profile 1 so that only the id tells them
                // apart.
                int de = Insere(new UsuarioEntity { Nome = "USUARIO CACHE A", IdPerfil = 1, Ativo = true }).Id, para = Insere(new UsuarioEntity { Nome = "USUARIO CACHE B", IdPerfil = 1, Ativo = true }).Id;
                var agenda = new ObrigacaoAgendadaBO { Repositorio = repositorio, IdUsuario = de };
                Assert.Equal(new[] { para }, LidosNoAviso(agenda, nameof(ObrigacaoAgendadaBO.Usuario), () => agenda.Usuario, () => agenda.IdUsuario = para));
                // Vehicle owners need a state, so one is inserted first and shared by both owners;
                // de and para are reused for the new pair.
                int uf = Insere(new UnidadeDaFederacaoEntity { Sigla = "MS", Nome = "MATO GROSSO DO SUL" }).Id;
                de = Insere(new ProprietarioDeVeiculoEntity { Nome = "PROPRIETARIO CACHE A", IdUnidadeDaFederacao = uf, IsAtivo = true }).Id;
                para = Insere(new ProprietarioDeVeiculoEntity { Nome = "PROPRIETARIO CACHE B", IdUnidadeDaFederacao = uf, IsAtivo = true }).Id;
                var veiculo = new VeiculoBO { Repositorio = repositorio, IdProprietario = de };
                Assert.Equal(new[] { para }, LidosNoAviso(veiculo, nameof(VeiculoBO.Proprietario), () => veiculo.Proprietario, () => veiculo.IdProprietario = para));
            });
        }

        [Fact]
        public void TransferenciaLocalClienteMunicipioAndReceitaContaAreTheNewOnesOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                // Two storage locations of company 1 serve as the transfer's origin before and
                // after the change.
                int de = Insere(new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "SILO CACHE A" }).Id, para = Insere(new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "SILO CACHE B" }).Id;
                var transferencia = new TransferenciaDeEstoqueBO { Repositorio = repositorio, IdLocalDeOrigem = de };
                Assert.Equal(new[] { para }, LidosNoAviso(transferencia, nameof(TransferenciaDeEstoqueBO.LocalDeOrigem), () => transferencia.LocalDeOrigem, () => transferencia.IdLocalDeOrigem = para));
                int uf = Insere(new UnidadeDaFederacaoEntity { Sigla = "PR", Nome = "PARANA" }).Id;
                // Two municipalities of one new state, so the client's municipality changes but
                // its state does not.
                de = Insere(new MunicipioEntity { Nome = "CASCAVEL", IdEstado = uf }).Id;
                para = Insere(new MunicipioEntity { Nome = "TOLEDO", IdEstado = uf }).Id;
                var cliente = new ClienteFornecedorBO { Repositorio = repositorio, IdMunicipio = de };
                Assert.Equal(new[] { para }, LidosNoAviso(cliente, nameof(ClienteFornecedorBO.Municipio), () => cliente.Municipio, () => cliente.IdMunicipio = para));
                // Two accounting accounts with distinct reduced codes and classifications, used as
                // the revenue's debit account.
                de = Conta(9101, "2.1.09.101").Id;
                para = Conta(9102, "2.1.09.102").Id;
                var receita = new ReceitaESocialBO { Repositorio = repositorio, IdContaDebito = de };
                Assert.Equal(new[] { para }, LidosNoAviso(receita, nameof(ReceitaESocialBO.ContaDebito), () => receita.ContaDebito, () => receita.IdContaDebito = para));
            });
        }

        [Fact]
        public void ContabilistaMunicipioAndCotacaoUnidadeAreTheNewOnesOnTheNotice()
        {
            NoBanco(repositorio =>
            {
                int uf = Insere(new UnidadeDaFederacaoEntity { Sigla = "SC", Nome = "SANTA CATARINA" }).Id;
                int de = Insere(new MunicipioEntity { Nome = "CHAPECO", IdEstado = uf }).Id, para = Insere(new MunicipioEntity { Nome = "XANXERE", IdEstado = uf }).Id;
                var contabilista = new ContabilistaBO { Repositorio = repositorio, IdMunicipio = de };
                Assert.Equal(new[] { para }, LidosNoAviso(contabilista, nameof(ContabilistaBO.Municipio), () => contabilista.Municipio, () => contabilista.IdMunicipio = para));
                // Units of measure with multiple 1; the abbreviations alone tell them apart.
                de = Insere(new UnidadeDeMedidaEntity { Abreviatura = "SC", IsAtiva = true, Multiplo = 1 }).Id;
                para = Insere(new UnidadeDeMedidaEntity { Abreviatura = "TON", IsAtiva = true, Multiplo = 1 }).Id;
                // The quotation is a business object nested in MapaDeCotacoesBO and takes the same
                // repository as the others.
                var cotacao = new MapaDeCotacoesBO.CotacaoBO { Repositorio = repositorio, IdUnidadeDeMedida = de };
                Assert.Equal(new[] { para }, LidosNoAviso(cotacao, nameof(MapaDeCotacoesBO.CotacaoBO.UnidadeDeMedida), () => cotacao.UnidadeDeMedida, () => cotacao.IdUnidadeDeMedida = para));
            });
        }

        /// <summary>Loads the cached object, makes the change and gives the ids read on each notice of the object.</summary>
        private static IEnumerable<int> LidosNoAviso(BasicBO objeto, string aviso, Func<BasicBO> le, Action muda)
        {
            // Reading once before subscribing fills the cache, so the test covers a stale cached
            // object rather than a first load.
            le();
            var lidos = new List<int>();
            // Only notices naming the reference property count; each reads the reference again
            // through the same getter and records the id it gets.
            objeto.PropertyChanged += (s, e) => { if (e.PropertyName == aviso) lidos.Add(le().Id); };
            muda();
            // Distinct folds repeated notices into one id, so an object that raises the notice
            // more than once still passes as long as every read sees the new id.
            return lidos.Distinct();
        }

        /// <summary>
        /// A single-year agricultural year from 1 January to 31 December of that year, formatted as
        /// the bare year.
        /// </summary>
        private static AnoAgricolaEntity Ano(int ano) => Insere(new AnoAgricolaEntity { AnoInicial = ano, AnoFinal = ano, AnoFormatado = ano.ToString(), Ativo = true, DataInicial = new DateTime(ano, 1, 1), DataFinal = new DateTime(ano, 12, 31) });

        /// <summary>
        /// A single active fixed-asset item of company 1 with quantity 1; only the description
        /// varies.
        /// </summary>
        private static ItemDeImobilizadoEntity Item(string descricao) => Insere(new ItemDeImobilizadoEntity { IdEmpresa = 1, Descricao = descricao, DataDeAquisicao = new DateTime(2024, 1, 2), Quantidade = 1m, Ativo = true });

        /// <summary>
        /// A grade-5 active account named after its classification.
        /// </summary>
        private static ContaContabilEntity Conta(int codigo, string classificacao) => Insere(new ContaContabilEntity { CodigoReduzido = codigo, Classificacao = classificacao, Nome = "CONTA " + classificacao, Grau = 5, Ativa = true });

        /// <summary>
        /// Inserts and submits at once, so the entity's Id can be read as soon as it is returned;
        /// every call goes through WorkingUnit.GetDb().
        /// </summary>
        private static T Insere<T>(T entidade) where T : class
        {
            WorkingUnit.GetDb().GetTable<T>().InsertOnSubmit(entidade);
            WorkingUnit.GetDb().SubmitChanges();
            return entidade;
        }

        /// <summary>
        /// Runs the case inside Ambiente.NoBanco; the db argument is not used, since Insere reaches
        /// the context through WorkingUnit, and the returned 0 only fits the expected function
        /// shape.
        /// </summary>
        private static void NoBanco(Action<Repositorio> caso) => Ambiente.NoBanco(db => { caso(new Repositorio()); return 0; });
    }
}
