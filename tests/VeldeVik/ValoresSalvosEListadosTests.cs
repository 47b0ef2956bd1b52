/*
 * Checks that several services carry fields through their save and list calls: the cost center of
 * a livestock location after a rename, a grain classification's date, type and farm, the fleet
 * code and description on a fixed asset's meter history, and a transaction history filtered by
 * screen, action, user and date. Each test seeds rows through Ambiente.NoBanco where needed and
 * then calls the service in-process with SessaoDeTestes.Id.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Entity;
using DataTransfer.DTO;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;
using Servicos = global::VeldeVik.services;

namespace Tests.VeldeVik
{
    /// <summary>
    /// Values that the services' saves and lists carry through to the row and the list, called
    /// in-process with a session on the test database.
    /// </summary>
    [Collection("MariaDB")]
    public class ValoresSalvosEListadosTests
    {
        /// <summary>
        /// Serializes with Newtonsoft into a UTF-8 stream, the body form that the API services
        /// read.
        /// </summary>
        private static Stream json(object valor)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(valor)));
        }

        [Fact]
        public void LocalDePecuariaGuardaSeuCentroDeCustoEPodeSerAlterado()
        {
            var empresa = Ambiente.NoBanco(db => { var e = new EmpresaEntity { Nome = "EMPRESA PECUARIA", Ativa = true }; db.GetTable<EmpresaEntity>().InsertOnSubmit(e); return e; });
            var servico = new Servicos.PecuariaService();
            // The DTO that the save returns, with its Id and cost center, is reused for the second
            // save.
            var local = servico.SalvaLocalDePecuaria(SessaoDeTestes.Id, new LocalDePecuariaDTO { Nome = "PIQUETE 1", IdEmpresa = empresa.Id, Ativo = true, Capacidade = 50 });

            local.Nome = "PIQUETE 1A";
            // Saving again with the same Id and a new name must keep the same cost center and
            // rename it. The assertions below check the id is nonzero and unchanged and that the
            // listed name follows the rename.
            servico.SalvaLocalDePecuaria(SessaoDeTestes.Id, local);

            var listado = servico.ListaLocaisDePecuaria(SessaoDeTestes.Id).Single(l => l.Id == local.Id);
            Assert.NotEqual(0, listado.IdCentroDeCusto);
            Assert.Equal(local.IdCentroDeCusto, listado.IdCentroDeCusto);
            Assert.Equal("PIQUETE 1A", listado.NomeDoCentroDeCusto);
        }

        [Fact]
        public void ClassificacaoDeProdutoSalvaApareceNaListaComTabelaTipoDataEFazenda()
        {
            var tabela = Ambiente.NoBanco(db => { var t = new TabelaDeClassificacaoDeGraosEntity { IdCultura = 1, Nome = "SOJA PADRAO", Ativa = true }; db.GetTable<TabelaDeClassificacaoDeGraosEntity>().InsertOnSubmit(t); return t; });
            var servico = new Servicos.GraosAPIService();
            // Tipo and IdFazenda are set to distinct values so that the list is seen to return
            // each field.
            var salva = servico.SalvaClassificacaoDeProduto(SessaoDeTestes.Id, json(new ClassificacaoDeProdutoDTO { IdTabela = tabela.Id, Data = new DateTime(2043, 3, 4), Tipo = "Expedição", IdFazenda = 9 }));
            Assert.True(salva.IsSucesso, salva.Mensagem);

            // Filtering on this one table keeps other classifications out, so Single finds just
            // the one saved here.
            var resposta = servico.ListaClassificacoesDeProdutos(SessaoDeTestes.Id, json(new FiltroDeClassificacoesDeProdutosDTO { IsFiltrarTabelas = true, IdsTabelas = new System.Collections.Generic.List<int> { tabela.Id } }));

            // Dados carries the list as a JSON string, which is deserialized into the DTO.
            var classificacao = JsonConvert.DeserializeObject<ClassificacoesDeProdutosDTO>(resposta.Dados).Classificacoes.Single();
            Assert.Equal(new DateTime(2043, 3, 4), classificacao.Data);
            Assert.Equal("Expedição", classificacao.Tipo);
            Assert.Equal(9, classificacao.IdFazenda);
        }

        [Fact]
        public void HistoricoDeHorimetroOdometroTrazCodigoDeFrotaEDescricaoDoItem()
        {
            var item = Ambiente.NoBanco(db => { var i = new ItemDeImobilizadoEntity { Codigo = "IMB-7", CodigoDeFrota = "F-12", Descricao = "TRATOR 7", Ativo = true, DataDeAquisicao = new DateTime(2040, 1, 1) }; db.GetTable<ItemDeImobilizadoEntity>().InsertOnSubmit(i); return i; });

            var historico = new Servicos.ImobilizadoService().ConsultaHistoricoDeHorimetroOdometro(SessaoDeTestes.Id, item.Id);

            Assert.Equal("F-12", historico.Item.CodigoDeFrota);
            Assert.Equal("TRATOR 7", historico.Item.Descricao);
        }

        [Fact]
        public void HistoricoDeTransacoesTrazAsTransacoesQueOFiltroSeleciona()
        {
            // Builds transaction rows that differ only in screen, action, user and time.
            Func<string, string, string, DateTime, global::Domain.entity.TransacaoRealizada> transacao = (tela, nome, usuario, data) =>
                new global::Domain.entity.TransacaoRealizada { Tela = tela, Transacao = nome, NomeDoUsuario = usuario, DataEHora = data, Ip = "127.0.0.1", NomeDoComputador = "PC" };
            var certa = Ambiente.NoBanco(db =>
            {
                var tabela = db.GetTable<global::Domain.entity.TransacaoRealizada>();
                var t = transacao("TELA H13", "ALTERAÇÃO", "ANA", new DateTime(2044, 5, 10, 15, 0, 0));
                // Only t matches all four filters. The others differ in action, in user, in day,
                // or in screen. t falls mid-afternoon on the filter's single day, so the end date
                // must take in the whole day.
                tabela.InsertAllOnSubmit(new[] { t,
                    transacao("TELA H13", "INCLUSÃO", "ANA", new DateTime(2044, 5, 10)),
                    transacao("TELA H13", "ALTERAÇÃO", "BIA", new DateTime(2044, 5, 10)),
                    transacao("TELA H13", "ALTERAÇÃO", "ANA", new DateTime(2044, 5, 11)),
                    transacao("OUTRA TELA", "ALTERAÇÃO", "ANA", new DateTime(2044, 5, 10)) });
                return t;
            });

            // Each HasData flag turns its date bound on, and both bounds are the same day.
            var historico = new Servicos.FerramentasService().ListaHistoricoDeTransacoes(SessaoDeTestes.Id, new FiltroTransacaoRealizadaDTO
            {
                Tela = "TELA H13", Transacao = "ALTERAÇÃO", NomeUsuario = "ANA",
                HasDataInicial = true, DataInicial = new DateTime(2044, 5, 10), HasDataFinal = true, DataFinal = new DateTime(2044, 5, 10)
            });

            Assert.Equal(certa.Id, historico.Transacoes.Single().Id);
        }
    }
}
